// Stand-in for the patch business layer's Windows firewall (Vista and later) rules as the legacy firewall settings keep
// them: each rule's fields as text, the rules of a settings item as one XML document.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>A firewall rule (its fields as the firewall shows them).</summary>
    public class FirewallVistaItemXML : ICloneable
    {
        public string Name { get; set; } = "";
        public string DescriptionAsString { get; set; } = "";
        public string ApplicationNameAsString { get; set; } = "";
        public string ProtocolAsString { get; set; } = "";
        public string LocalPortsAsString { get; set; } = "";
        public string RemotePortsAsString { get; set; } = "";
        public string LocalAddressAsString { get; set; } = "";
        public string RemoteAddressAsString { get; set; } = "";
        /// <summary>A new rule allows, the first action the rule editor offers.</summary>
        public string ActionAsString { get; set; } = FirewallItemAction.Allow.ToString();
        public string ProfilesAsString { get; set; } = "";
        public string InterfacesAsString { get; set; } = "";
        public string TypeAsString { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public FirewallItemDirection Direction { get; set; }

        [XmlIgnore]
        public string DirectionAsString
        {
            get { return Direction.ToString(); }
            set
            {
                FirewallItemDirection direction;
                if (Enum.TryParse(value, true, out direction))
                    Direction = direction;
            }
        }

        /// <summary>The remote addresses the rule is for ("*" for any).</summary>
        [XmlIgnore]
        public string ScopeColumnText
        {
            get { return string.IsNullOrEmpty(RemoteAddressAsString) ? "*" : RemoteAddressAsString; }
        }

        /// <summary>The firewall's own rules stay; the user's may be deleted.</summary>
        [XmlIgnore]
        public bool CanDelete
        {
            get { return !TypeAsString.StartsWith("BuiltIn", StringComparison.OrdinalIgnoreCase); }
        }

        public object Clone()
        {
            FirewallVistaItemXML copy = new FirewallVistaItemXML();
            CopyFirewallVistItemData(this, copy);
            return copy;
        }

        public static void CopyFirewallVistItemData(FirewallVistaItemXML from, FirewallVistaItemXML to)
        {
            to.Name = from.Name;
            to.DescriptionAsString = from.DescriptionAsString;
            to.ApplicationNameAsString = from.ApplicationNameAsString;
            to.ProtocolAsString = from.ProtocolAsString;
            to.LocalPortsAsString = from.LocalPortsAsString;
            to.RemotePortsAsString = from.RemotePortsAsString;
            to.LocalAddressAsString = from.LocalAddressAsString;
            to.RemoteAddressAsString = from.RemoteAddressAsString;
            to.ActionAsString = from.ActionAsString;
            to.ProfilesAsString = from.ProfilesAsString;
            to.InterfacesAsString = from.InterfacesAsString;
            to.TypeAsString = from.TypeAsString;
            to.Enabled = from.Enabled;
            to.Direction = from.Direction;
        }
    }

    /// <summary>The rules of a firewall settings item, as the XML its setting value holds.</summary>
    [XmlRoot("FirewallConfiguration")]
    public class FirewallVistaConfigurationXML
    {
        [XmlArray("Rules"), XmlArrayItem("Rule")]
        public FirewallVistaItemXML[] Items = new FirewallVistaItemXML[0];

        public FirewallVistaConfigurationXML()
        {
        }

        /// <summary>The rules a settings page lists (each row's Item).</summary>
        public FirewallVistaConfigurationXML(ListView rules)
        {
            Items = rules.Items.Cast<ListViewItem>().Select(i => i.GetType().GetProperty("Item")?.GetValue(i) as FirewallVistaItemXML)
                .Where(i => i != null).ToArray();
        }

        public string Serialize()
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(FirewallVistaConfigurationXML)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static FirewallVistaConfigurationXML Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (FirewallVistaConfigurationXML)new XmlSerializer(typeof(FirewallVistaConfigurationXML)).Deserialize(reader);
        }
    }
}
