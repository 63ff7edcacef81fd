// Stand-in for the patch business layer's endpoint security settings: the agent setting that ties the security
// components together (which device control, application control, firewall and privilege settings apply, the file
// lists, trusted and monitored folders, digital signers) and what the agent does on malware or ransomware.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// A folder whose programs hold rights of their own.
    /// </summary>
    public class TrustedFolder
    {
        public string Path = "";

        [XmlArrayItem("Right")]
        public List<string> Rights = new List<string>();
    }

    /// <summary>
    /// A folder the agent watches for file changes (ransomware detection).
    /// </summary>
    public class MonitoredFolder
    {
        public enum Activity
        {
            Add,
            Delete,
            Modify
        }

        public string Path = "";
        public bool IncludeSubFolders = true;
        public string[] FilePatterns = new string[0];
        public string[] Exclusions = new string[0];
        public Activity[] Activities = new Activity[0];

        public string GetActivityString()
        {
            return string.Join(", ", Array.ConvertAll(Activities, a => a.ToString()));
        }

        public string GetFilePatternString()
        {
            return string.Join(",", FilePatterns ?? new string[0]);
        }

        public string GetExclusionString()
        {
            return string.Join(",", Exclusions ?? new string[0]);
        }
    }

    /// <summary>
    /// A software vendor whose signed programs are trusted (TrustedInstaller: also to install software).
    /// </summary>
    public class TrustedVendor
    {
        public string Name = "";
        public bool TrustedInstaller;

        public TrustedVendor()
        {
        }

        public TrustedVendor(string name, bool trustedInstaller)
        {
            Name = name;
            TrustedInstaller = trustedInstaller;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A product whose updater the agent lets patch it in between (intermediate patching).
    /// </summary>
    public class MonitoredPatchProduct
    {
        public string identifier = "";
        public string Name = "";

        public MonitoredPatchProduct()
        {
        }

        public MonitoredPatchProduct(string identifier, string name)
        {
            this.identifier = identifier;
            Name = name;
        }

        /// <summary>
        /// The products the console offers (each product of the core database that definitions name).
        /// </summary>
        public static List<MonitoredPatchProduct> SupportedProducts
        {
            get
            {
                List<MonitoredPatchProduct> products = new List<MonitoredPatchProduct>();
                foreach (System.Data.DataRow row in Database.DBCache.db.ExecuteDataTable("select Prod_ID, Name from Product order by Name").Rows)
                    products.Add(new MonitoredPatchProduct(Convert.ToString(row[0]), Convert.ToString(row[1])));
                return products;
            }
        }

        public override bool Equals(object obj)
        {
            MonitoredPatchProduct other = obj as MonitoredPatchProduct;
            return other != null && string.Compare(other.identifier, identifier, true) == 0;
        }

        public override int GetHashCode()
        {
            return (identifier ?? "").ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The package an endpoint security setting deploys as its automated response.
    /// </summary>
    public class DeployPackageAction
    {
        public bool Enabled;
        public int PackageID;
        public string Core = "";
        public int ConsoleUserID;
    }

    /// <summary>
    /// Which component settings and file lists an endpoint security setting applies.
    /// </summary>
    public class SecurityPolicy
    {
        public bool UseDeviceControl;
        public bool UseHIPS;
        public bool UseCyviViaFirewall;
        public bool UseValroTro;
        public string DeviceControlGuid = "";
        public string HIPSGuid = "";
        public string CyviViaFirewallGuid = "";
        public string ValroTroGuid = "";
        public bool AddToTrustedFileList;
        public bool UseLocalPermissionList;
        public bool LearningMatchAnyList;
        public string LearningListGuid = "";

        [XmlArrayItem("Guid")]
        public List<string> TrustedFileListGuids = new List<string>();

        /// <summary>
        /// The file lists the Guids name, as stored (missing ones left out).
        /// </summary>
        [XmlIgnore]
        public List<TrustedFileList> TrustedFileLists
        {
            get
            {
                List<TrustedFileList> lists = new List<TrustedFileList>();
                foreach (string guid in TrustedFileListGuids)
                {
                    TrustedFileList list = AgentBehavior.FindWithGuid((int)BehaviorTypeEnum.TrustedFileList, guid) as TrustedFileList;
                    if (list != null)
                        lists.Add(list);
                }
                return lists;
            }
        }

        /// <summary>
        /// Moves the learning list's Guid to the end of TrustedFileListGuids, so other lists are matched first.
        /// </summary>
        public void SortLearningListGuidToLast()
        {
            int index = TrustedFileListGuids.FindIndex(g => string.Compare(g, LearningListGuid, true) == 0);
            if (index < 0)
                return;
            string learning = TrustedFileListGuids[index];
            TrustedFileListGuids.RemoveAt(index);
            TrustedFileListGuids.Add(learning);
        }
    }

    public class EndpointSecurity : SecurityConfiguration
    {
        public enum MalwareKeywordOptionType
        {
            AtLeastWhatKeywords,
            NoOneKeywords
        }

        public enum WinTrustEnum
        {
            DontCheckForSigned,
            AllowSigned,
            AllowSignedCodeFromVendors
        }

        const string PasswordHashName = "AdminPasswordHash";
        const string PasswordHashMethodName = "AdminPasswordHashMethod";

        SecurityPolicy _defaultPolicy;
        DeployPackageAction _deployPackage;
        List<TrustedFileList> _appFileLists;
        List<string> _appFileListGuids;
        List<TrustedFolder> _trustedFolders;
        List<MonitoredFolder> _monitoredFolders;
        List<TrustedVendor> _vendors;
        List<string> _signers;
        List<MonitoredPatchProduct> _monitoredProducts;
        List<LocationCondition> _trustedSites;
        List<string> _keywords;

        /// <summary>
        /// Set when the hash method changed, so the page asks for the password again.
        /// </summary>
        [XmlIgnore]
        public bool passwordHashMethodChanged;

        public EndpointSecurity()
        {
            BehaviorType = (int)BehaviorTypeEnum.EndpointSecurity;
        }

        public static EndpointSecurity GetNewBehavior()
        {
            EndpointSecurity behavior = new EndpointSecurity();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }

        /// <summary>
        /// The default endpoint security setting, or a new one with the defaults when none is stored.
        /// </summary>
        public static EndpointSecurity GetDefaultBehavior()
        {
            foreach (EndpointSecurity behavior in GetBehaviors())
                if (behavior.Default)
                    return behavior;
            return GetNewBehavior();
        }

        public static ArrayList GetBehaviors()
        {
            return GetBehaviors((int)BehaviorTypeEnum.EndpointSecurity);
        }

        public override void LoadBehaviorDefaults()
        {
            base.LoadBehaviorDefaults();
            ShowNotificationAreaIcon = true;
            ViolationPopups = true;
            ShowStartMenuShortcut = true;
            WinTrust = WinTrustEnum.DontCheckForSigned;
            KeywordOption = MalwareKeywordOptionType.AtLeastWhatKeywords;
            ShutdownDelayMinutes = 5;
            TrustedFoldersProtectPredefined = true;
            passwordHashMethod = "SHA256";
            ForgetLists();
        }

        void ForgetLists()
        {
            _defaultPolicy = null;
            _deployPackage = null;
            _appFileLists = null;
            _appFileListGuids = null;
            _trustedFolders = null;
            _monitoredFolders = null;
            _vendors = null;
            _signers = null;
            _monitoredProducts = null;
            _trustedSites = null;
            _keywords = null;
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            ForgetLists();
            ReadLists();
        }

        /// <summary>
        /// The lists are read from the pairs as the row loads: the pages' managers clear the pairs before they save,
        /// and the lists are written back from the objects.
        /// </summary>
        void ReadLists()
        {
            object o;
            o = DefaultPolicy; o = DeployPackage; o = TrustedFolders; o = MonitoredFolders; o = VendorList; o = DigitalSigners; o = IntermediatePatchingMonitoredProducts;
            o = IntermediatePatchingTrustedSites; o = MalwareKeywords;
            // the lists it uses are found when asked for, by the guids read now
            _appFileListGuids = BehaviorSettings.ReadList<string>(this, "AppFileLists");
        }

        /// <summary>
        /// An exported setting carries its lists in its pairs.
        /// </summary>
        public override void BeforeExport()
        {
            AddColumnValues(new Dictionary<string, object>());
            base.BeforeExport();
        }

        /// <summary>
        /// The lists and objects are written into the pairs before the row is saved.
        /// </summary>
        protected override void AddColumnValues(Dictionary<string, object> columns)
        {
            BehaviorSettings.Write(this, "DefaultPolicy", DefaultPolicy);
            BehaviorSettings.Write(this, "DeployPackage", DeployPackage);
            List<string> appFileListGuids = associatedAppFileLists.ConvertAll(list => list.Guid);
            BehaviorSettings.Write(this, "AppFileLists", appFileListGuids);
            BehaviorSettings.Write(this, "TrustedFolders", TrustedFolders);
            BehaviorSettings.Write(this, "MonitoredFolders", MonitoredFolders);
            BehaviorSettings.Write(this, "VendorList", VendorList);
            BehaviorSettings.Write(this, "DigitalSigners", DigitalSigners);
            BehaviorSettings.Write(this, "IntermediatePatchingMonitoredProducts", IntermediatePatchingMonitoredProducts);
            BehaviorSettings.Write(this, "IntermediatePatchingTrustedSites", IntermediatePatchingTrustedSites);
            BehaviorSettings.Write(this, "MalwareKeywords", MalwareKeywords);
            base.AddColumnValues(columns);
        }

        #region General

        [XmlIgnore]
        public bool CollectIPUrl
        {
            get { return GetBool("CollectIPUrl", false); }
            set { SetPair("CollectIPUrl", value); }
        }

        [XmlIgnore]
        public bool CollectCPUMemory
        {
            get { return GetBool("CollectCPUMemory", false); }
            set { SetPair("CollectCPUMemory", value); }
        }

        [XmlIgnore]
        public bool ShowNotificationAreaIcon
        {
            get { return GetBool("ShowNotificationAreaIcon", true); }
            set { SetPair("ShowNotificationAreaIcon", value); }
        }

        [XmlIgnore]
        public bool ViolationPopups
        {
            get { return GetBool("ViolationPopups", true); }
            set { SetPair("ViolationPopups", value); }
        }

        [XmlIgnore]
        public bool ShowStartMenuShortcut
        {
            get { return GetBool("ShowStartMenuShortcut", true); }
            set { SetPair("ShowStartMenuShortcut", value); }
        }

        [XmlIgnore]
        public bool useAdminPassword
        {
            get { return GetBool("useAdminPassword", false); }
            set { SetPair("useAdminPassword", value); }
        }

        /// <summary>
        /// How the administrator password is hashed for the agent (SHA256, or SHA1 for old agents).
        /// </summary>
        [XmlIgnore]
        public string passwordHashMethod
        {
            get { return BehaviorSettings.Text(this, PasswordHashMethodName, "SHA256"); }
            set
            {
                if (string.Compare(value, passwordHashMethod, true) != 0)
                    passwordHashMethodChanged = true;
                SetPair(PasswordHashMethodName, value);
            }
        }

        public bool IsPasswordEmtpy()
        {
            return string.IsNullOrEmpty(GetValue(PasswordHashName));
        }

        /// <summary>
        /// Keeps the password's hash (hex) made with the method, as the agent checks it.
        /// </summary>
        public void SetAdminPassword(string password, string hashMethod)
        {
            byte[] data = Encoding.UTF8.GetBytes(password ?? "");
            byte[] hash;
            using (HashAlgorithm algorithm = string.Compare(hashMethod, "SHA1", true) == 0 ? (HashAlgorithm)SHA1.Create() : SHA256.Create())
                hash = algorithm.ComputeHash(data);
            SetPair(PasswordHashName, BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant());
            SetPair(PasswordHashMethodName, hashMethod);
            useAdminPassword = true;
        }

        public void ClearAdminPassword()
        {
            SetPair(PasswordHashName, "");
            useAdminPassword = false;
        }

        #endregion

        #region Policy and lists

        [XmlIgnore]
        public SecurityPolicy DefaultPolicy
        {
            get { return _defaultPolicy ?? (_defaultPolicy = BehaviorSettings.Read<SecurityPolicy>(this, "DefaultPolicy") ?? new SecurityPolicy()); }
            set { _defaultPolicy = value; }
        }

        /// <summary>
        /// The application file lists (trusted file lists) the setting uses.
        /// </summary>
        [XmlIgnore]
        public List<TrustedFileList> associatedAppFileLists
        {
            get
            {
                if (_appFileLists == null)
                {
                    _appFileLists = new List<TrustedFileList>();
                    foreach (string guid in _appFileListGuids ?? BehaviorSettings.ReadList<string>(this, "AppFileLists"))
                    {
                        TrustedFileList list = FindWithGuid((int)BehaviorTypeEnum.TrustedFileList, guid) as TrustedFileList;
                        if (list != null)
                            _appFileLists.Add(list);
                    }
                }
                return _appFileLists;
            }
        }

        [XmlIgnore]
        public List<TrustedFolder> TrustedFolders
        {
            get { return _trustedFolders ?? (_trustedFolders = BehaviorSettings.ReadList<TrustedFolder>(this, "TrustedFolders")); }
            set { _trustedFolders = value; }
        }

        [XmlIgnore]
        public bool TrustedFoldersProtectPredefined
        {
            get { return GetBool("TrustedFoldersProtectPredefined", true); }
            set { SetPair("TrustedFoldersProtectPredefined", value); }
        }

        [XmlIgnore]
        public List<MonitoredFolder> MonitoredFolders
        {
            get { return _monitoredFolders ?? (_monitoredFolders = BehaviorSettings.ReadList<MonitoredFolder>(this, "MonitoredFolders")); }
            set { _monitoredFolders = value; }
        }

        [XmlIgnore]
        public WinTrustEnum WinTrust
        {
            get { return BehaviorSettings.Enum(this, "WinTrust", WinTrustEnum.DontCheckForSigned); }
            set { SetPair("WinTrust", value.ToString()); }
        }

        [XmlIgnore]
        public List<TrustedVendor> VendorList
        {
            get { return _vendors ?? (_vendors = BehaviorSettings.ReadList<TrustedVendor>(this, "VendorList")); }
            set { _vendors = value; }
        }

        /// <summary>
        /// The signers discovered on the devices.
        /// </summary>
        [XmlIgnore]
        public List<string> DigitalSigners
        {
            get { return _signers ?? (_signers = BehaviorSettings.ReadList<string>(this, "DigitalSigners")); }
            set { _signers = value; }
        }

        [XmlIgnore]
        public List<MonitoredPatchProduct> IntermediatePatchingMonitoredProducts
        {
            get { return _monitoredProducts ?? (_monitoredProducts = BehaviorSettings.ReadList<MonitoredPatchProduct>(this, "IntermediatePatchingMonitoredProducts")); }
            set { _monitoredProducts = value; }
        }

        [XmlIgnore]
        public List<LocationCondition> IntermediatePatchingTrustedSites
        {
            get { return _trustedSites ?? (_trustedSites = BehaviorSettings.ReadList<LocationCondition>(this, "IntermediatePatchingTrustedSites")); }
            set { _trustedSites = value; }
        }

        #endregion

        #region Triggers and actions

        [XmlIgnore]
        public bool TriggerByMalware
        {
            get { return GetBool("TriggerByMalware", false); }
            set { SetPair("TriggerByMalware", value); }
        }

        [XmlIgnore]
        public bool TriggerByRansomware
        {
            get { return GetBool("TriggerByRansomware", false); }
            set { SetPair("TriggerByRansomware", value); }
        }

        [XmlIgnore]
        public bool TriggerByApi
        {
            get { return GetBool("TriggerByApi", false); }
            set { SetPair("TriggerByApi", value); }
        }

        [XmlIgnore]
        public List<string> MalwareKeywords
        {
            get { return _keywords ?? (_keywords = BehaviorSettings.ReadList<string>(this, "MalwareKeywords")); }
            set { _keywords = value; }
        }

        [XmlIgnore]
        public MalwareKeywordOptionType KeywordOption
        {
            get { return BehaviorSettings.Enum(this, "KeywordOption", MalwareKeywordOptionType.AtLeastWhatKeywords); }
            set { SetPair("KeywordOption", value.ToString()); }
        }

        [XmlIgnore]
        public bool AutoRemediation
        {
            get { return GetBool("AutoRemediation", false); }
            set { SetPair("AutoRemediation", value); }
        }

        [XmlIgnore]
        public bool IsolateFromNetwork
        {
            get { return GetBool("IsolateFromNetwork", false); }
            set { SetPair("IsolateFromNetwork", value); }
        }

        [XmlIgnore]
        public bool ShutdownOrRestart
        {
            get { return GetBool("ShutdownOrRestart", false); }
            set { SetPair("ShutdownOrRestart", value); }
        }

        [XmlIgnore]
        public bool RestartDeivice
        {
            get { return GetBool("RestartDeivice", false); }
            set { SetPair("RestartDeivice", value); }
        }

        [XmlIgnore]
        public uint ShutdownDelayMinutes
        {
            get { return (uint)Math.Max(0, GetIntValue("ShutdownDelayMinutes", 5)); }
            set { SetPair("ShutdownDelayMinutes", value); }
        }

        [XmlIgnore]
        public string ShutdwonMessage
        {
            get { return BehaviorSettings.Text(this, "ShutdwonMessage"); }
            set { SetPair("ShutdwonMessage", value); }
        }

        [XmlIgnore]
        public bool RunVulscan
        {
            get { return GetBool("RunVulscan", false); }
            set { SetPair("RunVulscan", value); }
        }

        /// <summary>
        /// The scan setting (agent behaviour Guid) the triggered security scan runs with.
        /// </summary>
        [XmlIgnore]
        public string BehaviorGuidForVulscan
        {
            get { return BehaviorSettings.Text(this, "BehaviorGuidForVulscan"); }
            set { SetPair("BehaviorGuidForVulscan", value); }
        }

        [XmlIgnore]
        public DeployPackageAction DeployPackage
        {
            get { return _deployPackage ?? (_deployPackage = BehaviorSettings.Read<DeployPackageAction>(this, "DeployPackage") ?? new DeployPackageAction()); }
            set { _deployPackage = value; }
        }

        #endregion
    }
}
