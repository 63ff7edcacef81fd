/*
 * SerializedConfig holds an Office 365 deployment selection (product and language lists, channel,
 * deployment tool, edition) and persists it as XmlSerializer output in a single PatchSettings row
 * named "Office365Settings", inserting that row the first time and updating its Value afterwards.
 * DeserializeString reverses the stored XML. Utility resolves the share, HTTP and tool locations
 * used for the downloads. Each location getter first consults a registry override directory,
 * creating it if needed, and otherwise builds a path from the core server name. That name is read
 * from the registry or, failing that, from the database.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using CyviVia.ManagementSuite.Database;


namespace Office365Util
{
    /// <summary>
    /// XmlSerializer writes only public read/write properties, so the private field below is never
    /// part of the stored XML.
    /// </summary>
    [Serializable]
    public class SerializedConfig : IEquatable<SerializedConfig>
    {
        /// <summary>
        /// The initializers run before any constructor body, which is what lets the copy
        /// constructor call Add without creating the lists itself.
        /// </summary>
        public List<string> ProdList {
            get;
            set;
        } = new List<string>();

        public List<string> LangList {
            get;
            set;
        } = new List<string>();
        
        public string Channel {
            get;
            set;
        }
        
        public string DeployTool {
            get;
            set;
        }
        
        public OfficeClientEdition Edition {
            get;
            set;
        }
        
        /// <summary>
        /// Holds the XML most recently produced by SaveConfigurationToDB; it is never read back
        /// from here.
        /// </summary>
        private string m_serializedConfiguration = "";

        /// <summary>
        /// Defaults to empty strings rather than null and to the 64-bit edition, so a fresh object
        /// serializes with those values.
        /// </summary>
        public SerializedConfig()
        {
            ProdList = new List<string>();
            LangList = new List<string>();
            Channel = string.Empty;
            DeployTool = string.Empty;
            Edition = OfficeClientEdition.X64;
        }

        /// <summary>
        /// Lists are copied item by item, so the new object has its own list instances and later
        /// changes to either side's lists are not shared.
        /// </summary>
        public SerializedConfig(SerializedConfig other)
        {
            foreach (string item in other.ProdList)
            {
                ProdList.Add(item);
            }
            foreach (string item in other.LangList)
            {
                LangList.Add(item);
            }
            Channel = other.Channel;
            DeployTool = other.DeployTool;
            Edition = other.Edition;
        }

        /// <summary>
        /// Only the two lists are emptied; Channel, DeployTool and Edition keep their current
        /// values.
        /// </summary>
        public void Clear()
        {
            ProdList.Clear();
            LangList.Clear();
        }

        /// <summary>
        /// Performs an upsert keyed on the Name "Office365Settings": serialize this object, look up
        /// that row's id, then insert Name and Value when no row is found or update only Value on
        /// the found id.
        /// </summary>
        public void SaveConfigurationToDB()
        {
            string tableName = "PatchSettings";
            try
            {
                m_serializedConfiguration = SerializeString(this);
                var result = DBCache.db.ExecuteRowP(@"SELECT PatchSettings_Idn FROM PatchSettings WHERE PatchSettings.Name = ?", new object[] { "Office365Settings" });
                // A null row from the lookup is taken to mean no settings row exists yet.
                if (result == null)
                {
                    var cols = new[] { "Name", "Value" };
                    var vals = new object[] { "Office365Settings", m_serializedConfiguration };
                    DBCache.db.ExecuteInsert(tableName, cols, vals);
                }
                else
                {
                    var cols = new[] { "Value" };
                    var vals = new object[] { m_serializedConfiguration };
                    var configID = Convert.ToInt32(result["PatchSettings_Idn"]);
                    DBCache.db.ExecuteUpdate(tableName, cols, vals, configID);
                }
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// CanDeserialize checks whether the reader's root element is one this serializer
        /// recognizes; when it is not, the method returns null instead of throwing, so callers must
        /// handle a null result.
        /// </summary>
        public static SerializedConfig DeserializeString(string str)
        {
            using (var sr = new StringReader(str))
            {
                using (var reader = XmlReader.Create(sr))
                {
                    var xsec = new XmlSerializer(typeof(SerializedConfig));
                    if (xsec.CanDeserialize(reader))
                    {
                        return (SerializedConfig)xsec.Deserialize(reader);
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// StringWriter reports UTF-16 as its encoding, so the XML declaration in the stored string
        /// names utf-16.
        /// </summary>
        private static string SerializeString(SerializedConfig cfg)
        {
            var xsec = new XmlSerializer(typeof(SerializedConfig));

            using (var sw = new StringWriter())
            {
                xsec.Serialize(sw, cfg);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Equality covers only Channel, Edition and DeployTool with ordinal string comparison, so
        /// two configurations that differ only in their product or language lists compare as equal.
        /// </summary>
        public bool Equals(SerializedConfig other)
        {
            return (Channel == other.Channel
                && Edition == other.Edition
                && DeployTool == other.DeployTool);
        }
    }

    internal class Utility
    {
        /// <summary>
        /// Resolution order is the registry override, then \\&lt;core&gt;\ldlogon\patch\office365
        /// when PatchSaveTo is empty, then PatchSaveTo as configured; with core CORE1 and no
        /// settings the result is \\CORE1\ldlogon\patch\office365.
        /// </summary>
        public static string Office365PatchRootPath
        {
            get
            {
                string overrideLocation = ReadAndCreateOfficeDownloadLocation();
                if (overrideLocation != null)
                {
                    return overrideLocation;
                }
                if (string.IsNullOrEmpty(Config.Instance.PatchSaveTo))
                {
                    return string.Format("\\\\{0}\\ldlogon\\patch\\office365", GetCoreServer());
                }
                return Config.Instance.PatchSaveTo;
            }
        }

        public static string Office365HttpRootSource
        {
            get
            {
                // When an override is set, this returns that directory path in place of an http
                // URL, matching the patch root above.
                string overrideLocation = ReadAndCreateOfficeDownloadLocation();
                if (overrideLocation != null)
                {
                    return overrideLocation;
                }
                if (string.IsNullOrEmpty(Config.Instance.PatchSaveTo))
                {
                    return string.Format("http://{0}/ldlogon/patch/office365", GetCoreServer());
                }
                else
                {
                    var httpUrl = Config.Instance.HttpUrl;
                    if (httpUrl.IndexOf("{core}", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        httpUrl = httpUrl.Replace("{core}", GetCoreServer());
                    }
                    return httpUrl;
                }
            }
        }

        public static string VulScanExePath
        {
            get
            {
                // The core's ldlogon share is the ldlogon folder of the suite's install on the core, where this runs.
                return Path.Combine(GetManagementSuitePath(), "ldlogon", "vulscan.exe");
            }
        }

        /// <summary>
        /// Reading this getter can create the folder on the core share, and any CreateDirectory
        /// failure propagates to the caller.
        /// </summary>
        public static string Office365ToolPath {
            get {
                string overrideLocation = ReadAndCreateOfficeDownloadLocation();
                if (overrideLocation != null) {
                    return overrideLocation;
                }
                string toolPath = string.Format("\\\\{0}\\ldlogon\\Office365Tool", GetCoreServer());
                if (!Directory.Exists(toolPath)) {
                    // lets try to create it.
                    Directory.CreateDirectory(toolPath);
                }
                return toolPath;
            }
        }

        /// <summary>
        /// Same pattern as Office365ToolPath, but it uses the Office365Utility folder on the core's
        /// ldlogon share.
        /// </summary>
        public static string Office365UtilPath {
            get {
                string overrideLocation = ReadAndCreateOfficeDownloadLocation();
                if (overrideLocation != null) {
                    return overrideLocation;
                }
                string toolPath = string.Format("\\\\{0}\\ldlogon\\Office365Utility", GetCoreServer());
                if (!Directory.Exists(toolPath)) {
                    // lets try to create it.
                    Directory.CreateDirectory(toolPath);
                }
                return toolPath;
            }
        }

        /// <summary>
        /// returns the folder (under Office365Tool) where a specific version of office is deployed
        /// </summary>
        public static string Office365ToolPathFor(string version) {
            // The version folder sits under whatever Office365ToolPath resolves to, including an
            // override; version 16.0.1 with core CORE1 gives \\CORE1\ldlogon\Office365Tool\16.0.1.
            string versionPath = Path.Combine(Office365ToolPath, version);
            if (!Directory.Exists(versionPath)) {
                // lets try to create it.
                Directory.CreateDirectory(versionPath);
            }
            return versionPath;
        }

        //Retrieve CoreServer
        public static string GetCoreServer()
        {
            // Tries the 64-bit registry view, then the 32-bit view, then the database's core name,
            // and throws only when all three come up empty.
            string key = "CoreServer";
            string addr = @"SOFTWARE\CyviVia\ManagementSuite";            
            string coreServer = GetStringFromRegistry(addr, key, Microsoft.Win32.RegistryView.Registry64);
            if (string.IsNullOrEmpty(coreServer))
            {
                coreServer = GetStringFromRegistry(addr, key, Microsoft.Win32.RegistryView.Registry32);
            }
            if (string.IsNullOrEmpty(coreServer) && !IsCoreMachine() && !string.IsNullOrEmpty(DBCache.db.CoreName))
            {
                // Only the first DNS label is kept, so a CoreName of core1.sub.lan yields core1.
                coreServer = DBCache.db.CoreName.Split('.')[0];
            }

            if (string.IsNullOrEmpty(coreServer))
                throw new Exception("Failed to get [CoreServer] from registry table.");

            return coreServer;
        }

        private static bool IsCoreMachine() {
            // The DNS lookup runs only when the database reports a core, and the host's resolved
            // name must equal CoreName exactly, ignoring case, so a short CoreName will not match
            // a fully qualified host name.
            return DBCache.db.IsCore &&
               System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).HostName.Equals(DBCache.db.CoreName, StringComparison.InvariantCultureIgnoreCase);
        }

        //Get String value from registry subkey
        public static string GetStringFromRegistry(string strKey, string strValue, Microsoft.Win32.RegistryView regView)
        {
            string strRetVal = null;
            // A missing subkey or value yields null; a value that is not a string fails the cast
            // and is also returned as null through the catch.
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, regView);
            try
            {
                regKey = regKey.OpenSubKey(strKey);
                if (regKey != null)
                    strRetVal = (string)regKey.GetValue(strValue);
            }
            catch
            {
                return null;
            }
            return strRetVal;
        }

        /// <summary>
        /// Reads LdmainPath from the Setup key, trying the 64-bit view before the 32-bit one, and
        /// throws if neither has a value.
        /// </summary>
        public static string GetManagementSuitePath()
        {
            string suitePath = string.Empty;
            string regKey = @"SOFTWARE\CyviVia\ManagementSuite\Setup";
            string regValue = "LdmainPath";
            suitePath = GetStringFromRegistry(regKey, regValue, Microsoft.Win32.RegistryView.Registry64);
            if (string.IsNullOrEmpty(suitePath))
            {
                suitePath = GetStringFromRegistry(regKey, regValue, Microsoft.Win32.RegistryView.Registry32);
            }
            if (string.IsNullOrEmpty(suitePath))
                throw new Exception(@"Failed to get ManagementSuite path from registry");

            return suitePath;
        }

        /// <summary>
        /// Reads the location from the Office 365 registry keys.  
        /// If a location is provided (and valid) we return it.
        /// If the location is not valid we attempt to create the directory and return if that succeeds.
        /// If both of those fail we return null
        /// </summary>
        /// <returns>The override location or null if none is defined</returns>
        private static string ReadAndCreateOfficeDownloadLocation() {
            // RegistryView.Default follows the process bitness, so a 32-bit process reads the same
            // view twice. Every path getter calls this on each access, so the registry read and
            // any directory creation repeat each time.
            string overrideLocation = Utility.GetStringFromRegistry(@"SOFTWARE\CyviVia\managementsuite\Patch", "Office365Location", Microsoft.Win32.RegistryView.Default);

            if (string.IsNullOrEmpty(overrideLocation)) {
                overrideLocation = Utility.GetStringFromRegistry(@"SOFTWARE\CyviVia\managementsuite\Patch", "Office365Location", Microsoft.Win32.RegistryView.Registry32);
            }
            if (string.IsNullOrEmpty(overrideLocation)) {
                return null;
            }

            // if the location exists... return it
            if (Directory.Exists(overrideLocation)) {
                return overrideLocation;
            }

            // the location doesn't exist.  Lets try to create it.
            try {
                // A failed creation returns null, which sends callers back to the core-based paths
                // instead of throwing.
                Directory.CreateDirectory(overrideLocation);
            }
            catch (Exception) {
                return null;
            }
            return overrideLocation;
        }
    }
}
