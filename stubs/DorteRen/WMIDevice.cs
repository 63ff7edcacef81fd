// Stand-in for a device's WMI service (there is no WMI here): answers class queries from the device's XML file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace DorteRen.Utility
{
    /// <summary>
    /// A device is the file &lt;address&gt;.xml in the folder SECURITY_WMI_DEVICES (else "wmi" under the
    /// user's application-data folder): &lt;Device [User=".." Password=".."]&gt; holding
    /// &lt;Class Namespace=".." Name=".."&gt; elements with one &lt;Instance Property="value" …/&gt; per instance.
    /// </summary>
    public class WMIDevice
    {
        private readonly XmlDocument m_Doc = new XmlDocument();

        /// <summary>Fails as WMI does when the device does not answer, or when it has a User and the login differs.</summary>
        public WMIDevice(string sAddress, string sUser, string sPassword)
        {
            string sFolder = Environment.GetEnvironmentVariable("SECURITY_WMI_DEVICES");
            if (string.IsNullOrEmpty(sFolder))
                sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Security", "wmi");
            string sFile = Path.Combine(sFolder, sAddress + ".xml");
            if (!File.Exists(sFile))
                throw new IOException("The RPC server is unavailable: " + sAddress);
            m_Doc.Load(sFile);
            XmlElement device = m_Doc.DocumentElement;
            if (device.HasAttribute("User") && (device.GetAttribute("User") != sUser || device.GetAttribute("Password") != sPassword))
                throw new UnauthorizedAccessException("Access is denied: " + sAddress);
        }

        /// <summary>The instances of a class, each a property-to-value map. The limiter is a WQL
        /// condition of the form Property = 'value' [AND …].</summary>
        public List<Dictionary<string, string>> Query(string sNamespace, string sClass, string sLimiter)
        {
            List<Dictionary<string, string>> instances = new List<Dictionary<string, string>>();
            foreach (XmlElement cls in m_Doc.DocumentElement.SelectNodes("Class"))
            {
                if (!string.Equals(cls.GetAttribute("Name"), sClass, StringComparison.OrdinalIgnoreCase) ||
                    !string.Equals(cls.GetAttribute("Namespace"), sNamespace ?? "", StringComparison.OrdinalIgnoreCase))
                    continue;
                foreach (XmlElement inst in cls.SelectNodes("Instance"))
                {
                    Dictionary<string, string> props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (XmlAttribute a in inst.Attributes)
                        props[a.Name] = a.Value;
                    bool bMatch = true;
                    foreach (Match m in Regex.Matches(sLimiter ?? "", @"(\w+)\s*=\s*'([^']*)'"))
                    {
                        string sValue;
                        bMatch &= props.TryGetValue(m.Groups[1].Value, out sValue) && sValue == m.Groups[2].Value;
                    }
                    if (bMatch)
                        instances.Add(props);
                }
            }
            return instances;
        }
    }
}
