/*
 * Static helpers for custom groups, mostly package groups, built on two data layers:
 * SoftwareDistribution.Data.CustomGroup lists children and loads groups by ID, and
 * ECustomGroup.Find fetches one entity to edit. Adding, renaming, reparenting and changing a
 * group's owner all call FindDuplicate before SaveToDB and throw CustomGroupDuplicateException on
 * a clash. Path helpers start from a user's first root-level group and resolve or create one level
 * at a time. Move validation and deep copy both recurse through child groups. Methods that go
 * through ECustomGroup take a connection string but never pass it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class CustomGroup
    {
        /// <summary>
        /// Group type used by the short CanPackageGroupMove overload, and for every group the copy
        /// routine creates.
        /// </summary>
        private const int _packageType = (int) GroupMemberType.GroupMemberPackage;
        public static ArrayList GetCustomGroups(string connectionString, int parentId, int consoleUserIdn, int groupType)
        {
            return GetCustomGroups(connectionString, parentId, consoleUserIdn, groupType, 0);
        }

        public static ArrayList GetCustomGroups(string connectionString, int parentId, int consoleUserIdn, int groupType, int published)
        {
            // A published request yields an empty list without querying. As a result, the path
            // helpers below see no root group: GetGroupIdnFromNames returns 0, and the path
            // overload of AddCustomGroupData creates a new root.
            if (published == 1) // 1 == published
            {
                return new ArrayList();
            }

            // The data group is built with group ID 0. Its children are then selected by the type,
            // user and parent set on the next lines, and callers cast the items to int.
            SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, consoleUserIdn, 0);
            dataGroup.Type = groupType;
            dataGroup.UserId = consoleUserIdn;
            dataGroup.ParentId = parentId;
            return dataGroup.ChildGroups();
        }

        public static ArrayList GetCustomGroupsRaw(string connectionString, int parentId, int consoleUserIdn, int groupType)
        {
            return GetCustomGroupsRaw(connectionString, parentId, consoleUserIdn, groupType, 0);
        }

        /// <summary>
        /// Unlike GetCustomGroups, this variant has no published shortcut and returns
        /// ChildGroupsData instead of ChildGroups.
        /// </summary>
        public static ArrayList GetCustomGroupsRaw(string connectionString, int parentId, int consoleUserIdn, int groupType, int published)
        {
            SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, consoleUserIdn, 0);
            dataGroup.Type = groupType;
            dataGroup.UserId = consoleUserIdn;
            dataGroup.ParentId = parentId;
            return dataGroup.ChildGroupsData();
        }

        /// <summary>
        /// groupId must name an existing group, because the result of Find is used without a null
        /// check.
        /// </summary>
        public static void GetPackageGroupData(string connectionString, int groupId, out string groupName)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);

            groupName = group.Name;
        }

        public static void GetCustomGroupParent(string connectionString, int groupId, out int parentId)
        {
            // Defaults to 0, so a missing group reports parent 0.
            parentId = 0;

            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
            if (group == null) return;

            parentId = group.parentID;
        }

        public static void GetCustomGroupGuid(string connectionString, int groupId, out string GroupGuid)
        {
            // Defaults to empty, so a parent that cannot be found yields an empty parent GUID in
            // AddCustomGroupData.
            GroupGuid = string.Empty;

            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
            if (group == null) return;

            GroupGuid = group.Guid;
        }

        public static void GetCustomGroupOwner(string connectionString, int groupId, out int ownerId)
        {
            ownerId = 0;

            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
            if (group == null) return;

            ownerId = group.OwnerIDAsInt;
        }

        /// <summary>
        /// Creates a group of the given type, owned by consoleUserIdn and placed under parentId,
        /// with the parent's GUID looked up by ID. It checks for a duplicate before saving and
        /// returns the ID assigned after the save.
        /// </summary>
        public static int AddCustomGroupData(string connectionString, string groupName, int groupType, int consoleUserIdn, int parentId, int published)
        {
            string parentGuid = string.Empty;

            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.New((CyviVia.ManagementSuite.Data.GroupMemberType)groupType);
            group.Name = groupName;
            group.OwnerID = consoleUserIdn;

            GetCustomGroupGuid(connectionString, parentId, out parentGuid);

            group.parentGuid = parentGuid;
            group.parentID = parentId;

            // No duplicates
            if (group.FindDuplicate() != null)
                throw new CustomGroupDuplicateException();

            group.SaveToDB();

            return group.ID;

        }

        public static int AddCustomGroupData(string connectionString, string groupName, int groupType, int consoleUserIdn, int parentId)
        {
            return AddCustomGroupData(connectionString, groupName, groupType, consoleUserIdn, parentId, 0);
        }


        public static void RenameGroup(string connectionString, int groupId, string newName)
        {
            // Any exception raised in this block, not only a detected duplicate, reaches callers
            // as CustomGroupDuplicateException. A missing group returns silently.
            try
            {
                CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
                if (group == null) return;
                group.Name = newName;

                // No duplicates
                if (group.FindDuplicate() != null)
                    throw new CustomGroupDuplicateException();

                group.SaveToDB(DBLoadSaveLevel.ID);
            }
            catch
            {
                throw new CustomGroupDuplicateException();
            }
        }

        /// <summary>
        /// A missing group is ignored. A group with at least one member throws
        /// CustomGroupNotEmptyException, while null Members counts as empty.
        /// </summary>
        public static void DeleteGroup(string connectionString, int groupId)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
            if (group == null) return;

            // Only delete empty groups
            if (group.Members != null && group.Members.Count > 0)
                throw new CustomGroupNotEmptyException();

            group.Delete();
        }

        public static void SetGroupParent(string connectionString, int groupId, int newParentId)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);

            // Only the parent ID is set here; the parent GUID is cleared to null rather than
            // looked up as in AddCustomGroupData. The duplicate check then runs against the new
            // parent.
            group.parentGuid = null;
            group.parentID = newParentId;

            // No duplicates
            if (group.FindDuplicate() != null)
                throw new CustomGroupDuplicateException();

            group.SaveToDB(DBLoadSaveLevel.ID);
        }

        public static void SetGroupUser(string connectionString, int groupId, int newConsoleUserId)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);

            // The Owner reference is cleared so only the new OwnerID stands, and the duplicate
            // check runs under the new owner before saving.
            group.Owner = null;
            group.OwnerID = newConsoleUserId;

            // No duplicates
            if (group.FindDuplicate() != null)
                throw new CustomGroupDuplicateException();

            group.SaveToDB(DBLoadSaveLevel.ID); 
        }

        public static bool CanPackageGroupMove(string connectionString, int groupId, int parentId, int user, bool checkPackages)
        {
            return CanPackageGroupMove(connectionString, groupId, parentId, user, checkPackages, _packageType);
        }

        /// <summary>
        /// Returns false when the target is the group itself, its current parent, or any group in
        /// its subtree. With checkPackages set, it throws PackageDependencyException for the first
        /// dependency package found in any group of the subtree. Example: group 5 has child 7;
        /// moving 5 under 7 reaches the child loop and returns false.
        /// </summary>
        public static bool CanPackageGroupMove(string connectionString, int groupId, int parentId, int user, bool checkPackages, int groupType)
        {
            if (groupId == parentId)
            {
                return false;
            }

            int currentParentId = 0;
            GetCustomGroupParent(connectionString, groupId, out currentParentId);
            if (currentParentId == parentId)
            {
                return false;
            }

            // Children are listed with published 0, so the published shortcut never applies here.
            ArrayList childGroups = GetCustomGroups(connectionString, groupId, user, groupType);

            if (checkPackages == true)
            {
                // Can't move packages that contain dependency packages.
                PackageTypes packTypes = new PackageTypes(TYPES.ALL);
                packTypes.ConsoleUserIdn = user;
                packTypes.Filter = VIEW_FILTERS.All;
                packTypes.CustomGroupIdn = groupId;
                for (int i = 0; i < packTypes.GetPackageCount(); i++)
                {
                    Package pack = packTypes.GetPackageTurbo(i);
                    if (pack.IsADependency() == true)
                    {
                        throw new PackageDependencyException(pack.Name);
                    }
                }
            }

            foreach (int childGroupId in childGroups)
            {
                if (childGroupId == parentId)
                {
                    return false;
                }

                // The recursion repeats every check for each child, so the whole subtree is both
                // searched for the target and scanned for dependency packages.
                if (!CanPackageGroupMove(connectionString, childGroupId, parentId, user, checkPackages, groupType))
                {
                    return false;
                }
            }

            return true;
        }

        public static void Remove(string connectionString, int groupId, string memberTable)
        {
            SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, 0, groupId);
            dataGroup.Remove(memberTable);
        }

        /// <summary>
        /// Performs no checks of its own; CanPackageGroupMove holds the rules for a valid move.
        /// </summary>
        public static void MovePackageGroup(string connectionString, int groupId, int newParentId)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.Find(groupId);
            CyviVia.ManagementSuite.Data.ECustomGroup newParent = CyviVia.ManagementSuite.Data.ECustomGroup.Find(newParentId);

            group.SetParent(newParent);
        }

        /// <summary>
        /// Deep-copies a group, its child groups and its packages under parentId. endId is -1 only
        /// at the top call. Each child then receives the ID of the top copy, so when a group is
        /// copied into its own subtree, the recursion stops on reaching that copy instead of
        /// copying it again.
        /// </summary>
        internal static void CopyPackageGroup(string connectionString, int groupId, int parentId, int endId)
        {
            if (endId == groupId)
            {
                return;
            }

            SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, 0, groupId);
            dataGroup.Load();

            SoftwareDistribution.Data.CustomGroup dataGroupNew = new SoftwareDistribution.Data.CustomGroup(connectionString, 0, parentId);
            dataGroupNew.Load();

            // Not Allowed to move a package group to the same parent
            if (dataGroup.ParentId == dataGroupNew.GroupId)
            {
                return;
            }

            // The copy is owned by the target parent's user. A same-named group already under the
            // target makes AddCustomGroupData throw, which ends the copy.
            int newGroupId = AddCustomGroupData(connectionString, dataGroup.Name, _packageType, dataGroupNew.UserId, parentId);
            ArrayList childGroups = GetCustomGroups(connectionString, groupId, dataGroup.UserId, _packageType);
            foreach (int childGroupId in childGroups)
            {
                // Skips the fresh copy when it appears among the source's children, which happens
                // when a group is copied into itself.
                if(childGroupId != newGroupId)
                CopyPackageGroup(connectionString, childGroupId, newGroupId, endId == -1 ? newGroupId : endId);
                    
            }

            PackageTypes packTypes = new PackageTypes(TYPES.ALL);
            packTypes.ConsoleUserIdn = dataGroup.UserId;
            packTypes.Filter = VIEW_FILTERS.All;
            packTypes.CustomGroupIdn = groupId;
            for (int i = 0; i < packTypes.GetPackageCount(); i++)
            {
                Package pack = packTypes.GetPackageTurbo(i);
                // Each package is cloned and re-owned by the target owner, then committed and put
                // in the copied folder.
                Package newPack = pack.Clone();
                newPack.ConsoleUserIdn = dataGroupNew.UserId;
                newPack.Commit();
                CyviVia.ManagementSuite.Data.ECustomGroup.Find(newGroupId).NewMember(newPack.Id);
            }
        }

        public static void CopyPackageGroup(string connectionString, int groupId, int parentId)
        {
            CopyPackageGroup(connectionString, groupId, parentId, -1);
        }

        public static string GetGroupHierarchy(string connectionString, int consoleUserIdn, int groupId)
        {
            string parentText = string.Empty;
            int currentGroupId = groupId;
            try
            {
                while (true)
                {
                    SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, consoleUserIdn, currentGroupId);
                    if (!dataGroup.Load())
                    {
                        break;
                    }

                    if (parentText != "")
                    {
                        // The separator goes in only between names, so the result has no leading
                        // or trailing separator.
                        parentText = "\u0005" + parentText;
                    }

                    parentText = dataGroup.Name + parentText;

                    // A group that names itself as parent would otherwise loop forever.
                    if (currentGroupId == dataGroup.ParentId)
                    {
                        break;
                    }

                    currentGroupId = dataGroup.ParentId;
                }
            }
            catch
            {
                // Just catch and move on
            }

            return parentText;
        }

        public static int AddCustomGroupData(string connectionString, string groups, int groupType, int consoleUserIdn, string rootText)
        {
            return AddCustomGroupData(connectionString, groups, groupType, consoleUserIdn, rootText, 0);
        }

        /// <summary>
        /// This will get the package group ID of the custom group memners with a specific name at a particular level.
        /// Results and parsing based on levels and matching names.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="groupNames">Should be a delimited list of custom group names from the root level down.</param>
        /// <param name="consoleUserIdn"></param>
        /// <param name="groupType"></param>
        /// <param name="published"></param>
        /// <returns></returns>
        public static int GetGroupIdnFromNames(string connectionString, string groupNames, int consoleUserIdn, int groupType, int published)
        {
            int parentId = 0;
            string[] groups = groupNames.Split('\u0005');
            ArrayList childGroups = GetCustomGroups(connectionString, 0, consoleUserIdn, groupType, published);
            if (childGroups.Count > 0)
            {
                
                parentId = (int)childGroups[0];

                for (int i = 1; i < groups.Length; ++i)
                {
                    if (groups[i] == "")
                        break;

                    parentId = SoftwareDistribution.Data.CustomGroup.GetGroupIdnFromName(connectionString, groups[i], parentId);
                }
            }
            return parentId;
        }

        /// <summary>
        /// Splits the path on backslash and makes sure each level exists, returning the deepest ID.
        /// The first segment is replaced by the user's first root-level group, which is created
        /// from rootText if there is none. Example: "Root\A\B" gives root R, then A under R and B
        /// under A, each created or, on a duplicate, found with FindGroup. An empty segment, as
        /// from a trailing backslash, stops the loop.
        /// </summary>
        public static int AddCustomGroupData(string connectionString, string groups, int groupType, int consoleUserIdn, string rootText, int published)
        {
            int parentId = 0;
            string[] groupLevels = groups.Split('\\');
            ArrayList childGroups = GetCustomGroups(connectionString, 0, consoleUserIdn, groupType, published);
            if (childGroups.Count > 0)
            {
                parentId = (int)childGroups[0];
            }
            else
            {
                parentId = AddCustomGroupData(connectionString, rootText, groupType, consoleUserIdn, parentId);
            }

            for (int i = 1; i < groupLevels.Length; ++i)
            {
                try
                {
                    if (groupLevels[i] == "")
                        break;
                    parentId = AddCustomGroupData(connectionString, groupLevels[i], groupType, consoleUserIdn, parentId, published);
                }
                catch (CustomGroupDuplicateException)
                {
                    SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString);
                    parentId = dataGroup.FindGroup(groupLevels[i], parentId);
                }
            }

            return parentId;
        }

        /// <summary>
        /// Returns 0 when the user has no package root group.
        /// </summary>
        public static int GetMyPackagesGroupId(string connectionString, int consoleUserIdn)
        {
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.GetRoot(CyviVia.ManagementSuite.Data.GroupMemberType.GroupMemberPackage, consoleUserIdn);
            if (group != null)
                return group.ID;

            return 0;
        }

        public static int GetPublicPackageGroupId(string connectionString)
        {
            // The public root is looked up under the public user type ID; 0 means none exists.
            CyviVia.ManagementSuite.Data.ECustomGroup group = CyviVia.ManagementSuite.Data.ECustomGroup.GetRoot(CyviVia.ManagementSuite.Data.GroupMemberType.GroupMemberPackage, (int)UserTypeId.PUBLIC);   
            if (group != null)
                return group.ID;

            return 0;
        }

        /// <summary>
        /// Makes sure every user has a "My" package root and that a public package root exists,
        /// creating each with its localized name. Failures are swallowed per user, so one failing
        /// user does not stop the rest.
        /// </summary>
        public static void AddDefaultCustomPackageGroups(string connectionString)
        {
            User user = new User();
            foreach (UserInfo info in user.GetUsers())
            {
                try
                {
                    if(GetMyPackagesGroupId(connectionString, info.ConsoleUserIdn) == 0)    
                        AddCustomGroupData(connectionString, CyviVia.ManagementSuite.Data.DataResources.GetString("EPackageGroup_RootText_My"), _packageType, info.ConsoleUserIdn, 0, 0);
                }
                catch
                {
                }
            }

            try
            {
                if(GetPublicPackageGroupId(connectionString) == 0)
                    AddCustomGroupData(connectionString, CyviVia.ManagementSuite.Data.DataResources.GetString("EPackageGroup_RootText_Public"), _packageType, Data.User.GetPublicUserId(), 0);
            }
            catch
            {
            }
        }

        public static bool IsCustomGroupPublic(string connectionString, int customGroupIdn)
        {
            SoftwareDistribution.Data.CustomGroup dataGroup = new SoftwareDistribution.Data.CustomGroup(connectionString, 0, customGroupIdn);
            // True only when the group's user ID equals the public user type ID.
            return dataGroup.UserId == (int)UserTypeId.PUBLIC;
        }

        public static bool IsPackageDependencyGroupPublished(string connectionString, int customGroupIdn)
        {
            return false;
        }
    }
}
