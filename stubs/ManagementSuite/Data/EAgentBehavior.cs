// Stand-in for the data layer's agent behaviors: named settings for the agent, kept as rows of AgentBehavior whose
// settings travel as XML in BehaviorXML and in a file under ldlogon that the agents read.
using System;
using System.Collections.Generic;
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
        /// The settings, written to BehaviorXML as &lt;Kind&gt;&lt;pairs&gt;&lt;p&gt;&lt;n/&gt;&lt;v/&gt;&lt;/p&gt;…&lt;/pairs&gt;&lt;/Kind&gt;.
        /// </summary>
        [XmlArray("pairs"), XmlArrayItem("p")]
        public NameValueList values = new NameValueList();

        [EColumn]
        public int BehaviorType { get; set; }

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
            get { return "e.BehaviorType = " + BehaviorType.ToString(CultureInfo.InvariantCulture); }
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

        public virtual void LoadBehaviorDefaults()
        {
            values.Clear();
        }

        public void SetPair(string name, object value)
        {
            values.AddSetting(name, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public void AddPair(string name, string value)
        {
            values.Add(new NameValuePair(name, value));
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
        public bool GetBool(string name, bool defaultValue)
        {
            string value = GetValue(name);
            bool flag;
            if (value == "1" || value == "0")
                return value == "1";
            return bool.TryParse(value, out flag) ? flag : defaultValue;
        }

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
