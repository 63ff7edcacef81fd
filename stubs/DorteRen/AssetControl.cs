// Stand-in for DorteRen.AssetControl: the device scan record that scanners send to the core as XML.
using System.Collections.Generic;
using System.Xml;
using DorteRen.Utility;

namespace DorteRen.AssetControl
{
    public class ScanType
    {
        public string Type { get; set; }
    }

    public class DeviceAttr
    {
        public DeviceAttr(string sName, string sValue, string sId = null)
        {
            Name = sName;
            Value = sValue;
            Id = sId;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public string Id { get; private set; }
    }

    /// <summary>The attribute by which the core finds the device the record belongs to.</summary>
    public class DeviceLinkAttr
    {
        public DeviceLinkAttr(string sName, string sValue)
        {
            Name = sName;
            Value = sValue;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public bool IsValid => !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Value);
    }

    public class Device
    {
        public ScanType ScanType { get; } = new ScanType();
        public DeviceLinkAttr Link { get; set; }
        public List<OIDScanElement> OIDList { get; } = new List<OIDScanElement>();
        public List<DeviceAttr> Attributes { get; } = new List<DeviceAttr>();

        /// <summary>
        /// &lt;Device ScanType=".."&gt; with a &lt;Link Name Value/&gt;, an &lt;OID Value/&gt; for each
        /// OID asked for and an &lt;Attr Name [Id]&gt;value&lt;/Attr&gt; for each attribute.
        /// </summary>
        public XmlDocument BuildXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement device = doc.CreateElement("Device");
            doc.AppendChild(device);
            device.SetAttribute("ScanType", ScanType.Type ?? "");
            if (Link != null)
            {
                XmlElement link = doc.CreateElement("Link");
                link.SetAttribute("Name", Link.Name ?? "");
                link.SetAttribute("Value", Link.Value ?? "");
                device.AppendChild(link);
            }
            foreach (OIDScanElement oid in OIDList)
                device.AppendChild(doc.CreateElement("OID")).Attributes.Append(doc.CreateAttribute("Value")).Value = oid.Oid;
            foreach (DeviceAttr attr in Attributes)
            {
                XmlElement e = doc.CreateElement("Attr");
                e.SetAttribute("Name", attr.Name);
                if (attr.Id != null)
                    e.SetAttribute("Id", attr.Id);
                e.InnerText = attr.Value ?? "";
                device.AppendChild(e);
            }
            return doc;
        }
    }
}
