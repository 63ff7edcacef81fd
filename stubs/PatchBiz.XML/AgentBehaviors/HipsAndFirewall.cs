// Stand-in for the patch business layer's application control (HIPS) and firewall settings: protection and
// whitelisting modes, the file protection rules, and the firewall's mode, trusted scope and rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// A rule of the product firewall.
    /// </summary>
    public class FirewallRule
    {
        public string Name = "";
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// A file protection rule: which programs (ProcessName, ';'-separated) may or may not do what (ProtectionType)
    /// to which files (TargetName, ';'-separated).
    /// </summary>
    public class FileWallRule
    {
        [Flags]
        public enum ProtectionTypeFlags
        {
            None = 0,
            Reading = 1,
            Writing = 2,
            Creation = 4,
            Execution = 8
        }

        [Flags]
        public enum SourceProcessFlagsFlags
        {
            None = 0,
            Activated = 1,
            IsExceptionTo = 2
        }

        public string Description = "";
        public bool Enabled = true;
        public string ProcessName = "";
        public SourceProcessFlagsFlags SourceProcessFlags = SourceProcessFlagsFlags.Activated;
        public ProtectionTypeFlags ProtectionType;
        public string TargetName = "";
        public int TargetFlags;
        public int RulesFlags;
    }

    /// <summary>
    /// The file protection rules of an application control setting.
    /// </summary>
    public class FileWall
    {
        [XmlArray("Rules"), XmlArrayItem("Rule", typeof(FileWallRule))]
        public ArrayList Rules = new ArrayList();
    }

    /// <summary>
    /// A script interpreter whitelisting treats as running programs.
    /// </summary>
    public class FileFilter
    {
        public string Interpreter = "";
        public bool Enabled;
    }

    /// <summary>
    /// Application control (HIPS) settings.
    /// </summary>
    public class HipsState : SecurityConfiguration
    {
        /// <summary>
        /// What happens to a startup item application control stops: nothing (observe), cleaned, quarantined.
        /// </summary>
        public enum ActionToTakeEnum
        {
            None,
            Clean,
            Quarantine
        }

        FileWall _filewall;
        List<string> _interpreters;

        public HipsState()
        {
            BehaviorType = (int)BehaviorTypeEnum.Hips;
        }

        public static HipsState GetNewBehavior()
        {
            HipsState behavior = new HipsState();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }

        /// <summary>
        /// The file protection rules a new setting starts with: none.
        /// </summary>
        public static FileWall GetDefaultFileWallRules()
        {
            return new FileWall();
        }

        public override void LoadBehaviorDefaults()
        {
            base.LoadBehaviorDefaults();
            HipsMode = SecurityConfiguration.ProtectionMode.Learn;
            WhiteListMode = SecurityConfiguration.ProtectionMode.Off;
            AutoLearnDays = 3;
            AutoLogDays = 3;
            WhitelistAutoLearnDays = 3;
            WhitelistAutoLogDays = 3;
            ActionToTake = ActionToTakeEnum.None;
            _filewall = GetDefaultFileWallRules();
            _interpreters = null;
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            _filewall = null;
            _interpreters = null;
            // read as the row loads: the page's manager clears the pairs before it saves
            object o = Filewall;
            o = ScriptInterpreters;
        }

        /// <summary>
        /// An exported setting carries its lists in its pairs.
        /// </summary>
        public override void BeforeExport()
        {
            AddColumnValues(new Dictionary<string, object>());
            base.BeforeExport();
        }

        protected override void AddColumnValues(Dictionary<string, object> columns)
        {
            BehaviorSettings.Write(this, "Filewall", Filewall);
            BehaviorSettings.Write(this, "ScriptInterpreters", ScriptInterpreters);
            base.AddColumnValues(columns);
        }

        [XmlIgnore]
        public SecurityConfiguration.ProtectionMode HipsMode
        {
            get { return BehaviorSettings.Enum(this, "HipsMode", SecurityConfiguration.ProtectionMode.Off); }
            set { SetPair("HipsMode", value.ToString()); }
        }

        [XmlIgnore]
        public SecurityConfiguration.ProtectionMode WhiteListMode
        {
            get { return BehaviorSettings.Enum(this, "WhiteListMode", SecurityConfiguration.ProtectionMode.Off); }
            set { SetPair("WhiteListMode", value.ToString()); }
        }

        [XmlIgnore]
        public ActionToTakeEnum ActionToTake
        {
            get { return BehaviorSettings.Enum(this, "ActionToTake", ActionToTakeEnum.None); }
            set { SetPair("ActionToTake", value.ToString()); }
        }

        [XmlIgnore]
        public bool UseAutoLearnDays
        {
            get { return GetBool("UseAutoLearnDays", false); }
            set { SetPair("UseAutoLearnDays", value); }
        }

        [XmlIgnore]
        public int AutoLearnDays
        {
            get { return GetIntValue("AutoLearnDays", 3); }
            set { SetPair("AutoLearnDays", value); }
        }

        [XmlIgnore]
        public bool UseAutoLogDays
        {
            get { return GetBool("UseAutoLogDays", false); }
            set { SetPair("UseAutoLogDays", value); }
        }

        [XmlIgnore]
        public int AutoLogDays
        {
            get { return GetIntValue("AutoLogDays", 3); }
            set { SetPair("AutoLogDays", value); }
        }

        [XmlIgnore]
        public bool UseWhitelistAutoLearnDays
        {
            get { return GetBool("UseWhitelistAutoLearnDays", false); }
            set { SetPair("UseWhitelistAutoLearnDays", value); }
        }

        [XmlIgnore]
        public int WhitelistAutoLearnDays
        {
            get { return GetIntValue("WhitelistAutoLearnDays", 3); }
            set { SetPair("WhitelistAutoLearnDays", value); }
        }

        [XmlIgnore]
        public bool UseWhitelistAutoLogDays
        {
            get { return GetBool("UseWhitelistAutoLogDays", false); }
            set { SetPair("UseWhitelistAutoLogDays", value); }
        }

        [XmlIgnore]
        public int WhitelistAutoLogDays
        {
            get { return GetIntValue("WhitelistAutoLogDays", 3); }
            set { SetPair("WhitelistAutoLogDays", value); }
        }

        [XmlIgnore]
        public bool RequestReputationInfo
        {
            get { return GetBool("RequestReputationInfo", false); }
            set { SetPair("RequestReputationInfo", value); }
        }

        [XmlIgnore]
        public bool BadReputationFileAsInTFL
        {
            get { return GetBool("BadReputationFileAsInTFL", false); }
            set { SetPair("BadReputationFileAsInTFL", value); }
        }

        [XmlIgnore]
        public bool RestrictPhysicalAccess
        {
            get { return GetBool("RestrictPhysicalAccess", false); }
            set { SetPair("RestrictPhysicalAccess", value); }
        }

        [XmlIgnore]
        public bool RansomwareProtection
        {
            get { return GetBool("RansomwareProtection", false); }
            set { SetPair("RansomwareProtection", value); }
        }

        [XmlIgnore]
        public bool WhiteListExeLock
        {
            get { return GetBool("WhiteListExeLock", false); }
            set { SetPair("WhiteListExeLock", value); }
        }

        [XmlIgnore]
        public bool TreatScriptsAsExecutable
        {
            get { return GetBool("TreatScriptsAsExecutable", false); }
            set { SetPair("TreatScriptsAsExecutable", value); }
        }

        /// <summary>
        /// The rights (FileRights) files of good reputation get.
        /// </summary>
        [XmlIgnore]
        public ulong defaultRightsForGoodReputationFiles
        {
            get
            {
                ulong rights;
                return ulong.TryParse(GetValue("defaultRightsForGoodReputationFiles"), out rights) ? rights : 0;
            }
            set { SetPair("defaultRightsForGoodReputationFiles", value); }
        }

        [XmlIgnore]
        public List<string> ScriptInterpreters
        {
            get { return _interpreters ?? (_interpreters = BehaviorSettings.ReadList<string>(this, "ScriptInterpreters")); }
            set { _interpreters = value; }
        }

        [XmlIgnore]
        public FileWall Filewall
        {
            get { return _filewall ?? (_filewall = BehaviorSettings.Read<FileWall>(this, "Filewall") ?? GetDefaultFileWallRules()); }
            set { _filewall = value; }
        }
    }

    /// <summary>
    /// The product firewall's settings.
    /// </summary>
    public class CyviViaFirewall : SecurityConfiguration
    {
        ArrayList _rules;
        List<LocationCondition> _trustedScope;

        public CyviViaFirewall()
        {
            BehaviorType = (int)BehaviorTypeEnum.CyviViaFirewall;
        }

        public static CyviViaFirewall GetNewBehavior()
        {
            CyviViaFirewall behavior = new CyviViaFirewall();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }

        public override void LoadBehaviorDefaults()
        {
            base.LoadBehaviorDefaults();
            EnableCyviViaFirewall = true;
            FirewallMode = SecurityConfiguration.ProtectionMode.Learn;
            AutoLearnDays = 3;
            AutoLogDays = 3;
            TrustClientSubnet = true;
            _rules = null;
            _trustedScope = null;
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            _rules = null;
            _trustedScope = null;
            // read as the row loads: the page's manager clears the pairs before it saves
            object o = Rules;
            o = TrustedScopeConditions;
        }

        /// <summary>
        /// An exported setting carries its lists in its pairs.
        /// </summary>
        public override void BeforeExport()
        {
            AddColumnValues(new Dictionary<string, object>());
            base.BeforeExport();
        }

        protected override void AddColumnValues(Dictionary<string, object> columns)
        {
            List<FirewallRule> rules = new List<FirewallRule>();
            foreach (FirewallRule rule in Rules)
                if (rule != null)
                    rules.Add(rule);
            BehaviorSettings.Write(this, "Rules", rules);
            BehaviorSettings.Write(this, "TrustedScopeConditions", TrustedScopeConditions);
            base.AddColumnValues(columns);
        }

        [XmlIgnore]
        public bool EnableCyviViaFirewall
        {
            get { return GetBool("EnableCyviViaFirewall", true); }
            set { SetPair("EnableCyviViaFirewall", value); }
        }

        [XmlIgnore]
        public SecurityConfiguration.ProtectionMode FirewallMode
        {
            get { return BehaviorSettings.Enum(this, "FirewallMode", SecurityConfiguration.ProtectionMode.Off); }
            set { SetPair("FirewallMode", value.ToString()); }
        }

        [XmlIgnore]
        public bool UseAutoLearnDays
        {
            get { return GetBool("UseAutoLearnDays", false); }
            set { SetPair("UseAutoLearnDays", value); }
        }

        [XmlIgnore]
        public int AutoLearnDays
        {
            get { return GetIntValue("AutoLearnDays", 3); }
            set { SetPair("AutoLearnDays", value); }
        }

        [XmlIgnore]
        public bool UseAutoLogDays
        {
            get { return GetBool("UseAutoLogDays", false); }
            set { SetPair("UseAutoLogDays", value); }
        }

        [XmlIgnore]
        public int AutoLogDays
        {
            get { return GetIntValue("AutoLogDays", 3); }
            set { SetPair("AutoLogDays", value); }
        }

        [XmlIgnore]
        public bool AllowFileSharingTrusted
        {
            get { return GetBool("AllowFileSharingTrusted", false); }
            set { SetPair("AllowFileSharingTrusted", value); }
        }

        [XmlIgnore]
        public bool AllowFileSharingUntrusted
        {
            get { return GetBool("AllowFileSharingUntrusted", false); }
            set { SetPair("AllowFileSharingUntrusted", value); }
        }

        [XmlIgnore]
        public bool TrustClientSubnet
        {
            get { return GetBool("TrustClientSubnet", true); }
            set { SetPair("TrustClientSubnet", value); }
        }

        [XmlIgnore]
        public List<LocationCondition> TrustedScopeConditions
        {
            get { return _trustedScope ?? (_trustedScope = BehaviorSettings.ReadList<LocationCondition>(this, "TrustedScopeConditions")); }
            set { _trustedScope = value; }
        }

        /// <summary>
        /// The firewall rules (FirewallRule), in order.
        /// </summary>
        [XmlIgnore]
        public ArrayList Rules
        {
            get { return _rules ?? (_rules = new ArrayList(BehaviorSettings.ReadList<FirewallRule>(this, "Rules"))); }
            set { _rules = value; }
        }
    }
}
