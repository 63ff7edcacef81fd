/*
 * Reads and edits dependency links between software distribution packages by delegating to
 * PackageDependencies. The static readers load a DataTable and turn each row into a Relationships
 * struct, returned in an ArrayList. The instance methods add, commit and remove links through the
 * PackageDependencies object made in the constructor. Most calls pass exceptions to
 * FriendlyExceptionThrower.Throw, so the empty-list or false returns after those catch blocks are
 * reached only if Throw returns. Overloads that take a relationshipType ignore it and forward to
 * the newer signatures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PackageRelationships : IPackageRelationships
    {
        #region Enums

        /// <summary>
        /// The values 1 and 2 are distinct bits. In this file the two settings are read from
        /// separate REBOOT and CONTINUE_ON_FAILURE columns into bools, not through this enum.
        /// </summary>
        public enum InterPackageAction: int
        {
            ACTION_NONE = 0,            // No action
            REBOOT = 1,                 // Reboot after successful running of this package
            CONTINUE_ON_FAILURE = 2,    // Continue if this package fails
        }

        #endregion

        #region Data Declaration

        /// <summary>
        /// Describes one related package as returned to callers. The two bools default to false
        /// unless a reader fills them from the row.
        /// </summary>
        public struct Relationships
        {
            public int packageId;
            public TYPES type;
            public string name;

            public bool reboot;
            public bool continuOnFailure;
        }

        /// <summary>
        /// This instance is used by every instance method, while the static methods call static
        /// PackageDependencies members instead.
        /// </summary>
        private PackageDependencies packageRelationships;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionString"></param>
        public PackageRelationships(string connectionString)
        {
            packageRelationships = new PackageDependencies();
        }

        public PackageRelationships()
        {
            packageRelationships = new PackageDependencies();
        }

        #endregion

        /// <summary>
        /// A null or row-less table yields an empty list. Each row must have Name, Type,
        /// Package_Idn, REBOOT and CONTINUE_ON_FAILURE columns, and Type is cast to TYPES without a
        /// range check.
        /// </summary>
        private static List<Relationships> BuildRelationshipItemList(DataTable table, bool bSorted)
        {
            var relationships = new List<Relationships>();

            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow aRow in table.Rows)
                {
                    Relationships relationship = new Relationships();
                    relationship.name = aRow["Name"].ToString();
                    relationship.type = (TYPES)Convert.ToInt32(aRow["Type"]);
                    relationship.packageId = Convert.ToInt32(aRow["Package_Idn"]);
                    relationship.reboot = aRow.GetBool("REBOOT");
                    relationship.continuOnFailure = aRow.GetBool("CONTINUE_ON_FAILURE");

                    relationships.Add(relationship);
                }
            }

            if (bSorted)
            {
                // OrderBy is stable and uses the default string comparison, so equal names keep
                // their table order.
                return relationships.OrderBy(item=>item.name).ToList();
            }

            return relationships;
        }

        /// <summary>
        /// Each element is unboxed to Relationships, so an element of any other type throws
        /// InvalidCastException. The ids follow the order of the list.
        /// </summary>
        public static List<int> RelationshipsToIds(ArrayList relationships)
        {
            var ids = new List<int>();
            foreach (Relationships relationship in relationships)
            {
                ids.Add(relationship.packageId);
            }

            return ids;
        }

        [Obsolete("Deprecated, use GetPackageRelations without relationshipType parameter")]
        public static ArrayList GetPackageRelations(int packageId, int relationshipType, bool bSorted)
        {
            return GetPackageRelations(packageId, bSorted);
        }

        /// <summary>
        /// Loads the rows for the package, converts them, and wraps the resulting
        /// List&lt;Relationships&gt; in an ArrayList.
        /// </summary>
        public static ArrayList GetPackageRelations(int packageId, bool bSorted)
        {
            try
            {
                // Create a new list
                DataTable rTable = PackageDependencies.LoadPackageDependencyInfo(packageId);
                return new ArrayList(BuildRelationshipItemList(rTable, bSorted));
            }
            catch (Exception ex)
            {
                FriendlyExceptionThrower.Throw(ex);
            }

            // On error just return an empty list
            return new ArrayList();
        }

        [Obsolete("Deprecated, use GetPackageRelations with two parameters, no relationshipType")]
        public static ArrayList GetPackageRelations(int packageId, int relationshipType)
        {
            return GetPackageRelations(packageId);
        }

        public static ArrayList GetPackageRelations(int packageId)
        {
            // Without sorting, entries keep the order of the loaded table.
            return GetPackageRelations(packageId, false);
        }

        /// <summary>
        /// Works like GetPackageRelations, but the query is narrowed by the package type, passed as
        /// its int value.
        /// </summary>
        public static ArrayList GetPackageRelationsFilteredPackageType(int packageId, TYPES pkgType, bool bSorted)
        {
            try
            {
                // Create a new list
                DataTable rTable = PackageDependencies.LoadPackageDependencyInfoByPackageType(packageId, (int)pkgType);
                return new ArrayList(BuildRelationshipItemList(rTable, bSorted));
            }
            catch (Exception ex)
            {
                FriendlyExceptionThrower.Throw(ex);
            }

            // On error just return an empty list
            return new ArrayList();
        }

        public static ArrayList GetPackageRelationsFilteredPackageType(int packageId, TYPES pkgType)
        {
            return GetPackageRelationsFilteredPackageType(packageId, pkgType, false);
        }

        [Obsolete("Obsolete: Use AddOneDependentRelationship with passing PackageDependencies.DependentChild for specify Reboot and ContinuOnFailure")]
        public void AddOneDependentRelationship(int parentPkgId, int childPkgId)
        {
            // The child built here has only childPkgId set, and its other fields keep their
            // defaults.
            var child = new PackageDependencies.DependentChild
            {
                childPkgId = childPkgId,
            };
            packageRelationships.AddOneRelationship(parentPkgId, child);
        }

        public void AddOneDependentRelationship(int parentPkgId, PackageDependencies.DependentChild child)
        {
            packageRelationships.AddOneRelationship(parentPkgId, child);
        }

        public void DeletePackageRelationships(int pkgRelationshipIdn)
        {
            packageRelationships.DeletePackageRelationships(pkgRelationshipIdn);
        }

        [Obsolete("Obsoleted: Use Commit with passing list of PackageDependencies.DependentChild")]
        public void Commit(int packageId, List<int> list, int relationshipType)
        {
            // Each id becomes a DependentChild with only childPkgId set, and the list then goes
            // through the newer Commit.
            List<PackageDependencies.DependentChild> dependChildren= list.Select(r=> new PackageDependencies.DependentChild{childPkgId=r}).ToList();
            Commit(packageId, dependChildren);
        }

        public void Commit(int packageId, List<PackageDependencies.DependentChild> list)
        {
            try
            {
                packageRelationships.Commit(packageId, list);
            }
            catch (Exception ex)
            {
                FriendlyExceptionThrower.Throw(ex);
            }
        }

        [Obsolete("Obsoleted: use RemovePackageRelationship without relationshipType parameter")]
        public void RemovePackageRelationship(int packageId, int childPackageId, int relationshipType)
        {
            RemovePackageRelationship(packageId, childPackageId);
        }

        public void RemovePackageRelationship(int packageId, int childPackageId)
        {
            try
            {
                packageRelationships.RemovePackageRelationship(packageId, childPackageId);
            }
            catch (Exception ex)
            {
                FriendlyExceptionThrower.Throw(ex);
            }
        }

        [Obsolete("Obsoleted: use RemoveAllPackageRelationships without relationshipType parameter")]
        public void RemoveAllPackageRelationships(int packageId, int relationshipType)
        {
            RemoveAllPackageRelationships(packageId);
        }

        public void RemoveAllPackageRelationships(int packageId)
        {
            try
            {
                packageRelationships.RemoveAllPackageRelationships(packageId);
            }
            catch (Exception ex)
            {
                FriendlyExceptionThrower.Throw(ex);
            }
        }

        [Obsolete("Obsoleted: use CanAddRelationship without relationshipType")]        
        public bool CanAddRelationship(int packageId, int childPackageId, int relationshipType)
        {
            return CanAddRelationship(packageId, childPackageId);
        }

        public bool CanAddRelationship(int packageId, int childPackageId)
        {
            // A package cannot depend on itself, and this case is answered without a database
            // call.
            if (packageId == childPackageId)
            {
                return false;
            }

            try
            {
                // Any other pair is allowed exactly when HasCircularReference reports that adding
                // it would not create a cycle.
                return  (!PackageDependencies.HasCircularReference(packageId, childPackageId));
            }
            catch (Exception ex)
            {
                RollingLog.Log(@"CanAddRelationship: exception - {0}", ex.Message);
                FriendlyExceptionThrower.Throw(ex);
            }
            return false;
        }

        public static bool HasDependent(int pkgId)
        {
            return PackageDependencies.HasDependent(pkgId);
        }
    
        public static ArrayList GetDependencyParents(int pkgId)
        {
            // Unlike the other readers, this one only logs failures. Rows converted before a
            // failure stay in the returned list, so a partial list is possible.
            var parents = new ArrayList();

            try
            {
                DataTable parentDataTable = PackageDependencies.GetDependencyParents(pkgId);
                // A null table gives an empty list. Only id, name and type are read, so reboot and
                // continuOnFailure stay false.
                if (parentDataTable != null)
                {
                    foreach (DataRow row in parentDataTable.Rows)
                    {
                        Relationships relations = new Relationships();
                        relations.packageId = Convert.ToInt32(row["PACKAGE_IDN"]);
                        relations.name = Convert.ToString(row["NAME"]);
                        relations.type = (TYPES)Convert.ToInt32(row["TYPE"]);

                        parents.Add(relations);
                    }
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("PackageRelationships.GetDependencyParents: execption - {0}", ex.Message);
            }

            return parents;
        }

        public static bool IsRootBundle(int id)
        {
            return PackageDependencies.IsRootBundle(id);
        }

    }
}
