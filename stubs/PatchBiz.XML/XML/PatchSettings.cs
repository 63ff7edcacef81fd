// Stand-in for the patch business layer's download settings: where definitions and patches come from (sites,
// sources, languages), where patches are kept, the proxy, and the antivirus definition options; kept as one XML
// document in the core's key/value store, edited through EPatchSettings and exportable between cores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// The core's download settings (the settings last saved, loaded when first asked for).
    /// </summary>
    [XmlRoot("PatchSources")]
    public class PatchSources
    {
        const string Application = "PatchSources";
        const string Key = "Settings";
        static PatchSources sources;

        /// <summary>
        /// The stored settings; set to null to read them again.
        /// </summary>
        public static PatchSources Sources
        {
            get { return sources ?? (sources = Load()); }
            set { sources = value; }
        }

        /// <summary>
        /// The folder (local or UNC) patches are downloaded to.
        /// </summary>
        public string PatchDir = "";
        /// <summary>
        /// The URL the devices download patches from (the same folder, served).
        /// </summary>
        public string PatchesURL = "";
        public string Username = "";
        public string Password = "";
        public bool UseProxyServer;
        public string ProxyServerAddress = "";
        public string ProxyServerPort = "";
        public bool HttpSquidProxy;
        public bool RequiresLogin;
        public string ProxyServerUserName = "";
        public string ProxyServerPassword = "";
        public Vulnerability.Statuses AutoStatus = Vulnerability.Statuses.Enabled;
        public bool DownloadAssociatedPatches;
        public bool AutoDownload;
        public bool AutoDownloadDetectedOnly;
        public bool GroupPatchesByLangVendor;
        public bool DeleteOrphanPatches;
        public int MaxPatchAgeToKeep;
        public bool UpdateAllComputers = true;
        public bool BackupPrevious;
        public int NumberOfBackupsToKeep = 1;
        public bool AlertWin97Defs;
        public bool AlertWinPre97Defs;
        public bool AlertMacDefs;
        public bool AlertMacKES10Defs;
        public int AVNewUpdateFrequency = 60;
        public bool AVNewAutoUpdateRelayServer;
        public bool AVNewUpdateServerInitialized;

        [XmlArray("Sites"), XmlArrayItem("Site")]
        public List<PatchSite> VulnerabilitySites = new List<PatchSite>();

        [XmlArray("Languages"), XmlArrayItem("Language")]
        public List<PatchLanguage> PatchLanguages = new List<PatchLanguage>();

        /// <summary>
        /// The content sources (relative to the chosen site), a tree, before the licence check that the console applies
        /// when it shows them.
        /// </summary>
        [XmlArray("Sources"), XmlArrayItem("Source")]
        public List<PatchSource> VulnerabilityInfoRelativePathsPreLicenseCheck = new List<PatchSource>();

        /// <summary>
        /// The enabled site (the first when none is).
        /// </summary>
        [XmlIgnore]
        public PatchSite SelectedSite
        {
            get { return VulnerabilitySites.Find(s => s.Enabled) ?? (VulnerabilitySites.Count > 0 ? VulnerabilitySites[0] : null); }
        }

        public PatchLanguage FindLanguageByTag(string prefix)
        {
            return PatchLanguages.Find(l => string.Compare(l.Prefix, prefix, true) == 0);
        }

        static XmlSerializer Serializer
        {
            get { return new XmlSerializer(typeof(PatchSources)); }
        }

        public string ToXml()
        {
            using (StringWriter writer = new VulnerabilityXML.Utf8StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static PatchSources FromXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                return (PatchSources)Serializer.Deserialize(reader);
        }

        /// <summary>
        /// The stored settings, or new ones (languages INTL and the console's) when none are stored.
        /// </summary>
        static PatchSources Load()
        {
            try
            {
                return FromXml(new KeyValue.KeyValue().GetStringValue2(DBCache.idb, Application, Key));
            }
            catch (KeyValue.KeyValueException)
            {
                PatchSources fresh = new PatchSources();
                fresh.PatchLanguages.Add(new PatchLanguage { Prefix = "INTL", LanguageName = "INTL", Enabled = true });
                string console = PatchResources.GetThreeLetterLanguage();
                if (console != "INTL")
                    fresh.PatchLanguages.Add(new PatchLanguage { Prefix = console, LanguageName = console, Enabled = true });
                return fresh;
            }
        }

        /// <summary>
        /// Stores the settings; later readers of Sources get them.
        /// </summary>
        public void Save()
        {
            new KeyValue.KeyValue().SetStringValue2(DBCache.idb, Application, Key, ToXml());
            sources = this;
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    /// <summary>
    /// A place content is downloaded from; one is used at a time.
    /// </summary>
    public class PatchSite
    {
        public string Name = "";
        public string URL = "";
        public bool Enabled;

        public override bool Equals(object obj)
        {
            PatchSite other = obj as PatchSite;
            return other != null && other.URL == URL && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return (URL ?? "").GetHashCode();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? URL : Name;
        }
    }

    /// <summary>
    /// A language whose definitions are downloaded.
    /// </summary>
    public class PatchLanguage
    {
        public string Prefix = "";
        public string LanguageName = "";
        public bool Enabled;
    }

    /// <summary>
    /// A kind of content (a path under the site) that can be downloaded; License names the subscription it needs.
    /// </summary>
    public class PatchSource
    {
        public string Description = "";
        public string URL = "";
        public string License = "";
        public bool Enabled;
        public bool IsSLM;
        public bool ShowInRollup = true;

        [XmlArray("Sources"), XmlArrayItem("Source")]
        public List<PatchSource> ChildSources = new List<PatchSource>();

        /// <summary>
        /// Whether the core may download it: sources needing no licence always, others only when the licence manager
        /// grants theirs (which this stand-in never does).
        /// </summary>
        public bool IsAuthorized()
        {
            return string.IsNullOrEmpty(License) || GlobalBiz.IsLicensed(License);
        }
    }

    /// <summary>
    /// The download settings as a scheduled download task carries them.
    /// </summary>
    public class PatchSourcesSettings
    {
        readonly PatchSources _sources;

        public PatchSourcesSettings(PatchSources sources)
        {
            _sources = sources;
        }

        public string SerializeToString()
        {
            return _sources.ToXml();
        }
    }

    /// <summary>
    /// The download settings being edited (a copy of PatchSources.Sources), saved as the core's settings and exportable
    /// to other cores.
    /// </summary>
    public class EPatchSettings : Exportable
    {
        [XmlIgnore]
        public PatchSources Sources;

        public EPatchSettings()
        {
            Sources = PatchSources.FromXml(PatchBiz.PatchSources.Sources.ToXml());
            Name = "PatchSettings";
        }

        /// <summary>
        /// The settings' XML, as they travel between cores.
        /// </summary>
        [XmlElement("Settings")]
        public string SettingsXML
        {
            get { return Sources.ToXml(); }
            set { Sources = PatchSources.FromXml(value); }
        }

        [XmlIgnore]
        public PatchSources PatchSources
        {
            get { return Sources; }
        }

        [XmlIgnore]
        public List<PatchSite> VulnerabilitySites
        {
            get { return Sources.VulnerabilitySites; }
        }

        [XmlIgnore]
        public List<PatchLanguage> PatchLanguages
        {
            get { return Sources.PatchLanguages; }
        }

        public Exportable GetExportableItem()
        {
            return this;
        }

        /// <summary>
        /// Makes the settings the core's settings.
        /// </summary>
        public new void SaveToDB()
        {
            Sources.Save();
        }

        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            Sources.Save();
        }

        #region Settings

        [XmlIgnore] public string UNCPath { get { return Sources.PatchDir; } set { Sources.PatchDir = value; } }
        [XmlIgnore] public string HttpUrl { get { return Sources.PatchesURL; } set { Sources.PatchesURL = value; } }
        [XmlIgnore] public string Username { get { return Sources.Username; } set { Sources.Username = value; } }
        [XmlIgnore] public string Password { get { return Sources.Password; } set { Sources.Password = value; } }
        [XmlIgnore] public bool UseProxyServer { get { return Sources.UseProxyServer; } set { Sources.UseProxyServer = value; } }
        [XmlIgnore] public string ProxyServerAddress { get { return Sources.ProxyServerAddress; } set { Sources.ProxyServerAddress = value; } }
        [XmlIgnore] public string ProxyServerPort { get { return Sources.ProxyServerPort; } set { Sources.ProxyServerPort = value; } }
        [XmlIgnore] public bool HttpSquidProxy { get { return Sources.HttpSquidProxy; } set { Sources.HttpSquidProxy = value; } }
        [XmlIgnore] public bool RequiresLogin { get { return Sources.RequiresLogin; } set { Sources.RequiresLogin = value; } }
        [XmlIgnore] public string ProxyServerUserName { get { return Sources.ProxyServerUserName; } set { Sources.ProxyServerUserName = value; } }
        [XmlIgnore] public string ProxyServerPassword { get { return Sources.ProxyServerPassword; } set { Sources.ProxyServerPassword = value; } }
        [XmlIgnore] public Vulnerability.Statuses AutoStatus { get { return Sources.AutoStatus; } set { Sources.AutoStatus = value; } }
        [XmlIgnore] public bool DownloadAssociatedPatches { get { return Sources.DownloadAssociatedPatches; } set { Sources.DownloadAssociatedPatches = value; } }
        [XmlIgnore] public bool AutoDownload { get { return Sources.AutoDownload; } set { Sources.AutoDownload = value; } }
        [XmlIgnore] public bool AutoDownloadDetectedOnly { get { return Sources.AutoDownloadDetectedOnly; } set { Sources.AutoDownloadDetectedOnly = value; } }
        [XmlIgnore] public bool GroupPatchesByLangVendor { get { return Sources.GroupPatchesByLangVendor; } set { Sources.GroupPatchesByLangVendor = value; } }
        [XmlIgnore] public bool DeleteOrphanPatches { get { return Sources.DeleteOrphanPatches; } set { Sources.DeleteOrphanPatches = value; } }
        [XmlIgnore] public int MaxPatchAgeToKeep { get { return Sources.MaxPatchAgeToKeep; } set { Sources.MaxPatchAgeToKeep = value; } }
        [XmlIgnore] public bool UpdateAllComputers { get { return Sources.UpdateAllComputers; } set { Sources.UpdateAllComputers = value; } }
        [XmlIgnore] public bool UpdatePilotComputersOnly { get { return !Sources.UpdateAllComputers; } set { Sources.UpdateAllComputers = !value; } }
        [XmlIgnore] public bool BackupPrevious { get { return Sources.BackupPrevious; } set { Sources.BackupPrevious = value; } }
        [XmlIgnore] public int NumberOfBackupsToKeep { get { return Sources.NumberOfBackupsToKeep; } set { Sources.NumberOfBackupsToKeep = value; } }
        [XmlIgnore] public bool AlertWin97Defs { get { return Sources.AlertWin97Defs; } set { Sources.AlertWin97Defs = value; } }
        [XmlIgnore] public bool AlertWinPre97Defs { get { return Sources.AlertWinPre97Defs; } set { Sources.AlertWinPre97Defs = value; } }
        [XmlIgnore] public bool AlertMacDefs { get { return Sources.AlertMacDefs; } set { Sources.AlertMacDefs = value; } }
        [XmlIgnore] public bool AlertMacKES10Defs { get { return Sources.AlertMacKES10Defs; } set { Sources.AlertMacKES10Defs = value; } }
        [XmlIgnore] public int AVNewUpdateFrequency { get { return Sources.AVNewUpdateFrequency; } set { Sources.AVNewUpdateFrequency = value; } }
        [XmlIgnore] public bool AVNewAutoUpdateRelayServer { get { return Sources.AVNewAutoUpdateRelayServer; } set { Sources.AVNewAutoUpdateRelayServer = value; } }
        [XmlIgnore] public bool AVNewUpdateServerInitialized { get { return Sources.AVNewUpdateServerInitialized; } set { Sources.AVNewUpdateServerInitialized = value; } }

        #endregion
    }
}
