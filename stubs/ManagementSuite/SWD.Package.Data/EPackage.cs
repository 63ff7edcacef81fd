// Stand-in for the software-distribution package data layer: a package is a PACKAGE row with its settings (XML), its
// files and their hashes (PACKAGE_FILES_HASH), detection rules, dependencies and custom-group membership.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.SWD.Package.Data
{
    public enum PackageType
    {
        UNKNOWN = 0, INI = 100,
    }

    public class PackageNotFoundException : Exception
    {
        public PackageNotFoundException(int packageIdn) : base("There is no package with the id " + packageIdn + ".")
        {
            PackageIdn = packageIdn;
        }

        public int PackageIdn { get; }
    }

    /// <summary>
    /// The package's files beyond the primary one.
    /// </summary>
    public class AdditionalFileCollection
    {
        string[] additionalFiles = new string[0];

        /// <summary>The package's additional files; a package with none (null) has an empty list.</summary>
        public string[] AdditionalFiles
        {
            get { return additionalFiles; }
            set { additionalFiles = value ?? new string[0]; }
        }
    }

    public class EPackage : Exportable
    {
        /// <summary>
        /// A task uses the package, so it may not be deleted.
        /// </summary>
        public class TaskReferencesMe : Exception
        {
            public TaskReferencesMe() : base("A task uses the package.")
            {
            }
        }

        /// <summary>
        /// Other packages uninstall with this one (their names), so it may not be deleted.
        /// </summary>
        public class PackageUninstallsWithMe : Exception
        {
            public PackageUninstallsWithMe(string[] uninstallPackages) : base("Other packages uninstall with the package.")
            {
                UninstallPackages = uninstallPackages;
            }

            public string[] UninstallPackages { get; }
        }

        List<EPackage> dependentPackages;
        Hashtable[] detectableItems;

        public EPackage()
        {
            Install = true;
            HealOptions = 1;
            Description = PrimaryFile = CommandLine = ShortcutStartMenuPath = ShortcutName = Username = Password = PrereqCommandLine = PrereqPackageFileString = "";
            EnableVirtualAppShortcuts = true;
        }

        [XmlIgnore]
        public override string TableName
        {
            get { return "PACKAGE"; }
        }

        /// <summary>
        /// The package's id (ID).
        /// </summary>
        public int PackageIdn
        {
            get { return ID; }
            set { ID = value; }
        }

        /// <summary>
        /// The package's own identity across cores (Guid).
        /// </summary>
        public string Package_Guid
        {
            get { return Guid; }
            set { Guid = value; }
        }

        [EColumn] public int Type { get; set; }
        [EColumn] public string Description { get; set; }
        [EColumn] public string PrimaryFile { get; set; }
        [EColumn("Command_Line")] public string CommandLine { get; set; }
        [EColumn] public bool Install { get; set; }
        [EColumn] public int HealOptions { get; set; }
        [EColumn] public bool Background { get; set; }
        [EColumn("UninstallPackage_Idn")] public int uninstallPackageID { get; set; }
        [EColumn] public int RunAs { get; set; }
        [EColumn] public bool UACElevation { get; set; }
        [EColumn] public bool DisableClientQueue { get; set; }
        [EColumn] public bool EnableLoggedOffUserInstall { get; set; }
        [EColumn] public int DiscardPeriodHours { get; set; }
        [EColumn] public int DesktopShortcut { get; set; }
        [EColumn] public string ShortcutStartMenuPath { get; set; }
        [EColumn] public string ShortcutName { get; set; }
        [EColumn] public bool EnableVirtualAppShortcuts { get; set; }
        [EColumn] public bool IsCyviviaVirtualApp2 { get; set; }
        [EColumn] public bool DisableWow64Redirect { get; set; }
        [EColumn] public bool RunMsiexecDirectly { get; set; }
        [EColumn] public bool TimeoutEnabled { get; set; }
        [EColumn] public int TimeoutPeriod { get; set; }
        [EColumn] public bool IsContentPackage { get; set; }
        [EColumn("Category_Idn")] public int CategoryID { get; set; }
        [EColumn] public string Username { get; set; }
        [EColumn] public string Password { get; set; }
        [EColumn] public string LegacyApmGuid { get; set; }
        [EColumn("PrereqQuery_Idn")] public int? PrereqQueryIdn { get; set; }
        [EColumn] public string PrereqCommandLine { get; set; }
        [EColumn] public string PrereqPackageFileString { get; set; }
        [EColumn] public string PresignedUrl { get; set; }
        [EColumn] public int? ReturnCodeTemplate_Idn { get; set; }
        [EColumn] public int? Package_Files_Hash_Idn { get; set; }
        [EColumn("c.Name as CategoryName", true)] public string CategoryName { get; set; }

        /// <summary>
        /// The package's settings by name, kept as XML in Settings.
        /// </summary>
        public NameValueList Settings = new NameValueList();

        public AdditionalFileCollection _additionalFilesCollection = new AdditionalFileCollection();

        /// <summary>
        /// The custom groups (by name) the package is to be put in on the next SaveGroupMembership.
        /// </summary>
        [XmlIgnore]
        public List<string> Groups;

        /// <summary>The primary file's size in bytes, when known.</summary>
        [EColumn]
        public long? FileSize { get; set; }

        /// <summary>The owner's name without its domain.</summary>
        [XmlIgnore]
        public string OwnerShort
        {
            get
            {
                string owner = Owner ?? (OwnerID.HasValue ? Convert.ToString(DBCache.db.ExecuteScalarP<string>("select UserName from ConsoleUser where ConsoleUser_Idn = ?", null, OwnerID.Value)) : null);
                return owner == null ? null : owner.Substring(owner.LastIndexOf('\\') + 1);
            }
        }

        /// <summary>
        /// The ids of the packages this one depends on.
        /// </summary>
        [XmlIgnore]
        public List<int> PackageDependencies;

        /// <summary>
        /// Dependencies to write when the package is next saved.
        /// </summary>
        [XmlIgnore]
        public List<CyviVia.SWD.Package.Data.PackageDependencies.DependentChild> PendingCommitDependencyRelations;

        /// <summary>
        /// Whether the next save replaces the dependencies with PackageDependencies.
        /// </summary>
        [XmlIgnore]
        public bool ResetPackageDependencies;

        /// <summary>
        /// Loads dependencies and detection rules only when they are first read.
        /// </summary>
        [XmlIgnore]
        public bool MustLazyLoad;

        [XmlIgnore]
        public GroupMemberType GroupMemberType
        {
            get { return GroupMemberType.GroupMemberPackage; }
        }

        [XmlIgnore]
        public override string SelectPrefix
        {
            get { return base.SelectPrefix + "LEFT OUTER JOIN UserList c ON e.Category_Idn = c.UserList_Idn "; }
        }

        [XmlIgnore]
        public List<EPackage> DependentPackages
        {
            get
            {
                if (dependentPackages == null)
                    dependentPackages = Data.PackageDependencies.GetChildIds(ID).Select(id => LoadFromDB(typeof(EPackage), id) as EPackage).Where(p => p != null).ToList();
                return dependentPackages;
            }
        }

        /// <summary>
        /// The detection rules (PackageDetectableItems), loaded with LoadDetectableItems.
        /// </summary>
        [XmlIgnore]
        public Hashtable[] DetectableItems
        {
            get
            {
                if (detectableItems == null && ID > 0)
                    LoadDetectableItems();
                return detectableItems;
            }
            set { detectableItems = value; }
        }

        public void LoadDetectableItems()
        {
            detectableItems = new DetectableItems(ID).GetHashTables();
        }

        /// <summary>
        /// Stores DetectableItems as the package's detection rules.
        /// </summary>
        public void SetDetectableItems()
        {
            new DetectableItems(ID).Set(detectableItems ?? new Hashtable[0]);
        }

        public string FindSetting(string name)
        {
            return Settings.FindSetting(name);
        }

        public bool FindSettingBool(string name)
        {
            return Settings.GetSettingBool(name);
        }

        public void AddSetting(string name, object value)
        {
            Settings.AddSetting(name, value);
        }

        protected override void AddColumnValues(Dictionary<string, object> values)
        {
            values["Settings"] = PolicySerialization.ToString(Settings);
            values["AdditionalFiles"] = string.Join("\n", _additionalFilesCollection.AdditionalFiles ?? new string[0]);
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            string settings = rh.GetString("Settings");
            Settings = string.IsNullOrEmpty(settings) ? new NameValueList() : PolicySerialization.FromString<NameValueList>(settings);
            string files = rh.GetString("AdditionalFiles");
            _additionalFilesCollection.AdditionalFiles = string.IsNullOrEmpty(files) ? new string[0] : files.Split('\n');
            PackageDependencies = Data.PackageDependencies.GetChildIds(ID);
        }

        /// <summary>
        /// Saves the row, then the files (for their hashes), the dependencies and the group membership it carries.
        /// </summary>
        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            base.OnSaveToDB(failIfCoresDontMatch, whatToSave);
            new Package().SyncFiles(this);
            PackageDependencies dependencies = new PackageDependencies();
            if (ResetPackageDependencies && PackageDependencies != null)
                dependencies.Commit(ID, PackageDependencies.Select(id => new PackageDependencies.DependentChild { childPkgId = id }).ToList());
            if (PendingCommitDependencyRelations != null)
            {
                foreach (PackageDependencies.DependentChild child in PendingCommitDependencyRelations)
                    dependencies.AddOneRelationship(ID, child);
                PendingCommitDependencyRelations = null;
            }
            ResetPackageDependencies = false;
            if (Groups != null)
                SaveGroupMembership(true);
        }

        /// <summary>
        /// The package's prerequisite query (PrereqQueryIdn), or null.
        /// </summary>
        [XmlIgnore]
        public EQuery PrereqQuery
        {
            get { return PrereqQueryIdn > 0 ? LoadFromDB(typeof(EQuery), PrereqQueryIdn.Value) as EQuery : null; }
            set { PrereqQueryIdn = value == null ? (int?)null : value.ID; }
        }

        /// <summary>
        /// Deletes the package, its files, dependencies and memberships; throws TaskReferencesMe when a task uses it and
        /// PackageUninstallsWithMe when other packages uninstall with it.
        /// </summary>
        public override void OnDeleteFromDB()
        {
            if (IsUsedByTask(ID))
                throw new TaskReferencesMe();
            string[] uninstalls = DBCache.db.ExecuteDataTableP("select Name from PACKAGE where UninstallPackage_Idn = ?", ID).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
            if (uninstalls.Length > 0)
                throw new PackageUninstallsWithMe(uninstalls);
            new PackageDependencies().RemoveAllPackageRelationships(ID);
            DBCache.db.ExecuteNonQueryP("delete from PACKAGE_FILES_HASH where PACKAGE_IDN = ?", ID);
            DBCache.db.ExecuteNonQueryP("delete from CustomGroupPackage where Package_Idn = ?", ID);
            base.OnDeleteFromDB();
        }

        /// <summary>
        /// Puts the package in the custom groups named in Groups (replacing its memberships when asked), making the
        /// groups that do not exist yet.
        /// </summary>
        public void SaveGroupMembership(bool replace)
        {
            if (replace)
                DBCache.db.ExecuteNonQueryP("delete from CustomGroupPackage where Package_Idn = ?", ID);
            foreach (string group in Groups ?? new List<string>())
            {
                int groupId = DBCache.db.ExecuteScalarP("select CustomGroup_Idn from CustomGroup where Name = ?", -1, new object[] { group });
                if (groupId < 0)
                    groupId = DBCache.db.ExecuteInsert("CustomGroup", new[] { "Name", "ConsoleUser_Idn", "Type" }, group, OwnerIDAsInt, (int)GroupMemberType.GroupMemberPackage);
                DBCache.db.ExecuteInsert("CustomGroupPackage", new[] { "CustomGroup_Idn", "Package_Idn" }, groupId, ID);
            }
        }

        /// <summary>
        /// The next save is another revision, which the other cores take up.
        /// </summary>
        public void IncrementRevisionAndAddCoreRequest()
        {
            SyncEnabled = SyncEnabled == SyncEnabledEnum.empty ? SyncEnabledEnum.NotControlled : SyncEnabled;
        }

        public void UpdateSyncEnabledSetting(bool enableAutoSync)
        {
            SyncEnabled = enableAutoSync ? SyncEnabledEnum.Enabled : SyncEnabledEnum.Disabled;
            if (ID > 0)
                DBCache.db.ExecuteNonQueryP("update PACKAGE set SyncEnabled = ? where PACKAGE_IDN = ?", (int)SyncEnabled, ID);
        }

        public void UpdateReturnCodeTemplateId(int templateId, int packageId)
        {
            ReturnCodeTemplate_Idn = templateId;
            DBCache.db.ExecuteNonQueryP("update PACKAGE set ReturnCodeTemplate_Idn = ? where PACKAGE_IDN = ?", templateId, packageId);
        }

        public bool IsUsedByTask(int packageId)
        {
            return new Package().IsUsedByTask(packageId);
        }

        /// <summary>
        /// Throws when the package may not be deleted: a task uses it, or another package depends on it.
        /// </summary>
        public void VerifyCanDelete(int packageId)
        {
            if (IsUsedByTask(packageId))
                throw new InvalidOperationException("The package " + packageId + " is used by a task.");
            if (Data.PackageDependencies.HasDependent(packageId))
                throw new InvalidOperationException("Another package depends on the package " + packageId + ".");
        }

        /// <summary>
        /// The user's package bundle root (a PACKAGE_BUNDLE package that is no other's child), made when first asked.
        /// </summary>
        public static int GetPackageBundleRootIdn(int userId)
        {
            int id = DBCache.db.ExecuteScalarP("select PACKAGE_IDN from PACKAGE where Type = ? and ConsoleUser_Idn = ? and IsContentPackage = 0 " +
                "and PACKAGE_IDN not in (select CHILD_PACKAGE_IDN from PACKAGE_DEPENDENCIES)", -1, new object[] { 3500, userId });
            return id > 0 ? id : CreateOneBundlePackage(userId, "Packages");
        }

        public static int CreateOneBundlePackage(int userId, string name)
        {
            EPackage bundle = new EPackage { Type = 3500, Name = name, OwnerID = userId };
            bundle.SaveToDB();
            return bundle.ID;
        }

        public static int CreateContentBundlePackage(int userId, string name)
        {
            EPackage bundle = new EPackage { Type = 3501, Name = name, OwnerID = userId, IsContentPackage = true };
            bundle.SaveToDB();
            return bundle.ID;
        }
    }
}
