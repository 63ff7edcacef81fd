// Stand-in for the patch business layer's adaptive settings: triggers (an address range a device finds itself in)
// and the rules that, when their trigger fires, switch the device to other agent settings, lock it, scan it, or run
// a script. Kept in the core database's AdaptiveSettingsTrigger and AdaptiveSettingsRule tables (a rule's options as
// its XML in RuleXML).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// A page that edits a trigger's details.
    /// </summary>
    public interface ITriggerDetails
    {
        void OnLoad();
        bool IsValid(out System.Windows.Forms.Control errorControl, out string errorMessage);
        void OnOK();
    }

    /// <summary>
    /// An address range (StartIP to EndIP); with VerifyCore, the trigger holds only when the core can be reached too.
    /// </summary>
    public class AdaptiveSettingsTrigger
    {
        public int ID = -1;
        public string DisplayName = "";
        public string StartIP = "";
        public string EndIP = "";
        public bool VerifyCore;

        public override string ToString()
        {
            return DisplayName;
        }

        public static List<AdaptiveSettingsTrigger> GetALL()
        {
            return DBCache.db.ExecuteDataTable("select * from AdaptiveSettingsTrigger order by DisplayName").Rows.Cast<DataRow>()
                .Select(row => new AdaptiveSettingsTrigger
                {
                    ID = Convert.ToInt32(row["AdaptiveSettingsTrigger_Idn"]),
                    DisplayName = Convert.ToString(row["DisplayName"]),
                    StartIP = Convert.ToString(row["StartIP"]),
                    EndIP = Convert.ToString(row["EndIP"]),
                    VerifyCore = Convert.ToInt32(row["VerifyCore"]) != 0
                }).ToList();
        }

        public bool SaveToDB()
        {
            string[] columns = { "DisplayName", "StartIP", "EndIP", "VerifyCore" };
            object[] values = { DisplayName, StartIP, EndIP, VerifyCore ? 1 : 0 };
            if (ID > 0)
                DBCache.db.ExecuteUpdate("AdaptiveSettingsTrigger", columns, values, ID, "AdaptiveSettingsTrigger_Idn");
            else
                ID = DBCache.db.ExecuteInsert("AdaptiveSettingsTrigger", columns, values);
            return true;
        }

        /// <summary>
        /// Deletes the trigger unless rules use it; then inUseBy lists them and nothing is deleted.
        /// </summary>
        public static bool Delete(AdaptiveSettingsTrigger trigger, out List<AdaptiveSettingsRule> inUseBy)
        {
            inUseBy = AdaptiveSettingsRule.GetALL().Where(r => r.SelectedTrigger != null && r.SelectedTrigger.ID == trigger.ID).ToList();
            if (inUseBy.Count > 0)
                return false;
            DBCache.db.ExecuteNonQueryP("delete from AdaptiveSettingsTrigger where AdaptiveSettingsTrigger_Idn = ?", trigger.ID);
            return true;
        }
    }

    /// <summary>
    /// One kind of agent setting a rule switches to: its behaviour type, Guid, id and file prefix.
    /// </summary>
    public class ASRuleSettings
    {
        public int BehaviorType;
        public string BehaviorUID = "";
        public int BehaviorID;
        public string Prefix = "";

        public ASRuleSettings()
        {
        }

        public ASRuleSettings(int behaviorType, string behaviorUID, int behaviorID, string prefix)
        {
            BehaviorType = behaviorType;
            BehaviorUID = behaviorUID;
            BehaviorID = behaviorID;
            Prefix = prefix;
        }
    }

    public enum ScriptTypeEnum
    {
        Batch,
        Powershell
    }

    /// <summary>
    /// A file a rule's script needs, copied from SourcePath to DestPath on the device.
    /// </summary>
    public class SupplementalFile
    {
        public string SourcePath = "";
        public string DestPath = "";
    }

    /// <summary>
    /// The script a rule runs when it fires.
    /// </summary>
    public class RuleOtherSettings
    {
        public ScriptTypeEnum ScriptType;
        public string Script = "";
        public bool PreDownloadSupplementalFiles;
        public List<SupplementalFile> SupplementalFiles = new List<SupplementalFile>();
    }

    public class AdaptiveSettingsRule
    {
        [XmlIgnore]
        public int ID = -1;
        public string Guid;
        public string DisplayName = "";
        public int TriggerID = -1;
        public bool LockDeviceOnActivation;
        public bool ScanOnActivation;
        /// <summary>
        /// The scan setting the activation scan runs with.
        /// </summary>
        public string ScanOnActivationBehaviorUID;
        public bool DisableUSBOnReboot;
        public string BIOSPassword = "";
        public List<ASRuleSettings> Settings = new List<ASRuleSettings>();
        public RuleOtherSettings OtherSettings = new RuleOtherSettings();

        [XmlIgnore]
        public AdaptiveSettingsTrigger SelectedTrigger
        {
            get { return AdaptiveSettingsTrigger.GetALL().FirstOrDefault(t => t.ID == TriggerID); }
            set { TriggerID = value == null ? -1 : value.ID; }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        static XmlSerializer Serializer
        {
            get { return new XmlSerializer(typeof(AdaptiveSettingsRule)); }
        }

        public static List<AdaptiveSettingsRule> GetALL()
        {
            List<AdaptiveSettingsRule> rules = new List<AdaptiveSettingsRule>();
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select * from AdaptiveSettingsRule order by DisplayName").Rows)
            {
                AdaptiveSettingsRule rule;
                using (StringReader reader = new StringReader(Convert.ToString(row["RuleXML"])))
                    rule = (AdaptiveSettingsRule)Serializer.Deserialize(reader);
                rule.ID = Convert.ToInt32(row["AdaptiveSettingsRule_Idn"]);
                rules.Add(rule);
            }
            return rules;
        }

        public bool SaveToDB()
        {
            if (string.IsNullOrEmpty(Guid))
                Guid = System.Guid.NewGuid().ToString();
            string xml;
            using (StringWriter writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                xml = writer.ToString();
            }
            string[] columns = { "Guid", "DisplayName", "AdaptiveSettingsTrigger_Idn", "RuleXML" };
            object[] values = { Guid, DisplayName, TriggerID, xml };
            if (ID > 0)
                DBCache.db.ExecuteUpdate("AdaptiveSettingsRule", columns, values, ID, "AdaptiveSettingsRule_Idn");
            else
                ID = DBCache.db.ExecuteInsert("AdaptiveSettingsRule", columns, values);
            return true;
        }

        /// <summary>
        /// Deletes the rule unless agent settings name it (its Guid is in their settings); then inUseBy lists them
        /// and nothing is deleted.
        /// </summary>
        public static bool Delete(AdaptiveSettingsRule rule, out List<AgentBehavior> inUseBy)
        {
            inUseBy = new List<AgentBehavior>();
            if (!string.IsNullOrEmpty(rule.Guid))
                foreach (DataRow row in DBCache.db.ExecuteDataTableP("select AgentBehavior_Idn from AgentBehavior where BehaviorXML like ?", "%" + rule.Guid + "%").Rows)
                {
                    AgentBehavior behavior = AgentBehavior.Find(Convert.ToInt32(row[0]));
                    if (behavior != null)
                        inUseBy.Add(behavior);
                }
            if (inUseBy.Count > 0)
                return false;
            DBCache.db.ExecuteNonQueryP("delete from AdaptiveSettingsRule where AdaptiveSettingsRule_Idn = ?", rule.ID);
            return true;
        }

        /// <summary>
        /// Whether the console user may change rules (the right to edit agent settings).
        /// </summary>
        public static bool UserHasEditRights()
        {
            return ResolutionFactory.CheckRights(DALSALORRights.AgentSettings_Edit);
        }
    }
}
