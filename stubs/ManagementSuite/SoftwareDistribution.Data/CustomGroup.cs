// Stand-in for the data layer's custom groups (folders of packages, computers …): CustomGroup rows in a tree by
// ParentGroup_Idn, owned by a console user, with members in CustomGroupPackage or CustomGroupComputer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.Data
{
    public class ECustomGroup : Exportable
    {
        [XmlIgnore]
        public override string TableName
        {
            get { return "CustomGroup"; }
        }

        [EColumn("ParentGroup_Idn")]
        public int parentID;

        /// <summary>
        /// The parent's Guid, which a save turns into parentID when it is set.
        /// </summary>
        public string parentGuid;

        /// <summary>
        /// What the group holds (a GroupMemberType).
        /// </summary>
        [EColumn]
        public int Type;

        /// <summary>
        /// Groups are told apart among their siblings of the same kind (their loads by filter are not narrowed).
        /// </summary>
        protected override string SiblingFilter
        {
            get { return "coalesce(e.ParentGroup_Idn, 0) = " + parentID + " and e.Type = " + Type; }
        }

        List<Exportable> members;

        /// <summary>
        /// The group's members, read when first asked after being set to null: the owner's agent behaviors of the kind
        /// (every owner's for owner 0 or less) for a group of behaviors (Type 1000 + the behavior kind), the packages of
        /// a package group, else the members' ids.
        /// </summary>
        [XmlIgnore]
        public List<Exportable> Members
        {
            get { return members ?? (members = LoadMembers()); }
            set { members = value; }
        }

        /// <summary>
        /// The members as the group's XML export carries them (those that travel between cores: agent behaviors,
        /// packages); an imported group's members are saved with it.
        /// </summary>
        [XmlElement("Members")]
        public ExportableContainer MemberItems
        {
            get { return new ExportableContainer { Items = Members.Where(m => m.GetType() != typeof(Exportable)).ToList() }; }
            set { members = importedMembers = value.Items; }
        }

        List<Exportable> importedMembers;

        List<Exportable> LoadMembers()
        {
            if (Type >= BehaviorGroupBase)
                return AgentBehavior.GetBehaviors(Type - BehaviorGroupBase).Cast<Exportable>().Where(b => OwnerIDAsInt <= 0 || b.OwnerID == OwnerID).ToList();
            if (Type == (int)GroupMemberType.GroupMemberPackage)
                return CustomGroup.MemberIds(ID, Type).Select(id => LoadFromDB(typeof(CyviVia.SWD.Package.Data.EPackage), id)).Where(p => p != null).ToList();
            return CustomGroup.MemberIds(ID, Type).Select(id => new Exportable { ID = id }).ToList();
        }

        const int BehaviorGroupBase = 1000;

        public static ECustomGroup Find(int groupId)
        {
            return LoadFromDB(typeof(ECustomGroup), groupId) as ECustomGroup;
        }

        public static ECustomGroup Find(string guid)
        {
            return LoadFromDB(typeof(ECustomGroup), guid ?? "") as ECustomGroup;
        }

        /// <summary>Whether the group's members may not be changed here.</summary>
        [EColumn]
        public bool ReadOnly;

        /// <summary>The groups right under this one.</summary>
        public List<ECustomGroup> FindSubGroups()
        {
            return LoadFromDBByFilter(typeof(ECustomGroup), DBLoadSaveLevel.Full, "e.ParentGroup_Idn = ? and e.Type = ?", ID, Type).Cast<ECustomGroup>().ToList();
        }

        /// <summary>A new group of the same kind and owner under this one, saved.</summary>
        public ECustomGroup NewGroup(string name)
        {
            if (ID <= 0)
                SaveToDB();
            ECustomGroup group = New((GroupMemberType)Type);
            group.Name = name;
            group.parentID = ID;
            group.OwnerID = OwnerID;
            group.SaveToDB();
            return group;
        }

        /// <summary>Adds the member (by id) to the group; false when it is one already.</summary>
        public bool NewMember(int memberIdn)
        {
            string column;
            string table = CustomGroup.MemberTable(Type, out column);
            if (DBCache.db.ExecuteScalarP("select count(*) from " + table + " where CustomGroup_Idn = ? and " + column + " = ?", 0, new object[] { ID, memberIdn }) > 0)
                return false;
            DBCache.db.ExecuteInsert(table, new[] { "CustomGroup_Idn", column }, ID, memberIdn);
            members = null;
            return true;
        }

        /// <summary>
        /// The group at the path (names from a top group down, split by \ or /) of the kind; the missing groups are made
        /// (owned by the console user) whatever the flag says.
        /// </summary>
        public static ECustomGroup FindOrCreateGroup(GroupMemberType type, string path, bool flag)
        {
            ECustomGroup group = null;
            foreach (string name in (path ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ECustomGroup found = LoadFromDBByFilter(typeof(ECustomGroup), DBLoadSaveLevel.Full, "coalesce(e.ParentGroup_Idn, 0) = ? and e.Type = ? and e.Name = ?",
                    group == null ? 0 : group.ID, (int)type, name.Trim()).FirstOrDefault() as ECustomGroup;
                if (found == null)
                {
                    found = group == null ? New(type) : group.NewGroup(name.Trim());
                    if (group == null)
                    {
                        found.Name = name.Trim();
                        found.OwnerID = DBConsoleUser.CurrentUser.ID;
                        found.SaveToDB();
                    }
                }
                group = found;
            }
            return group;
        }

        /// <summary>
        /// The idn a group is named by: the number itself, or the idn of the group with the Guid (-1 when none).
        /// </summary>
        public static int GetGroupIdnFromPossibleGuid(string typeOrGuid)
        {
            int idn;
            if (int.TryParse(typeOrGuid, NumberStyles.Integer, CultureInfo.InvariantCulture, out idn))
                return idn;
            return GetIDFromGuid(typeof(ECustomGroup), typeOrGuid ?? "");
        }

        /// <summary>
        /// A new group of the kind: a group of computers or of packages is of its own class.
        /// </summary>
        public static ECustomGroup New(GroupMemberType type)
        {
            if (type == GroupMemberType.Computers)
                return new EComputerGroup();
            if (type == GroupMemberType.GroupMemberPackage)
                return new EPackageGroup();
            return new ECustomGroup { Type = (int)type };
        }

        /// <summary>
        /// Every group of the kind the class stands for.
        /// </summary>
        public static List<ECustomGroup> LoadCustomGroups(Type groupClass)
        {
            ECustomGroup prototype = (ECustomGroup)Activator.CreateInstance(groupClass);
            return LoadFromDBByFilter(groupClass, DBLoadSaveLevel.Full, "e.Type = ?", prototype.Type).Cast<ECustomGroup>().ToList();
        }

        /// <summary>
        /// The user's top group of the kind, made when first asked; for a kind of agent behavior, which has no stored
        /// groups (an imported one saves only its behaviors), an unsaved group standing for the user's behaviors.
        /// </summary>
        public static ECustomGroup GetRoot(CyviViaDatabase db, GroupMemberType type, int consoleUserId)
        {
            return GetRoot(type, consoleUserId);
        }

        public static ECustomGroup GetRoot(GroupMemberType type, int consoleUserId)
        {
            ECustomGroup root = LoadFromDBByFilter(typeof(ECustomGroup), DBLoadSaveLevel.Full, "coalesce(e.ParentGroup_Idn, 0) = 0 and e.Type = ? and e.ConsoleUser_Idn = ?",
                (int)type, consoleUserId).FirstOrDefault() as ECustomGroup;
            if (root == null && (int)type >= BehaviorGroupBase)
                root = new ECustomGroup { Type = (int)type, OwnerID = consoleUserId, Name = ((BehaviorTypeEnum)((int)type - BehaviorGroupBase)).ToString() };
            else if (root == null)
            {
                root = New(type);
                root.Name = "My groups";
                root.OwnerID = consoleUserId;
                root.SaveToDB();
            }
            return root;
        }

        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            if (!string.IsNullOrEmpty(parentGuid))
                parentID = Math.Max(0, GetIDFromGuid(typeof(ECustomGroup), parentGuid));
            if (Type < BehaviorGroupBase)
                base.OnSaveToDB(failIfCoresDontMatch, whatToSave);
            foreach (Exportable member in importedMembers ?? new List<Exportable>())
            {
                member.SaveToDB();
                if (Type < BehaviorGroupBase)
                    NewMember(member.ID);
            }
            importedMembers = null;
        }

        /// <summary>
        /// Moves the group under the new parent (to the top when it is null).
        /// </summary>
        public void SetParent(ECustomGroup newParent)
        {
            parentGuid = newParent == null ? null : newParent.Guid;
            parentID = newParent == null ? 0 : newParent.ID;
            SaveToDB(DBLoadSaveLevel.ID);
        }

        public void Delete()
        {
            DeleteFromDB();
        }
    }

    public class EComputerGroup : ECustomGroup
    {
        public EComputerGroup()
        {
            Type = (int)GroupMemberType.Computers;
        }
    }

    public class EPackageGroup : ECustomGroup
    {
        public EPackageGroup()
        {
            Type = (int)GroupMemberType.GroupMemberPackage;
        }
    }
}

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data
{
    public class CustomGroup
    {
        public CustomGroup(string connectionString)
        {
        }

        public CustomGroup(string connectionString, int consoleUserIdn, int groupId)
        {
            UserId = consoleUserIdn;
            GroupId = groupId;
            if (groupId > 0)
                Load();
        }

        public int GroupId { get; set; }
        public string Name { get; set; }
        public int ParentId { get; set; }
        public int UserId { get; set; }
        public int Type { get; set; }

        internal static string MemberTable(int type, out string memberColumn)
        {
            switch ((GroupMemberType)type)
            {
                case GroupMemberType.Computers:
                    memberColumn = "Computer_Idn";
                    return "CustomGroupComputer";
                case GroupMemberType.GroupMemberPackage:
                    memberColumn = "Package_Idn";
                    return "CustomGroupPackage";
                case GroupMemberType.Vulnerability:
                    memberColumn = "Member_Idn";
                    return "CustomGroupVuln";
                default:
                    memberColumn = "Member_Idn";
                    return "CustomGroupMember";
            }
        }

        internal static List<int> MemberIds(int groupId, int type)
        {
            string column;
            string table = MemberTable(type, out column);
            return DBCache.db.ExecuteDataTableP("select " + column + " from " + table + " where CustomGroup_Idn = ?", groupId).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>
        /// Reads the group's row; false when there is no such group.
        /// </summary>
        public bool Load()
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from CustomGroup where CustomGroup_Idn = ?", GroupId);
            if (row == null)
                return false;
            Name = row.GetString("Name");
            ParentId = row.GetInt("ParentGroup_Idn");
            UserId = row.GetInt("ConsoleUser_Idn");
            Type = row.GetInt("Type");
            return true;
        }

        DataTable Children()
        {
            return DBCache.db.ExecuteDataTableP("select * from CustomGroup where coalesce(ParentGroup_Idn, 0) = ? and Type = ? and (ConsoleUser_Idn = ? or ? = 0) order by Name",
                ParentId, Type, UserId, ParentId);
        }

        /// <summary>
        /// The ids of the groups under ParentId (at the top: the user's own) of the kind.
        /// </summary>
        public ArrayList ChildGroups()
        {
            return new ArrayList(Children().Rows.Cast<DataRow>().Select(r => r.GetInt("CustomGroup_Idn")).ToList());
        }

        /// <summary>
        /// Their rows.
        /// </summary>
        public ArrayList ChildGroupsData()
        {
            return new ArrayList(Children().Rows.Cast<DataRow>().ToList());
        }

        /// <summary>
        /// The id of the group with the name under the parent, or 0.
        /// </summary>
        public int FindGroup(string name, int parentId)
        {
            return GetGroupIdnFromName(null, name, parentId);
        }

        public static int GetGroupIdnFromName(string connectionString, string name, int parentId)
        {
            return DBCache.db.ExecuteScalarP("select CustomGroup_Idn from CustomGroup where Name = ? and coalesce(ParentGroup_Idn, 0) = ?", 0, new object[] { name, parentId });
        }

        /// <summary>
        /// Takes every member out of the group in the member table.
        /// </summary>
        public void Remove(string memberTable)
        {
            if (memberTable != "CustomGroupPackage" && memberTable != "CustomGroupComputer")
                throw new ArgumentException("There is no member table " + memberTable + ".", "memberTable");
            DBCache.db.ExecuteNonQueryP("delete from " + memberTable + " where CustomGroup_Idn = ?", GroupId);
        }
    }
}
