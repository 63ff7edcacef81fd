// Stand-in for the patch business layer's global state: licence flags (asked of the console's licence server, which
// refuses), the console user's current filter, scope and definition type, core-wide settings and file helpers.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// Holds static state that the console shares. Each IsLicensed flag asks the licence manager
    /// given to SetLicenseManager, or else Global.LicenseManager, with the product version, and is
    /// false when neither exists. Initialize takes the user ID and core name, alongside the user's
    /// current filter, scope and definition type. Integer settings are read and written by name
    /// through PatchSettings. The two RequireEditPublic flags are cached in nullable fields after
    /// their first read, updated on set, and cleared by Initialize(true) or the _forceReload
    /// getters. ShouldWarnForOldGatherHistoryData truncates the days since the newest PatchHistory
    /// ActionDate and compares them with GatherHistoryWarningDays, 7 by default: 10.5 days gives
    /// 10, while 5 days gives 0. The spyware counts stay null until InitializeSpywareDefInfo counts
    /// Vulnerability and Patch rows and reads the stored item counts.
    /// </summary>
    public static class GlobalBiz
    {
        private static LicenseManager _licenseManager;

        public static string ProductVersion
        {
            get { return "2024.3"; }
        }

        public static void SetLicenseManager(LicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        /// <summary>Asks the licence server the console handed in (else the console's own) for the module.</summary>
        public static bool IsLicensed(string module)
        {
            LicenseManager manager = _licenseManager ?? Global.LicenseManager;
            return manager != null && manager.GetLicense(module, ProductVersion).IsAuthorized;
        }

        public static bool PatchManagerIsLicensed { get { return IsLicensed("PatchManager"); } }
        public static bool SecurityManagerIsLicensed { get { return IsLicensed("SecurityManager"); } }
        public static bool AVIsLicensed { get { return IsLicensed("AV"); } }
        public static bool CyviViaAVIsLicensed { get { return IsLicensed("CyviViaAV"); } }
        public static bool QuameniaAVBDSubscriptionIsLicensed { get { return IsLicensed("QuameniaAVBDSubscription"); } }
        public static bool BlockerIsLicensed { get { return IsLicensed("Blocker"); } }
        public static bool CustomDefinitionIsLicensed { get { return IsLicensed("CustomDefinition"); } }
        public static bool CyviViaFirewallIsLicensed { get { return IsLicensed("CyviViaFirewall"); } }
        public static bool DeviceControlIsLicensed { get { return IsLicensed("DeviceControl"); } }
        public static bool DriversIsLicensed { get { return IsLicensed("Drivers"); } }
        public static bool FDCCIsLicensed { get { return IsLicensed("FDCC"); } }
        public static bool HipsIsLicensed { get { return IsLicensed("HIPS"); } }
        public static bool LDDAIsLicensed { get { return IsLicensed("LDDA"); } }
        public static bool SLMIsLicensed { get { return IsLicensed("SLM"); } }
        public static bool SWPackageIsLicensed { get { return IsLicensed("SWPackage"); } }
        public static bool SoftwareIsLicensed { get { return IsLicensed("Software"); } }
        public static bool SpywareIsLicensed { get { return IsLicensed("Spyware"); } }
        public static bool WindowsFirewallIsLicensed { get { return IsLicensed("WindowsFirewall"); } }

        /// <summary>Takes the console user and core for the tools that follow; with reload, the settings again.</summary>
        public static void Initialize(bool reload)
        {
            UserID = DBConsoleUser.CurrentUser.ID;
            CoreName = DBCache.db.CoreName;
            if (reload)
            {
                _requireEditPublicToEditDefinitions = null;
                _requireEditPublicToImportDefinitions = null;
            }
        }

        public static int UserID { get; set; }

        /// <summary>The agent settings of a kind the console offers to choose from.</summary>
        public static ArrayList GetSelectedBehaviors(int behaviorType)
        {
            return AgentBehavior.GetBehaviors(behaviorType) ?? new ArrayList();
        }
        public static string CoreName { get; set; }

        /// <summary>The definition filter, scope and definition type the console user has chosen (0: none).</summary>
        public static int CurrentFilterIdn { get; set; }
        public static int CurrentScopeIdn { get; set; }
        public static VulnerabilityType CurrentVulType { get; set; } = VulnerabilityType.ALL;

        /// <summary>The definition filter chosen (CurrentFilterIdn), or the "all items" entry when none.</summary>
        public static ViewFilter CurrentActiveFilter
        {
            get { return (CurrentFilterIdn > 0 ? ViewFilter.Load(CurrentFilterIdn) : null) ?? ViewFilter.AllItems; }
        }

        public static string LDLogon
        {
            get
            {
                string path = DBCache.db.LDLogonPath;
                return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
            }
        }

        public static bool IsCoreServer()
        {
            return DBCache.db.IsCore;
        }

        public static string GetCoreVersionFromRegistry()
        {
            return DBCache.db.CoreVersion;
        }

        public static string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        public static byte[] GetFileContents(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static byte[] DecompressBytes(byte[] bytes)
        {
            using (var input = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        public static object DeserializeObjectFromFile(string fileName, Type type)
        {
            using (FileStream stream = File.OpenRead(fileName))
                return new XmlSerializer(type).Deserialize(stream);
        }

        public static void SerializeObjectToFile(object value, string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                new XmlSerializer(value.GetType()).Serialize(stream, value);
        }

        public static string GetOptionalRowStringValue(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return null;
            return row[column].ToString().Trim();
        }

        public static int GetOptionalRowIntValue(DataRow row, string column, int defaultValue)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return defaultValue;
            return Convert.ToInt32(row[column]);
        }

        // Core-wide settings, kept by name in the PatchSettings table.
        private static void SetSetting(string name, int value)
        {
            PatchSettings.SetIntValue(name, value);
        }

        private static int GetIntSetting(string name, int defaultValue)
        {
            return PatchSettings.GetIntValue(name, defaultValue);
        }

        /// <summary>1 when the core does not retry autofix repairs, else 0.</summary>
        public static int GetAutofixSettings()
        {
            return GetIntSetting("AutofixDisabled", 0);
        }

        public static void SetAutofixSettings(bool disabled)
        {
            SetSetting("AutofixDisabled", disabled ? 1 : 0);
        }

        /// <summary>How often an autofix repair is tried on a device; -1 without limit.</summary>
        public static int GetMaxAutofixTries()
        {
            return GetIntSetting("MaxAutofixTries", -1);
        }

        public static void SetMaxAutofixTries(int tries)
        {
            SetSetting("MaxAutofixTries", tries);
        }

        public static bool GetShowAlertAtLogin(string userName)
        {
            return GetIntSetting("ShowAlertAtLogin:" + userName, 1) != 0;
        }

        public static void SetShowAlertAtLogin(string userName, bool show)
        {
            SetSetting("ShowAlertAtLogin:" + userName, show ? 1 : 0);
        }

        private static bool? _requireEditPublicToEditDefinitions;
        private static bool? _requireEditPublicToImportDefinitions;

        public static bool RequireEditPublicToEditDefinitions
        {
            get
            {
                if (_requireEditPublicToEditDefinitions == null)
                    _requireEditPublicToEditDefinitions = GetIntSetting("RequireEditPublicToEditDefinitions", 0) != 0;
                return _requireEditPublicToEditDefinitions.Value;
            }
            set
            {
                SetSetting("RequireEditPublicToEditDefinitions", value ? 1 : 0);
                _requireEditPublicToEditDefinitions = value;
            }
        }

        public static bool RequireEditPublicToEditDefinitions_forceReload
        {
            get
            {
                _requireEditPublicToEditDefinitions = null;
                return RequireEditPublicToEditDefinitions;
            }
        }

        public static bool RequireEditPublicToImportDefinitions
        {
            get
            {
                if (_requireEditPublicToImportDefinitions == null)
                    _requireEditPublicToImportDefinitions = GetIntSetting("RequireEditPublicToImportDefinitions", 0) != 0;
                return _requireEditPublicToImportDefinitions.Value;
            }
            set
            {
                SetSetting("RequireEditPublicToImportDefinitions", value ? 1 : 0);
                _requireEditPublicToImportDefinitions = value;
            }
        }

        public static bool RequireEditPublicToImportDefinitions_forceReload
        {
            get
            {
                _requireEditPublicToImportDefinitions = null;
                return RequireEditPublicToImportDefinitions;
            }
        }

        /// <summary>
        /// Days since the patch history was last gathered when that is more than the console warns about, else 0;
        /// setting 0 stops the warning.
        /// </summary>
        public static int ShouldWarnForOldGatherHistoryData
        {
            get
            {
                if (GetIntSetting("WarnForOldGatherHistoryData", 1) == 0)
                    return 0;
                DataRow row = DBCache.db.ExecuteRowP("SELECT MAX(ActionDate) AS LastDate FROM PatchHistory");
                if (row == null || row["LastDate"] == DBNull.Value)
                    return 0;
                int days = (int)(DateTime.Now - Convert.ToDateTime(row["LastDate"])).TotalDays;
                return days > GetIntSetting("GatherHistoryWarningDays", 7) ? days : 0;
            }
            set { SetSetting("WarnForOldGatherHistoryData", value); }
        }

        // Counts of the spyware definitions' detection items, shown by the spyware definition information dialog;
        // null until InitializeSpywareDefInfo counts them (a definition download clears them).
        public static string SpywareFamilyCount { get; set; }
        public static string SpywareSignatureCount { get; set; }
        public static string SpywareDeepRegistryCount { get; set; }
        public static string SpywareFileHashCount { get; set; }
        public static string SpywareFileNameCount { get; set; }
        public static string SpywareFolderCount { get; set; }
        public static string SpywareHostCount { get; set; }
        public static string SpywareProcessCount { get; set; }
        public static string SpywareRegistryCount { get; set; }

        public static bool SpywareCountsNeedInitialization
        {
            get { return SpywareFamilyCount == null || SpywareSignatureCount == null; }
        }

        /// <summary>
        /// Counts the core's spyware definitions (families) and their detection rules (signatures), and each kind of
        /// detection item the definition download recorded.
        /// </summary>
        public static void InitializeSpywareDefInfo(string coreName)
        {
            int spyware = (int)VulnerabilityType.SPYWARE;
            SpywareFamilyCount = DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM Vulnerability WHERE Type = ?", spyware).ToString();
            SpywareSignatureCount = DBCache.db.ExecuteScalarP(
                "SELECT COUNT(*) FROM Patch p, Vulnerability v WHERE p.Vulnerability_Idn = v.Vulnerability_Idn AND v.Type = ?", spyware).ToString();
            SpywareDeepRegistryCount = GetIntSetting("SpywareDeepRegistryCount", 0).ToString();
            SpywareFileHashCount = GetIntSetting("SpywareFileHashCount", 0).ToString();
            SpywareFileNameCount = GetIntSetting("SpywareFileNameCount", 0).ToString();
            SpywareFolderCount = GetIntSetting("SpywareFolderCount", 0).ToString();
            SpywareHostCount = GetIntSetting("SpywareHostCount", 0).ToString();
            SpywareProcessCount = GetIntSetting("SpywareProcessCount", 0).ToString();
            SpywareRegistryCount = GetIntSetting("SpywareRegistryCount", 0).ToString();
        }

        /// <summary>The distribution task's log a device sent, kept with the task's record for that device.</summary>
        public static void SetDistributionTaskLog(int computerIdn, int taskId, string log)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM TaskMachineLog WHERE LD_TASK_IDN = ? AND Computer_Idn = ?", taskId, computerIdn);
            DBCache.db.ExecuteNonQueryP("INSERT INTO TaskMachineLog (LD_TASK_IDN, Computer_Idn, Log) VALUES (?, ?, ?)", taskId, computerIdn, log);
        }

        /// <summary>Whether the device is among the results of the saved query with that GUID.</summary>
        public static bool IsComputerInQueryResult(string queryGuid, int computerIdn)
        {
            return DBCache.db.ExecuteScalarP(
                "SELECT COUNT(*) FROM QueryResult qr, Query q WHERE q.Query_Idn = qr.Query_Idn AND q.Guid = ? AND qr.Computer_Idn = ?",
                queryGuid, computerIdn) > 0;
        }
    }
}
