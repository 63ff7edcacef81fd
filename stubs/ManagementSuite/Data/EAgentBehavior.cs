// Stand-in for the data layer's agent behaviors: named settings for the agent, kept as rows of AgentBehavior whose
// settings travel as XML in BehaviorXML and in a file under ldlogon that the agents read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public class EAgentBehavior : Exportable
    {
        /// <summary>
        /// Kinds the settings pages tell apart.
        /// </summary>
        public enum BehaviorTypes
        {
            ScanAndRepair = BehaviorTypeEnum.PatchScanAndRepair, DeploymentBehavior = 1,
        }

        /// <summary>
        /// The settings, written to BehaviorXML as &lt;Kind&gt;&lt;pairs&gt;&lt;p&gt;&lt;n/&gt;&lt;v/&gt;&lt;/p&gt;…&lt;/pairs&gt;&lt;/Kind&gt;.
        /// </summary>
        [XmlArray("pairs"), XmlArrayItem("p")]
        public NameValueList values = new NameValueList();

        /// <summary>
        /// The kind (a BehaviorTypeEnum value); -1 until a kind is given, which enumerates every kind.
        /// </summary>
        [EColumn]
        public int BehaviorType { get; set; } = -1;

        [EColumn]
        public string Notes { get; set; }

        /// <summary>
        /// The default behavior of its kind.
        /// </summary>
        [EColumn("IsDefault")]
        public bool Default { get; set; }

        /// <summary>
        /// Saved only at the core; this stand-in is always the core.
        /// </summary>
        [XmlIgnore]
        public bool MustSaveAtCore { get; set; }

        [XmlIgnore]
        public override string TableName
        {
            get { return "AgentBehavior"; }
        }

        [XmlIgnore]
        public override string EnumerateFilter
        {
            get { return BehaviorType == -1 ? null : "e.BehaviorType = " + BehaviorType.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlIgnore]
        public virtual string AuditDeleteEventName
        {
            get { return "Delete Agent Behavior"; }
        }

        [XmlIgnore]
        public virtual string AuditFeatureName
        {
            get { return "Agent Behavior"; }
        }

        [XmlIgnore]
        public virtual string AuditSaveEventName
        {
            get { return _previousExportable == null ? "Create Agent Behavior" : "Edit Agent Behavior"; }
        }

        /// <summary>
        /// The file under ldlogon that the agents read this behavior from.
        /// </summary>
        [XmlIgnore]
        public string FilePath
        {
            get { return Path.Combine(DB.LDLogonPath, "AgentBehaviors", GetType().Name + "_" + Guid + ".xml"); }
        }

        /// <summary>
        /// A plain behavior has no defaults of its own: what was set before stays (a new firewall's OSType, which its
        /// defaults follow); the kinds add theirs.
        /// </summary>
        public virtual void LoadBehaviorDefaults()
        {
        }

        /// <summary>
        /// Sets the setting (as text); a changed setting is a new pair, so a copy of the list taken before still shows
        /// the old value.
        /// </summary>
        public void SetPair(string name, object value)
        {
            AddPair(name, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public void AddPair(string name, object value)
        {
            SetPair(name, value);
        }

        public void AddPair(string name, string value)
        {
            int index = values.FindIndex(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                values.Add(new NameValuePair(name, value));
            else
                values[index] = new NameValuePair(name, value);
        }

        /// <summary>
        /// The setting's text, or null when there is none.
        /// </summary>
        public string GetValue(string name)
        {
            return values.GetSetting(name);
        }

        /// <summary>
        /// The setting as a number (True and False as 1 and 0), else the default.
        /// </summary>
        public int GetIntValue(string name, int defaultValue = 0)
        {
            string value = GetValue(name);
            int number;
            bool flag;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number;
            if (bool.TryParse(value, out flag))
                return flag ? 1 : 0;
            return defaultValue;
        }

        /// <summary>
        /// The setting as a flag (True, False, 1 or 0), else the default.
        /// </summary>
        public bool GetBool(string name)
        {
            return GetBool(name, false);
        }

        public bool GetBool(string name, bool defaultValue)
        {
            string value = GetValue(name);
            bool flag;
            if (value == "1" || value == "0")
                return value == "1";
            return bool.TryParse(value, out flag) ? flag : defaultValue;
        }

        #region Kinds and defaults

        /// <summary>
        /// A new behavior of the kind, made as the class its BehaviorType row names (AgentBehavior when it names none).
        /// </summary>
        public static EAgentBehavior New(int behaviorType)
        {
            DBBehaviorType kind = DBBehaviorType.Get(behaviorType);
            Type type = kind == null || string.IsNullOrEmpty(kind.BehaviorClass) ? null : Type.GetType(kind.BehaviorClass);
            if (kind != null && !string.IsNullOrEmpty(kind.BehaviorClass) && type == null)
                RollingLog.Log("Agent behavior class {0} of type {1} is not loaded", kind.BehaviorClass, behaviorType);
            EAgentBehavior behavior = (EAgentBehavior)Activator.CreateInstance(type ?? typeof(AgentBehavior));
            behavior.BehaviorType = behaviorType;
            return behavior;
        }

        /// <summary>
        /// The Guid of the kind's default behavior, or null.
        /// </summary>
        public static string GetDefaultBehaviorID(int behaviorType)
        {
            return DBCache.db.ExecuteScalarP<string>("SELECT Guid FROM AgentBehavior WHERE BehaviorType = ? AND IsDefault = 1 ORDER BY AgentBehavior_Idn", null, behaviorType);
        }

        /// <summary>
        /// Makes the behavior with the Guid the kind's only default ("" or null: the kind has none).
        /// </summary>
        public static void SetDefaultBehaviorID(int behaviorType, string guid)
        {
            DBCache.db.ExecuteNonQueryP("UPDATE AgentBehavior SET IsDefault = CASE WHEN Guid = ? THEN 1 ELSE 0 END WHERE BehaviorType = ?", guid ?? "", behaviorType);
        }

        /// <summary>
        /// The kind of the behavior with the Guid (-1 when there is none).
        /// </summary>
        public static BehaviorTypeEnum GetBehaviorType(string guid)
        {
            return (BehaviorTypeEnum)DBCache.db.ExecuteScalarP("SELECT BehaviorType FROM AgentBehavior WHERE Guid = ?", -1, new object[] { guid ?? "" });
        }

        /// <summary>
        /// The kind whose behaviors refer to behaviors of this kind, or null.
        /// </summary>
        public static int? GetParentBehaviorType(int behaviorType)
        {
            DBBehaviorType kind = DBBehaviorType.Get(behaviorType);
            return kind == null ? null : kind.ParentBehaviorType;
        }

        /// <summary>
        /// The id the next new behavior gets.
        /// </summary>
        public static int GetNextID()
        {
            return DBCache.db.ExecuteScalar("SELECT max(AgentBehavior_Idn) FROM AgentBehavior", 0) + 1;
        }

        /// <summary>
        /// Whether two lists of settings differ in a name or a value (order aside).
        /// </summary>
        public static bool BehaviorListsAreDifferent(IEnumerable current, IEnumerable previous)
        {
            Func<IEnumerable, Dictionary<string, string>> settings = list => (list ?? new NameValuePair[0]).Cast<NameValuePair>()
                .GroupBy(p => p.Name ?? "", StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Last().Val ?? "", StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> now = settings(current), before = settings(previous);
            return now.Count != before.Count || now.Any(p => { string value; return !before.TryGetValue(p.Key, out value) || value != p.Value; });
        }

        #endregion

        protected override void AddColumnValues(Dictionary<string, object> values)
        {
            values["BehaviorXML"] = BehaviorXml();
        }

        string BehaviorXml()
        {
            XmlDocument document = new XmlDocument();
            XmlElement pairs = (XmlElement)document.AppendChild(document.CreateElement(GetType().Name)).AppendChild(document.CreateElement("pairs"));
            foreach (NameValuePair pair in values)
            {
                XmlElement p = (XmlElement)pairs.AppendChild(document.CreateElement("p"));
                p.AppendChild(document.CreateElement("n")).InnerText = pair.Name ?? "";
                p.AppendChild(document.CreateElement("v")).InnerText = pair.Val ?? "";
            }
            return document.OuterXml;
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            values = new NameValueList();
            string xml = rh.GetString("BehaviorXML");
            if (string.IsNullOrEmpty(xml))
                return;
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlNode p in document.SelectNodes("/*/pairs/p"))
                values.Add(new NameValuePair(p.ChildNodes[0].InnerText, p.ChildNodes.Count > 1 ? p.ChildNodes[1].InnerText : null));
        }
    }
}
