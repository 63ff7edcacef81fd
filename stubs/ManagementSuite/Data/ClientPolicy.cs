// Stand-in for the data layer's client policy: what the agent is told about a task (policy mode, kind, portal text,
// run options), kept with the task and written as a policy file that the agents read.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public class ClientPolicy
    {
        public string Guid = System.Guid.NewGuid().ToString();

        public PolicyInfo PolicyInfo = new PolicyInfo();

        public CRunInfo RunInfo = new CRunInfo();

        public string ToXml()
        {
            return PolicySerialization.ToString(this);
        }

        public static ClientPolicy FromXml(string xml)
        {
            return PolicySerialization.FromString<ClientPolicy>(xml);
        }

        /// <summary>
        /// Where the agents find this policy: ldlogon/policies/Guid.xml.
        /// </summary>
        public string FilePath
        {
            get { return Path.Combine(DB.LDLogonPath, "policies", Guid + ".xml"); }
        }

        /// <summary>
        /// Writes the policy file, replacing one that is there when asked to.
        /// </summary>
        public void WriteToFile(bool overwrite)
        {
            if (!overwrite && File.Exists(FilePath))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, ToXml(), Encoding.UTF8);
        }
    }

    public class PolicyInfo
    {
        public PolicyOperationMode Mode;

        public PolicyItemType ItemType;

        public PolicyPeriodicInterval Interval;

        /// <summary>
        /// Whether the item stays in the portal once it has run.
        /// </summary>
        public bool LeaveInPortal;

        /// <summary>
        /// What the portal shows of the item (title, description, category …).
        /// </summary>
        [XmlArrayItem("p")]
        public NameValueList PortalInfo = new NameValueList();
    }

    /// <summary>
    /// The options the agent runs a task with.
    /// </summary>
    public class CRunInfo : NameValueList
    {
        public NameValueList SettingsAsList
        {
            get { return this; }
        }

        /// <summary>
        /// Adds the options of a command line: /name=value, /name:value or /name (as "true").
        /// </summary>
        public void FromCommandline(string commandLine)
        {
            foreach (string part in (commandLine ?? "").Split(' ').Where(p => p.StartsWith("/") || p.StartsWith("-")))
            {
                string option = part.Substring(1);
                int split = option.IndexOfAny(new[] { '=', ':' });
                if (split < 0)
                    AddSetting(option, "true");
                else
                    AddSetting(option.Substring(0, split), option.Substring(split + 1));
            }
        }
    }

    /// <summary>
    /// Policy objects as XML text.
    /// </summary>
    public static class PolicySerialization
    {
        public static string ToString<T>(T item)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, item);
                return writer.ToString();
            }
        }

        public static T FromString<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
