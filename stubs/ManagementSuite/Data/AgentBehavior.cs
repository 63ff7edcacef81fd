// Stand-in for the data layer's agent settings objects ("behaviors") as the consoles edit them: the settings of one
// kind (BehaviorType) kept as AgentBehavior rows, made as the class the kind's BehaviorType row names, and the kinds
// themselves with the console providers that edit them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// A settings object of some kind as the console lists it: its UniqueID (the Guid), and how an agent's command line
    /// names it.
    /// </summary>
    public class BehaviorType : EAgentBehavior
    {
        public const int Compliance = (int)BehaviorTypeEnum.Compliance;
        public const int SecuredEndpoint = (int)BehaviorTypeEnum.EndpointSecurity;

        [XmlIgnore]
        public string UniqueID
        {
            get { return Guid; }
            set { Guid = value; }
        }

        /// <summary>
        /// "/Prefix=Guid", the switch that hands these settings to an agent (the prefix is the kind's).
        /// </summary>
        public string FormatAgentBehaviorForCommandline()
        {
            return "/" + DBBehaviorType.PrefixOf(BehaviorType) + "=" + Guid;
        }
    }

    /// <summary>
    /// The settings of one kind that the console edits and hands to agents.
    /// </summary>
    public class AgentBehavior : BehaviorType
    {
        /// <summary>
        /// What a settings list in a task window is loaded for.
        /// </summary>
        public enum TaskSettingsTypeEnum
        {
            Simple = 0, ManageBehaviors = 1, SelectItem = 2, Add_Remove_Feature = 3, SAMS_SECURITY_TASK = 4,
            ASBehavior = 5, Adaptive_Settings = 6,
        }

        public enum FirewallType
        {
            Windows = 0, Windows6 = 1, WindowsFirewall = 2, WindowsFirewallConfigurationProvider = 3,
        }

        public enum AntivirusSettingsOSType
        {
            Windows = 0, Mac = 1,
        }

        public static class TypeEnum
        {
            public const int ScanningSettings = (int)BehaviorTypeEnum.PatchScanAndRepair;
        }

        public static class DefaultType
        {
            public const int FIREWALL = (int)BehaviorTypeEnum.Firewall;
        }

        /// <summary>
        /// Why the last Save failed.
        /// </summary>
        [XmlIgnore]
        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
            set { _lastErrorMessage = value; }
        }

        /// <summary>
        /// The platform the settings are for (a FirewallType or AntivirusSettingsOSType name), kept as the pair OSType.
        /// </summary>
        [XmlIgnore]
        public string OSType
        {
            get { return GetValue("OSType"); }
            set { SetPair("OSType", value); }
        }

        #region Finding

        /// <summary>
        /// The behaviors the rows give, each made as its kind's class.
        /// </summary>
        static List<AgentBehavior> Load(string where, params object[] args)
        {
            List<AgentBehavior> list = new List<AgentBehavior>();
            foreach (DataRow row in DBCache.db.ExecuteDataTableP("SELECT e.* FROM AgentBehavior e WHERE " + where + " ORDER BY e.Name", args).Rows)
            {
                AgentBehavior behavior = New(RowHelper.GetInt(row, "BehaviorType")) as AgentBehavior ?? new AgentBehavior();
                behavior.OnLoadFromDB(new RowHelper(row), DBLoadSaveLevel.Full);
                behavior._previousExportable = (Exportable)behavior.MemberwiseClone();
                list.Add(behavior);
            }
            return list;
        }

        internal static List<AgentBehavior> GetOwnedBy(int ownerId)
        {
            return Load("e.ConsoleUser_Idn = ?", ownerId);
        }

        public static AgentBehavior Find(int id)
        {
            return Load("e.AgentBehavior_Idn = ?", id).FirstOrDefault();
        }

        /// <summary>
        /// The behavior of the kind with the name, or null.
        /// </summary>
        public static AgentBehavior Find(string name, int behaviorType)
        {
            return Load("e.Name = ? AND e.BehaviorType = ?", name, behaviorType).FirstOrDefault();
        }

        /// <summary>
        /// The behavior with the Guid, of the kind (any kind for -1), or null.
        /// </summary>
        public static AgentBehavior FindWithGuid(int behaviorType, string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;
            if (behaviorType == -1)
                return Load("e.Guid = ?", guid).FirstOrDefault();
            return Load("e.Guid = ? AND e.BehaviorType = ?", guid, behaviorType).FirstOrDefault();
        }

        /// <summary>
        /// Every behavior of the kind, by name.
        /// </summary>
        public static ArrayList GetBehaviors(int behaviorType)
        {
            return new ArrayList(Load("e.BehaviorType = ?", behaviorType));
        }

        /// <summary>
        /// The behaviors of the kind as Guid → name.
        /// </summary>
        public static ListDictionary GetBehaviorsDictionary(int behaviorType)
        {
            return AgentBehaviorArrayListToListDictionary(GetBehaviors(behaviorType), false);
        }

        public static ListDictionary GetCVBehaviors()
        {
            return GetBehaviorsDictionary((int)BehaviorTypeEnum.CustomVariablesOverride);
        }

        /// <summary>
        /// Guid → name of the behaviors; with scanGroupOnly, only those that scan a group of devices.
        /// </summary>
        public static ListDictionary AgentBehaviorArrayListToListDictionary(ArrayList behaviors, bool scanGroupOnly)
        {
            ListDictionary dictionary = new ListDictionary();
            foreach (AgentBehavior behavior in behaviors)
                if (!scanGroupOnly || !string.IsNullOrEmpty(behavior.GetValue("group")))
                    dictionary[behavior.Guid] = behavior.Name;
            return dictionary;
        }

        /// <summary>
        /// A new behavior of the kind with its defaults, owned by the console user. A scan-and-repair or compliance
        /// behavior starts with an empty repair prompt (RepairPrompt), which its message and prompt pages read.
        /// </summary>
        public static AgentBehavior GetNewBehavior(int behaviorType)
        {
            AgentBehavior behavior = New(behaviorType) as AgentBehavior ?? new AgentBehavior { BehaviorType = behaviorType };
            behavior.LoadBehaviorDefaults();
            if (behaviorType == (int)BehaviorTypeEnum.PatchScanAndRepair || behaviorType == (int)BehaviorTypeEnum.Compliance)
                behavior.AddPair("RepairPrompt", "");
            behavior.OwnerID = DBConsoleUser.CurrentUser.ID;
            return behavior;
        }

        /// <summary>
        /// The path of the custom group a behavior names (by idn or Guid), its parents first; "" when there is none.
        /// </summary>
        public static string GetDistinguishedGroupName(string group)
        {
            int id;
            ECustomGroup found = int.TryParse(group, NumberStyles.Integer, CultureInfo.InvariantCulture, out id)
                ? ECustomGroup.Find(id)
                : Exportable.LoadFromDB(typeof(ECustomGroup), group ?? "") as ECustomGroup;
            List<string> names = new List<string>();
            for (int depth = 0; found != null && depth < 64; depth++)
            {
                names.Insert(0, found.Name);
                found = found.parentID > 0 ? ECustomGroup.Find(found.parentID) : null;
            }
            return string.Join("\\", names);
        }

        /// <summary>
        /// The switch naming the behavior with the Guid for an agent; with leaveOffAgentBehavior, the Guid alone.
        /// </summary>
        public static string FormatAgentBehaviorForCommandline(string guid, bool leaveOffAgentBehavior)
        {
            if (leaveOffAgentBehavior)
                return guid;
            AgentBehavior behavior = FindWithGuid(-1, guid);
            return behavior != null ? behavior.FormatAgentBehaviorForCommandline() : "/" + DBBehaviorType.PrefixOf(0) + "=" + guid;
        }

        #endregion

        #region Editing

        /// <summary>
        /// Sets the value as text, encrypted with the core's key.
        /// </summary>
        public void AddPairEncrypted(string name, string value)
        {
            AddPair(name, CryptoHelper.EncryptWithCore(value ?? "", CryptoHelper.Strength.AES256));
        }

        public string GetUnEncryptedValue(string name)
        {
            string value = GetValue(name);
            return string.IsNullOrEmpty(value) ? value : CryptoHelper.Decrypt(value, CryptoHelper.Strength.AES256);
        }

        public void RemovePair(string name)
        {
            values.RemoveSetting(name);
        }

        /// <summary>
        /// Keeps the last of settings that stand more than once.
        /// </summary>
        public void RemoveRepeatValues()
        {
            for (int i = values.Count - 1; i >= 0; i--)
                if (values.FindLastIndex(p => string.Equals(p.Name, values[i].Name, StringComparison.OrdinalIgnoreCase)) != i)
                    values.RemoveAt(i);
        }

        /// <summary>
        /// A new behavior (not saved) of the same class with the same settings.
        /// </summary>
        public AgentBehavior MakeCopy()
        {
            AgentBehavior copy = (AgentBehavior)MemberwiseClone();
            copy.values = new NameValueList();
            copy.values.AddRange(values.Select(p => new NameValuePair(p.Name, p.Val)));
            copy.ID = -1;
            copy.Guid = null;
            copy.Default = false;
            copy.Revision = 0;
            copy.SourceCore = null;
            copy._previousExportable = null;
            return copy;
        }

        /// <summary>
        /// Whether no other behavior of the kind has this name.
        /// </summary>
        public bool IsTitleUnique()
        {
            return Convert.ToInt32(DBCache.db.ExecuteScalarP("SELECT count(*) FROM AgentBehavior WHERE Name = ? AND BehaviorType = ? AND AgentBehavior_Idn <> ?",
                Name ?? "", BehaviorType, ID)) == 0;
        }

        /// <summary>
        /// Whether the console user may change it: the right to edit behaviors, and (unless ignoreOwner) it is the
        /// user's, public, or the user administers the console.
        /// </summary>
        public bool UserHasEditRight(bool ignoreOwner = false)
        {
            if (!ResolutionFactory.CheckRights(DALSALORRights.Behavior_AddEdit))
                return false;
            return ignoreOwner || !OwnerID.HasValue || OwnerID.Value == (int)UserTypeId.PUBLIC || DBConsoleUser.IsMine(OwnerID)
                || DBConsoleUser.CurrentUser.Rights == -1;
        }

        /// <summary>
        /// Whether a device with a Mac agent older than 9.6 is known (the older repair options are offered for it).
        /// </summary>
        public bool IsMacClientOlderThan96Installed()
        {
            foreach (DataRow row in DBCache.db.ExecuteDataTable("SELECT s.Version FROM Scanner s, Computer m WHERE s.Computer_Idn = m.Computer_Idn AND m.Type LIKE '%Mac%'").Rows)
            {
                Version version;
                if (Version.TryParse(Convert.ToString(row[0], CultureInfo.InvariantCulture), out version) && version < new Version(9, 6))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the behavior; a default one becomes the only default of its kind. False (with LastErrorMessage) when it
        /// cannot be saved.
        /// </summary>
        public bool Save()
        {
            try
            {
                if (OwnerID == null)
                    OwnerID = DBConsoleUser.CurrentUser.ID;
                SaveToDB();
                if (Default)
                    SetDefaultBehaviorID(BehaviorType, Guid);
                return true;
            }
            catch (Exception e)
            {
                LastErrorMessage = e.Message;
                RollingLog.Log("Saving agent behavior {0} failed: {1}", Name, e.Message);
                return false;
            }
        }

        public bool Save(bool makeDefault)
        {
            Default = makeDefault;
            return Save();
        }

        public void Delete()
        {
            DeleteFromDB();
        }

        #endregion

        /// <summary>
        /// Its name, as the settings lists and combos show it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The console's kinds of agent settings by number (the values of BehaviorTypeEnum).
    /// </summary>
    public static class AgentBehaviorType
    {
        public const int AGENT = (int)BehaviorTypeEnum.PatchScanAndRepair;
        public const int Hips = (int)BehaviorTypeEnum.PatchHips;
        public const int Compliance = (int)BehaviorTypeEnum.Compliance;
        public const int TrustedFileList = (int)BehaviorTypeEnum.TrustedFileList;
        public const int Firewall = (int)BehaviorTypeEnum.Firewall;
        public const int EndpointSecurity = (int)BehaviorTypeEnum.EndpointSecurity;
        public const int DeviceControl = (int)BehaviorTypeEnum.DeviceControl;
        public const int SECURITY = (int)BehaviorTypeEnum.CustomVariablesOverride;
        public const int ANTI_VIRUS = (int)BehaviorTypeEnum.AntiVirusDefNew;
        public const int ANTI_MAC_VIRUS = (int)BehaviorTypeEnum.AntiVirusRemovalNew;
    }

    /// <summary>
    /// Kinds of agent settings the security tools provide.
    /// </summary>
    public enum CyviViaBehaviorType
    {
        Reboot = BehaviorTypeEnum.AgentRebootBehavior, OtherSecurity = BehaviorTypeEnum.OtherSecurity,
    }

    public static class EBehaviorType
    {
        public const int Security = (int)BehaviorTypeEnum.PatchScanAndRepair;
    }

    /// <summary>
    /// A kind of agent settings (a row of BehaviorType): its name, the switch prefix agents know it by, the class its
    /// settings are made as, and the console provider that edits them.
    /// </summary>
    public class DBBehaviorType
    {
        const string CacheKey = "DBBehaviorTypes";

        public int BehaviorType { get; set; }

        public string Name { get; set; }

        public string Prefix { get; set; }

        /// <summary>
        /// The assembly-qualified name of the class its settings are made as; empty for AgentBehavior.
        /// </summary>
        public string BehaviorClass { get; set; }

        public int? ParentBehaviorType { get; set; }

        public string ProviderAssembly { get; set; }

        public string ProviderClass { get; set; }

        /// <summary>Whether adaptive-settings rules may switch agents to settings of this kind.</summary>
        public bool CanBeAdaptive { get; set; }

        /// <summary>
        /// The kinds by number, read once per database.
        /// </summary>
        public static Dictionary<int, DBBehaviorType> BehaviorTypes
        {
            get
            {
                return DBCache.GetCoreDataItem(CacheKey + DBCache.db.ConnectionString, () =>
                    DBCache.db.ExecuteDataTable("SELECT * FROM BehaviorType ORDER BY BehaviorType").Rows.Cast<DataRow>().Select(row => new DBBehaviorType
                    {
                        BehaviorType = RowHelper.GetInt(row, "BehaviorType"),
                        Name = RowHelper.GetString(row, "Name"),
                        Prefix = RowHelper.GetString(row, "Prefix"),
                        BehaviorClass = RowHelper.GetString(row, "BehaviorClass"),
                        ParentBehaviorType = row["ParentBehaviorType"] is DBNull ? (int?)null : Convert.ToInt32(row["ParentBehaviorType"]),
                        ProviderAssembly = RowHelper.GetString(row, "ProviderAssembly"),
                        ProviderClass = RowHelper.GetString(row, "ProviderClass"),
                        CanBeAdaptive = RowHelper.GetInt(row, "CanBeAdaptive") != 0,
                    }).ToDictionary(t => t.BehaviorType), 3600);
            }
        }

        public static DBBehaviorType Get(int behaviorType)
        {
            DBBehaviorType type;
            return BehaviorTypes.TryGetValue(behaviorType, out type) ? type : null;
        }

        internal static string PrefixOf(int behaviorType)
        {
            DBBehaviorType type = Get(behaviorType);
            return type == null || string.IsNullOrEmpty(type.Prefix) ? "AgentBehavior" : type.Prefix;
        }
    }

    /// <summary>
    /// What the console asks of the provider that edits one kind of agent settings.
    /// </summary>
    public interface IAgentSettingsProvider
    {
        int BehaviorType { get; }

        Bitmap Image { get; }

        Bitmap ImageDefault { get; }

        bool HasViewRights { get; }

        bool HasEditRights { get; }

        bool HasDeployRights { get; }

        bool AllowsRemoveSettings { get; }

        AgentBehavior GetNewBehavior();

        bool EditBehavior(AgentBehavior behavior);

        string GetManageBehaviorsTitle();

        void ShowManageBehaviorsHelp();

        void OnInitializeAgentSettingsForm();
    }

    public static class AssemblyHelper
    {
        /// <summary>
        /// An instance of the class from the assembly (by name, from the program's folder), or null when there is none.
        /// </summary>
        public static ObjectHandle CreateInstance(string assemblyName, string className)
        {
            return Activator.CreateInstance(assemblyName, className);
        }
    }
}
