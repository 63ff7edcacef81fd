// Stand-in for the patch business layer's rule XML: the <Patch> element of a definition, a live view of the patch
// (rule) it was made from, so that the property pages edit the patch itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    /// <summary>
    /// A name and its text, as a package rule's additional configuration keeps them.
    /// </summary>
    public class NameValuePairXML
    {
        [XmlAttribute]
        public string Name;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// A file a package carries beside its main file.
    /// </summary>
    public class AdditionalFile
    {
        public string Filename;
        public string Hash;
        public long Size;
    }

    [XmlType("Patch")]
    public class PatchXML
    {
        [XmlIgnore]
        public Patch _patch;

        public PatchXML()
        {
            _patch = new Patch();
        }

        public PatchXML(Patch patch)
        {
            _patch = patch ?? new Patch();
        }

        [XmlAttribute]
        public RebootEnum Reboot
        {
            get { return _patch.Reboot; }
            set { _patch.Reboot = value; }
        }

        [XmlAttribute]
        public string UniqueFilename
        {
            get { return _patch.UniqueFilename; }
            set { _patch.UniqueFilename = value ?? ""; }
        }

        [XmlAttribute]
        public string Hash
        {
            get { return _patch.Hash; }
            set { _patch.Hash = value ?? ""; }
        }

        public string Name
        {
            get { return _patch.Name; }
            set { _patch.Name = value ?? ""; }
        }

        public string URL
        {
            get { return _patch.URL; }
            set { _patch.URL = value ?? ""; }
        }

        public string Sha1
        {
            get { return _patch.Sha1; }
            set { _patch.Sha1 = value ?? ""; }
        }

        public string Sha256
        {
            get { return _patch.Sha256; }
            set { _patch.Sha256 = value ?? ""; }
        }

        public long Size
        {
            get { return _patch.Size; }
            set { _patch.Size = value; }
        }

        public CanRunSilentEnum CanRunSilent
        {
            get { return _patch.CanRunSilent; }
            set { _patch.CanRunSilent = value; }
        }

        public DownloadEnum Download
        {
            get { return _patch.Download; }
            set { _patch.Download = value; }
        }

        public int repairModeIndex
        {
            get { return _patch.repairModeIndex; }
            set { _patch.repairModeIndex = value; }
        }

        public string Comments
        {
            get { return _patch.Comments; }
            set { _patch.Comments = value; }
        }

        public ScriptXML Advanced
        {
            get { return _patch.Advanced ?? (_patch.Advanced = new ScriptXML()); }
            set { _patch.Advanced = value; }
        }

        /// <summary>
        /// The rule's state as the definition writes it (Enabled, Disabled).
        /// </summary>
        [XmlElement("State")]
        public string StateText
        {
            get { return Enabled ? "Enabled" : "Disabled"; }
            set { Enabled = string.Compare(value, "Enabled", true) == 0 || string.Compare(value, "On", true) == 0; }
        }

        [XmlIgnore]
        public bool Enabled
        {
            get { return (int)_patch.State != 0; }
            set { _patch.State = (Patch.States)(value ? 1 : 0); }
        }

        [XmlArray("Files"), XmlArrayItem("File", typeof(VA_FileXML))]
        public ArrayList AssociatedFiles
        {
            get { return _patch.AssociatedFileXMLs; }
            set { _patch.AssociatedFileXMLs = value; }
        }

        [XmlArray("RegKeys"), XmlArrayItem("Key", typeof(RegKeyXML))]
        public ArrayList AssociatedRegistryKeys
        {
            get { return _patch.AssociatedRegistryKeyXMLs; }
            set { _patch.AssociatedRegistryKeyXMLs = value; }
        }

        /// <summary>
        /// The Prod_IDs of the products the rule applies to.
        /// </summary>
        [XmlArray("Products"), XmlArrayItem("ID", typeof(string))]
        public ArrayList AssociatedProducts
        {
            get { return _patch.AssociatedProductIDs; }
            set { _patch.AssociatedProductIDs = value; }
        }

        /// <summary>
        /// The file prefixes of the platforms the rule applies to (none: all).
        /// </summary>
        [XmlArray("Platforms"), XmlArrayItem("ID", typeof(string))]
        public ArrayList AssociatedPlatforms
        {
            get { return _patch.AssociatedPlatformPrefixes; }
            set { _patch.AssociatedPlatformPrefixes = value; }
        }

        /// <summary>
        /// The definitions of the rule's products, carried in an exported file so that importing it restores them.
        /// </summary>
        [XmlArray("ProductDefinitions"), XmlArrayItem("Product", typeof(PatchProductXML))]
        public List<PatchProductXML> EmbeddedProducts = new List<PatchProductXML>();

        public PatchUninstallXML UninstallInfo
        {
            get { return _patch.UninstallInfo ?? (_patch.UninstallInfo = new PatchUninstallXML()); }
            set { _patch.UninstallInfo = value; }
        }

        [XmlArray("Commands"), XmlArrayItem("Command", typeof(PatchCommand))]
        public ArrayList Commands
        {
            get { return _patch.Commands; }
            set { _patch.Commands = value; }
        }

        [XmlArray("CustomVariables"), XmlArrayItem("CustomVariable", typeof(CustomVariableXML))]
        public ArrayList CustomVariables
        {
            get { return _patch.CustomVariables; }
            set { _patch.CustomVariables = value; }
        }

        public SupercededByXML SupercededBy
        {
            get { return _patch.SupercededBy; }
            set { _patch.SupercededBy = value; }
        }

        [XmlArrayItem("Process")]
        public List<string> Processes
        {
            get { return _patch.Processes; }
            set { _patch.Processes = value; }
        }

        /// <summary>
        /// The query (EQuery guid) a package rule's targets must match, or null.
        /// </summary>
        public string QueryFilter
        {
            get { return _patch.QueryFilter; }
            set { _patch.QueryFilter = value; }
        }

        public string CommandLine
        {
            get { return _patch.CommandLine; }
            set { _patch.CommandLine = value; }
        }

        [XmlArrayItem("Config")]
        public List<NameValuePairXML> AdditionalConfig
        {
            get { return _patch.AdditionalConfig; }
            set { _patch.AdditionalConfig = value; }
        }

        public List<AdditionalFile> AdditionalFiles
        {
            get { return _patch.AdditionalFiles; }
            set { _patch.AdditionalFiles = value; }
        }

        public string PrereqPackageFileString
        {
            get { return _patch.PrereqPackageFileString; }
            set { _patch.PrereqPackageFileString = value; }
        }

        public string PrereqCommandLine
        {
            get { return _patch.PrereqCommandLine; }
            set { _patch.PrereqCommandLine = value; }
        }

        /// <summary>
        /// The Vul_IDs of the packages installed before this one, in order.
        /// </summary>
        [XmlArrayItem("Vul_ID")]
        public List<string> PreInstall
        {
            get { return _patch.PreInstall; }
            set { _patch.PreInstall = value; }
        }

        [XmlIgnore]
        public bool CanRepair
        {
            get { return _patch.CanRepair; }
        }

        [XmlIgnore]
        public VulnerabilityXML AssociatedVulnerabilityXML
        {
            get { return _patch.AssociatedVulnerabilityXML; }
            set { _patch.AssociatedVulnerabilityXML = value; }
        }

        #region Additional configuration

        public string GetAdditionalConfig(string name)
        {
            foreach (NameValuePairXML pair in AdditionalConfig)
                if (string.Compare(pair.Name, name, true) == 0)
                    return pair.Value;
            return null;
        }

        public bool GetAdditionalConfigBool(string name)
        {
            bool value;
            return bool.TryParse(GetAdditionalConfig(name), out value) && value;
        }

        public void SetAdditionalConfig(string name, string value)
        {
            foreach (NameValuePairXML pair in AdditionalConfig)
                if (string.Compare(pair.Name, name, true) == 0)
                {
                    pair.Value = value;
                    return;
                }
            AdditionalConfig.Add(new NameValuePairXML { Name = name, Value = value });
        }

        public void DeleteAdditionalConfig(string name)
        {
            AdditionalConfig.RemoveAll(pair => string.Compare(pair.Name, name, true) == 0);
        }

        #endregion

        /// <summary>
        /// 0 when both rules have the same content (their XML is the same), else not 0.
        /// </summary>
        public int Compare(PatchXML other)
        {
            if (other == null)
                return 1;
            return string.CompareOrdinal(Serialize(), other.Serialize());
        }

        static XmlSerializer Serializer
        {
            get { return new XmlSerializer(typeof(PatchXML)); }
        }

        public string Serialize()
        {
            using (StringWriter writer = new VulnerabilityXML.Utf8StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// A rule from its XML (a &lt;Patch&gt; element).
        /// </summary>
        public static PatchXML DeserializeRule(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                return (PatchXML)Serializer.Deserialize(reader);
        }
    }
}
