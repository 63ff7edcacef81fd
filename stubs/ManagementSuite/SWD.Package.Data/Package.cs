// Stand-in for the package data layer's tables: packages (PACKAGE), their files and hashes (PACKAGE_FILES_HASH), their
// dependencies (PACKAGE_DEPENDENCIES), detection rules (PackageDetectableItems) and RPM libraries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.SWD.Package.Data
{
    /// <summary>
    /// One file of a package and what hashing found: its hashes, size and time.
    /// </summary>
    public class PackageFilesHashData
    {
        public int Package_Files_Hash_Idn;
        public int PackageIdn;
        public string FullPath;
        public string Hash;
        public string Sha256Hash;
        public long FileSize;
        public DateTime? FileTime;

        /// <summary>
        /// A download URL of the file that needs no further credentials (cloud files).
        /// </summary>
        public string PresignedUrl;

        internal static PackageFilesHashData FromRow(DataRow row)
        {
            return new PackageFilesHashData
            {
                Package_Files_Hash_Idn = RowHelper.GetInt(row, "PACKAGE_FILES_HASH_IDN"),
                PackageIdn = RowHelper.GetInt(row, "PACKAGE_IDN"),
                FullPath = RowHelper.GetString(row, "FULLPATH"),
                Hash = RowHelper.GetString(row, "HASH"),
                Sha256Hash = RowHelper.GetString(row, "SHA256HASH"),
                FileSize = row.Table.Columns.Contains("FILESIZE") && !(row["FILESIZE"] is DBNull) ? Convert.ToInt64(row["FILESIZE"]) : 0,
                FileTime = row.Table.Columns.Contains("FILETIME") && !(row["FILETIME"] is DBNull) ? Convert.ToDateTime(row["FILETIME"]) : (DateTime?)null,
                PresignedUrl = RowHelper.GetString(row, "PRESIGNEDURL"),
            };
        }
    }

    /// <summary>
    /// The packages of the core database.
    /// </summary>
    public class Package
    {
        public string ConnectionString
        {
            get { return DBCache.db.ConnectionString; }
        }

        static EPackage[] Select(string filter, params object[] args)
        {
            return Exportable.LoadFromDBByFilter(typeof(EPackage), DBLoadSaveLevel.Full, filter, args).Cast<EPackage>().ToArray();
        }

        /// <summary>
        /// The package with the id; throws PackageNotFoundException when there is none.
        /// </summary>
        public void Load(int packageIdn, out EPackage package)
        {
            package = Exportable.LoadFromDB(typeof(EPackage), packageIdn) as EPackage;
            if (package == null)
                throw new PackageNotFoundException(packageIdn);
        }

        public int Add(EPackage package)
        {
            package.ID = -1;
            package.SaveToDB();
            return package.ID;
        }

        public void Modify(EPackage package)
        {
            package.SaveToDB();
        }

        public void Rename(int packageIdn, string name)
        {
            DBCache.db.ExecuteNonQueryP("update PACKAGE set Name = ? where PACKAGE_IDN = ?", name, packageIdn);
        }

        public EPackage[] LoadAllPackages()
        {
            return Select(null);
        }

        static string Owners(int[] userIds, int customGroupIdn)
        {
            string filter = "e.ConsoleUser_Idn in (" + GenericListTools.ListToCSV(userIds) + ")";
            if (customGroupIdn != 0)
                filter += " and e.PACKAGE_IDN in (select Package_Idn from CustomGroupPackage where CustomGroup_Idn = " + customGroupIdn + ")";
            return filter;
        }

        /// <summary>
        /// The users' packages, in the custom group when one is given (not 0).
        /// </summary>
        public EPackage[] LoadAllPackages(int[] userIds, int customGroupIdn = 0)
        {
            return Select(Owners(userIds, customGroupIdn));
        }

        public EPackage[] LoadPackagesByType(int[] userIds, int[] types, int customGroupIdn = 0)
        {
            return Select(Owners(userIds, customGroupIdn) + " and e.Type in (" + GenericListTools.ListToCSV(types) + ")");
        }

        public EPackage[] LoadPackages(int[] userIds, int type, int customGroupIdn = 0)
        {
            return Select(Owners(userIds, customGroupIdn) + " and e.Type = ?", type);
        }

        public EPackage[] LoadAllPackagesTurbo()
        {
            return LoadAllPackages();
        }

        public EPackage[] LoadPackages(int type)
        {
            return Select("e.Type = ?", type);
        }

        public EPackage[] LoadPackagesByType(int[] types)
        {
            return Select("e.Type in (" + string.Join(",", types.Select(t => t.ToString())) + ")");
        }

        public EPackage[] LoadPackagesTurboByUser(int consoleUserIdn)
        {
            return Select("e.ConsoleUser_Idn = ?", consoleUserIdn);
        }

        /// <summary>
        /// The packages no publishing task has made public yet (no Published task uses them).
        /// </summary>
        public EPackage[] GetAllNonPublishedPackages()
        {
            return Select("e.PACKAGE_IDN not in (select PACKAGE_IDN from LD_TASK where TaskType = ? and PACKAGE_IDN is not null)",
                (int)ETask.TaskTypeEnum.Published);
        }

        /// <summary>
        /// The custom group the package is in, or 0.
        /// </summary>
        public int CustomGroup(int packageIdn)
        {
            return DBCache.db.ExecuteScalarP("select CustomGroup_Idn from CustomGroupPackage where Package_Idn = ?", 0, new object[] { packageIdn });
        }

        /// <summary>
        /// The root of the published packages' custom groups, made when missing.
        /// </summary>
        public int GetPublishingRootGroupIdn()
        {
            const string name = "Published";
            int id = DBCache.db.ExecuteScalarP("select CustomGroup_Idn from CustomGroup where Name = ? and ParentGroup_Idn is null", -1, new object[] { name });
            return id > 0 ? id : DBCache.db.ExecuteInsert("CustomGroup", new[] { "Name", "ConsoleUser_Idn", "Type" }, name, (int)UserTypeId.PUBLIC, (int)GroupMemberType.GroupMemberPackage);
        }

        /// <summary>
        /// The names of the packages that depend on this one, or null when none does.
        /// </summary>
        public string[] GetDependencies(int packageIdn)
        {
            return GetOnlyPackageParents(packageIdn);
        }

        /// <summary>
        /// The ids of the packages this one depends on.
        /// </summary>
        public ArrayList GetDependentPackages(int packageIdn)
        {
            return new ArrayList(PackageDependencies.GetChildIds(packageIdn));
        }

        /// <summary>
        /// The names of the packages that have this one as a child, or null.
        /// </summary>
        public string[] GetOnlyPackageParents(int packageIdn)
        {
            DataTable parents = PackageDependencies.GetDependencyParents(packageIdn);
            return parents.Rows.Count == 0 ? null : parents.Rows.Cast<DataRow>().Select(r => r["NAME"].ToString()).ToArray();
        }

        public bool IsUsedByTask(int packageIdn)
        {
            return DBCache.db.ExecuteScalarP("select count(*) from LD_TASK where PACKAGE_IDN = ?", 0, new object[] { packageIdn }) > 0;
        }

        /// <summary>
        /// The package's files (primary first) with their hashes.
        /// </summary>
        public PackageFilesHashData[] GetPackagePaths(int packageIdn)
        {
            return DBCache.db.ExecuteDataTableP("select * from PACKAGE_FILES_HASH where PACKAGE_IDN = ? order by IS_PRIMARY desc, PACKAGE_FILES_HASH_IDN", packageIdn)
                .Rows.Cast<DataRow>().Select(PackageFilesHashData.FromRow).ToArray();
        }

        public PackageFilesHashData[] GetPrimaryFilePaths(int packageIdn)
        {
            return DBCache.db.ExecuteDataTableP("select * from PACKAGE_FILES_HASH where PACKAGE_IDN = ? and IS_PRIMARY = 1", packageIdn)
                .Rows.Cast<DataRow>().Select(PackageFilesHashData.FromRow).ToArray();
        }

        /// <summary>
        /// Stores the files' hashes, sizes and times; returns the id of the first file's row.
        /// </summary>
        public int UpdateFileHashes(PackageFilesHashData[] files)
        {
            int first = 0;
            foreach (PackageFilesHashData file in files)
            {
                DBCache.db.ExecuteNonQueryP("update PACKAGE_FILES_HASH set HASH = ?, SHA256HASH = ?, FILESIZE = ?, FILETIME = ? where FULLPATH = ?" +
                    (file.PackageIdn > 0 ? " and PACKAGE_IDN = " + file.PackageIdn : ""), file.Hash, file.Sha256Hash, file.FileSize, file.FileTime, file.FullPath);
                if (first == 0)
                    first = DBCache.db.ExecuteScalarP("select PACKAGE_FILES_HASH_IDN from PACKAGE_FILES_HASH where FULLPATH = ?", 0, new object[] { file.FullPath });
            }
            return first;
        }

        /// <summary>
        /// Makes the package's file rows match its primary and additional files: new files get a row (no hash yet),
        /// files it no longer has lose theirs.
        /// </summary>
        internal void SyncFiles(EPackage package)
        {
            List<string> files = new List<string>();
            if (!string.IsNullOrEmpty(package.PrimaryFile))
                files.Add(package.PrimaryFile);
            files.AddRange((package._additionalFilesCollection.AdditionalFiles ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)));
            HashSet<string> existing = new HashSet<string>(GetPackagePaths(package.ID).Select(f => f.FullPath), StringComparer.OrdinalIgnoreCase);
            foreach (string gone in existing.Where(f => !files.Contains(f, StringComparer.OrdinalIgnoreCase)))
                DBCache.db.ExecuteNonQueryP("delete from PACKAGE_FILES_HASH where PACKAGE_IDN = ? and FULLPATH = ?", package.ID, gone);
            foreach (string file in files.Where(f => !existing.Contains(f)))
                DBCache.db.ExecuteInsert("PACKAGE_FILES_HASH", new[] { "PACKAGE_IDN", "FULLPATH", "IS_PRIMARY" }, package.ID, file, file == package.PrimaryFile ? 1 : 0);
            DBCache.db.ExecuteNonQueryP("update PACKAGE_FILES_HASH set IS_PRIMARY = case when FULLPATH = ? then 1 else 0 end where PACKAGE_IDN = ?", package.PrimaryFile, package.ID);
        }

        /// <summary>
        /// The id of the package with the name, or -1.
        /// </summary>
        public static int FindPackage(string connectionString, string name)
        {
            return DBCache.db.ExecuteScalarP("select PACKAGE_IDN from PACKAGE where Name = ?", -1, new object[] { name });
        }

        /// <summary>
        /// The id of the user's package with the name, or -1.
        /// </summary>
        public static int FindPackage(string connectionString, string name, int consoleUserIdn)
        {
            return DBCache.db.ExecuteScalarP("select PACKAGE_IDN from PACKAGE where Name = ? and ConsoleUser_Idn = ?", -1, new object[] { name, consoleUserIdn });
        }

        public static int FindPackageByLegacyApmGuid(string connectionString, string legacyApmGuid)
        {
            return DBCache.db.ExecuteScalarP("select PACKAGE_IDN from PACKAGE where LegacyApmGuid = ?", -1, new object[] { legacyApmGuid });
        }

        /// <summary>
        /// Every package's primary file.
        /// </summary>
        public static List<string> GetPrimaryFileList()
        {
            return DBCache.db.ExecuteDataTable("select distinct PrimaryFile from PACKAGE where PrimaryFile is not null and PrimaryFile <> ''")
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        /// <summary>
        /// The packages that have a file without a hash.
        /// </summary>
        public static int[] GetUnhashedPackageIds(string connectionString)
        {
            return DBCache.db.ExecuteDataTable("select distinct PACKAGE_IDN from PACKAGE_FILES_HASH where HASH is null or HASH = ''")
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
        }

        /// <summary>
        /// Drops the group's memberships of packages that no longer exist.
        /// </summary>
        public static void UpdatePackageGroupMembers(string connectionString, int group)
        {
            DBCache.db.ExecuteNonQueryP("delete from CustomGroupPackage where CustomGroup_Idn = ? and Package_Idn not in (select PACKAGE_IDN from PACKAGE)", group);
        }
    }

    /// <summary>
    /// Which packages a package depends on (PACKAGE_DEPENDENCIES: parent PACKAGE_IDN, CHILD_PACKAGE_IDN), in order, with
    /// what the agent does between them.
    /// </summary>
    public class PackageDependencies
    {
        public class DependentChild
        {
            public int childPkgId;
            public int rebootAfterThisPackage;
            public int continueIfFailed;
        }

        static CyviViaDatabase Db
        {
            get { return DBCache.db; }
        }

        public static List<int> GetChildIds(int packageIdn)
        {
            return Db.ExecuteDataTableP("select CHILD_PACKAGE_IDN from PACKAGE_DEPENDENCIES where PACKAGE_IDN = ? order by PACKAGE_DEPENDENCIES_IDN", packageIdn)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>
        /// Adds the child after the parent's others; a child already there keeps its place and takes the new actions.
        /// </summary>
        public void AddOneRelationship(int parentPkgId, DependentChild child)
        {
            if (Db.ExecuteNonQueryP("update PACKAGE_DEPENDENCIES set REBOOT = ?, CONTINUE_ON_FAILURE = ? where PACKAGE_IDN = ? and CHILD_PACKAGE_IDN = ?",
                child.rebootAfterThisPackage != 0, child.continueIfFailed != 0, parentPkgId, child.childPkgId) == 0)
                Db.ExecuteInsert("PACKAGE_DEPENDENCIES", new[] { "PACKAGE_IDN", "CHILD_PACKAGE_IDN", "REBOOT", "CONTINUE_ON_FAILURE" },
                    parentPkgId, child.childPkgId, child.rebootAfterThisPackage != 0, child.continueIfFailed != 0);
        }

        public void UpdateDependentRelationship(int parentPkgId, int oldChildPkgId, DependentChild child)
        {
            RemovePackageRelationship(parentPkgId, oldChildPkgId);
            AddOneRelationship(parentPkgId, child);
        }

        /// <summary>
        /// Replaces the parent's children with the list, in its order.
        /// </summary>
        public void Commit(int parentPkgId, List<DependentChild> children)
        {
            RemoveAllPackageRelationships(parentPkgId);
            foreach (DependentChild child in children)
                AddOneRelationship(parentPkgId, child);
        }

        public void DeletePackageRelationships(int relationshipIdn)
        {
            Db.ExecuteNonQueryP("delete from PACKAGE_DEPENDENCIES where PACKAGE_DEPENDENCIES_IDN = ?", relationshipIdn);
        }

        public void RemovePackageRelationship(int parentPkgId, int childPkgId)
        {
            Db.ExecuteNonQueryP("delete from PACKAGE_DEPENDENCIES where PACKAGE_IDN = ? and CHILD_PACKAGE_IDN = ?", parentPkgId, childPkgId);
        }

        public void RemoveAllPackageRelationships(int parentPkgId)
        {
            Db.ExecuteNonQueryP("delete from PACKAGE_DEPENDENCIES where PACKAGE_IDN = ?", parentPkgId);
        }

        /// <summary>
        /// The children's rows: Package_Idn, Name, Type, REBOOT, CONTINUE_ON_FAILURE.
        /// </summary>
        public static DataTable LoadPackageDependencyInfo(int packageIdn)
        {
            return Db.ExecuteDataTableP("select p.PACKAGE_IDN as Package_Idn, p.Name, p.Type, d.REBOOT, d.CONTINUE_ON_FAILURE, d.PACKAGE_DEPENDENCIES_IDN " +
                "from PACKAGE_DEPENDENCIES d, PACKAGE p where d.CHILD_PACKAGE_IDN = p.PACKAGE_IDN and d.PACKAGE_IDN = ? order by d.PACKAGE_DEPENDENCIES_IDN", packageIdn);
        }

        public static DataTable LoadPackageDependencyInfoByPackageType(int packageIdn, int packageType)
        {
            return Db.ExecuteDataTableP("select p.PACKAGE_IDN as Package_Idn, p.Name, p.Type, d.REBOOT, d.CONTINUE_ON_FAILURE, d.PACKAGE_DEPENDENCIES_IDN " +
                "from PACKAGE_DEPENDENCIES d, PACKAGE p where d.CHILD_PACKAGE_IDN = p.PACKAGE_IDN and d.PACKAGE_IDN = ? and p.Type = ? " +
                "order by d.PACKAGE_DEPENDENCIES_IDN", packageIdn, packageType);
        }

        /// <summary>
        /// The packages that have this one as a child: PACKAGE_IDN, NAME, TYPE.
        /// </summary>
        public static DataTable GetDependencyParents(int packageIdn)
        {
            return Db.ExecuteDataTableP("select p.PACKAGE_IDN, p.Name as NAME, p.Type as TYPE from PACKAGE_DEPENDENCIES d, PACKAGE p " +
                "where d.PACKAGE_IDN = p.PACKAGE_IDN and d.CHILD_PACKAGE_IDN = ?", packageIdn);
        }

        public static bool HasDependent(int packageIdn)
        {
            return Db.ExecuteScalarP("select count(*) from PACKAGE_DEPENDENCIES where CHILD_PACKAGE_IDN = ?", 0, new object[] { packageIdn }) > 0;
        }

        public static bool IsParentChildRelation(int childPkgId, int parentPkgId)
        {
            return Db.ExecuteScalarP("select count(*) from PACKAGE_DEPENDENCIES where PACKAGE_IDN = ? and CHILD_PACKAGE_IDN = ?", 0, new object[] { parentPkgId, childPkgId }) > 0;
        }

        /// <summary>
        /// Whether making the child a dependency of the package would close a loop: the package is the child or is
        /// reached from it.
        /// </summary>
        public static bool HasCircularReference(int packageIdn, int childPkgId)
        {
            HashSet<int> seen = new HashSet<int>();
            Queue<int> open = new Queue<int>(new[] { childPkgId });
            while (open.Count > 0)
            {
                int id = open.Dequeue();
                if (id == packageIdn)
                    return true;
                if (seen.Add(id))
                    GetChildIds(id).ForEach(open.Enqueue);
            }
            return false;
        }

        /// <summary>
        /// What the agent does after the child when it runs the parent: reboot, carry on after a failure.
        /// </summary>
        public static bool GetInterpackageActions(int parentPkgId, int childPkgId, ref bool reboot, ref bool continueOnFailure)
        {
            DataRow row = Db.ExecuteRowP("select REBOOT, CONTINUE_ON_FAILURE from PACKAGE_DEPENDENCIES where PACKAGE_IDN = ? and CHILD_PACKAGE_IDN = ?", parentPkgId, childPkgId);
            if (row == null)
                return false;
            reboot = Convert.ToBoolean(row["REBOOT"]);
            continueOnFailure = Convert.ToBoolean(row["CONTINUE_ON_FAILURE"]);
            return true;
        }

        static bool IsBundle(int packageIdn)
        {
            int type = Db.ExecuteScalarP("select Type from PACKAGE where PACKAGE_IDN = ?", -1, new object[] { packageIdn });
            return type == 3500 || type == 3501;
        }

        /// <summary>
        /// A bundle that is no other package's child.
        /// </summary>
        public static bool IsRootBundle(int packageIdn)
        {
            return IsBundle(packageIdn) && !HasDependent(packageIdn);
        }

        /// <summary>
        /// The bundles the package is in, nearest first.
        /// </summary>
        public static List<int> LoadPackagePackageBundleIdns(int packageIdn)
        {
            List<int> bundles = new List<int>();
            Queue<int> open = new Queue<int>(new[] { packageIdn });
            while (open.Count > 0)
                foreach (DataRow row in GetDependencyParents(open.Dequeue()).Rows)
                {
                    int parent = Convert.ToInt32(row["PACKAGE_IDN"]);
                    if (IsBundle(parent) && !bundles.Contains(parent))
                    {
                        bundles.Add(parent);
                        open.Enqueue(parent);
                    }
                }
            return bundles;
        }

        public static bool HasPackageBundle(int packageIdn)
        {
            return LoadPackagePackageBundleIdns(packageIdn).Count > 0;
        }

        /// <summary>
        /// The root bundle the package is in, or -1.
        /// </summary>
        public static int FindParentPackageBundleIdn(int packageIdn)
        {
            List<int> bundles = LoadPackagePackageBundleIdns(packageIdn);
            return bundles.Count == 0 ? -1 : bundles.FirstOrDefault(IsRootBundle);
        }
    }

    /// <summary>
    /// A package's detection rules (PackageDetectableItems): each rule a set of keys and values.
    /// </summary>
    public class DetectableItems
    {
        readonly int packageIdn;

        public DetectableItems(int packageIdn)
        {
            this.packageIdn = packageIdn;
        }

        public Hashtable[] GetHashTables()
        {
            return DBCache.db.ExecuteDataTableP("select ItemIndex, ItemKey, ItemValue from PackageDetectableItems where PACKAGE_IDN = ? order by ItemIndex", packageIdn)
                .Rows.Cast<DataRow>().GroupBy(r => Convert.ToInt32(r["ItemIndex"]))
                .Select(g => { Hashtable item = new Hashtable(); foreach (DataRow r in g) item[r["ItemKey"].ToString()] = r["ItemValue"] is DBNull ? null : r["ItemValue"].ToString(); return item; })
                .ToArray();
        }

        public void Set(Hashtable[] items)
        {
            Clear();
            for (int i = 0; i < items.Length; i++)
                foreach (DictionaryEntry entry in items[i])
                    DBCache.db.ExecuteInsert("PackageDetectableItems", new[] { "PACKAGE_IDN", "ItemIndex", "ItemKey", "ItemValue" },
                        packageIdn, i, entry.Key.ToString(), entry.Value == null ? null : entry.Value.ToString());
        }

        public void Clear()
        {
            DBCache.db.ExecuteNonQueryP("delete from PackageDetectableItems where PACKAGE_IDN = ?", packageIdn);
        }
    }
}

namespace CyviVia.SWD.Package.Data
{
    /// <summary>
    /// What RPM files provide and require (PACKAGE_RPM_INFO by file hash, PACKAGE_RPM_DEPENDENCY with LibraryType 1 for
    /// provides, 2 for requires) and the libraries left out of dependency checks (RPM_EXCLUDED_LIBRARY).
    /// </summary>
    public class RPMPackageMethods
    {
        public int AddRPMInfo(string rpmName, string hashCode)
        {
            return DBCache.db.ExecuteInsert("PACKAGE_RPM_INFO", new[] { "RPMName", "HashCode" }, rpmName, hashCode);
        }

        public void AddRPMDependency(string[] columns, object[] values)
        {
            DBCache.db.ExecuteInsert("PACKAGE_RPM_DEPENDENCY", columns, values);
        }

        /// <summary>
        /// The libraries recorded for the RPM file with the hash: LibraryName, LibraryType.
        /// </summary>
        public DataTable GetRPMDependencies(string hashCode)
        {
            return DBCache.db.ExecuteDataTableP("select d.LibraryName, d.LibraryType from PACKAGE_RPM_DEPENDENCY d, PACKAGE_RPM_INFO i " +
                "where d.PACKAGE_RPM_INFO_IDN = i.PACKAGE_RPM_INFO_IDN and i.HashCode = ?", hashCode);
        }

        /// <summary>
        /// The RPM files that provide the library, with the packages whose primary file they are: PACKAGE_IDN, RPMName,
        /// HashCode.
        /// </summary>
        public DataTable GetRPMLibraryProviders(string libraryName)
        {
            return DBCache.db.ExecuteDataTableP("select p.PACKAGE_IDN, i.RPMName, i.HashCode from PACKAGE_RPM_DEPENDENCY d, PACKAGE_RPM_INFO i, PACKAGE p " +
                "where d.PACKAGE_RPM_INFO_IDN = i.PACKAGE_RPM_INFO_IDN and d.LibraryType = 1 and d.LibraryName = ? " +
                "and (p.PrimaryFile = i.RPMName or p.PrimaryFile like '%/' || i.RPMName or p.PrimaryFile like '%\\' || i.RPMName)", libraryName);
        }

        public DataTable GetExcludedLibrary(string libraryName)
        {
            return DBCache.db.ExecuteDataTableP("select * from RPM_EXCLUDED_LIBRARY where LibraryName = ?", libraryName);
        }

        public void AddExcludedLibrary(string libraryName)
        {
            if (GetExcludedLibrary(libraryName).Rows.Count == 0)
                DBCache.db.ExecuteInsert("RPM_EXCLUDED_LIBRARY", new[] { "LibraryName" }, libraryName);
        }
    }
}
