using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;

using CyviVia.ManagementSuite.APM;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.SmtpEmail;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Task-wide settings kept in the settings store under one application name, each with a
    /// hard-coded fallback.
    /// </summary>
    public class TaskUtilities
    {
        private const string _defaultTaskSettingsApp = "SWDTaskSettings";
        private const string _defaultTaskMaxThreadsKey = "DefaultTaskMaxThreads";
        private const string _defaultTaskTaskOptionsKey = "DefaultTaskOptions";
        private const string _defaultApmMaintenanceDeltaKey = "DefaultApmMaintenanceDelta";
        private const string _defaultMaxPushRunTimeKey = "DefaultMaxPushRunTime";
        private const string _defaultPolicyTaskHandlerVerboseLoggingKey = "DefaultPolicyTaskHandlerVerboseLogging";
        /// <summary>
        /// Fallback values are used when a key is absent, and are then written to the store by the
        /// getters below.
        /// </summary>
        private static bool _defaultPolicyTaskHandlerVerboseLogging = false;
        private static int _defaultMaxPushRunTime = 15;
        private static int _defaultApmMaintenanceDelta = 7;
        public static int _defaultTaskMaxThreads = 64;

        /// <summary>
        /// Each read goes to the store. When the key is missing, the cached value is saved so later
        /// reads find it. The flag is stored as an integer, 0 or 1.
        /// </summary>
        public static bool DefaultPolicyTaskHandlerVerboseLogging
        {
            get
            {
                try
                {
                    if (!DBCache.db.IsRollup) _defaultPolicyTaskHandlerVerboseLogging = false;
                    // Convert.ToBoolean on an int treats any nonzero value as true.
                    _defaultPolicyTaskHandlerVerboseLogging = Convert.ToBoolean(Utilities.GetIntKeyValuePair(_defaultTaskSettingsApp, _defaultPolicyTaskHandlerVerboseLoggingKey));
                }
                catch (KeyValueException)
                {
                    // Key value pair doesn't exist in the DB, so just save what's hard coded
                    SaveValue(_defaultTaskSettingsApp, _defaultPolicyTaskHandlerVerboseLoggingKey,
                                _defaultPolicyTaskHandlerVerboseLogging);
                }
                return _defaultPolicyTaskHandlerVerboseLogging;
            }
            set
            {
                SaveValue(_defaultTaskSettingsApp, _defaultPolicyTaskHandlerVerboseLoggingKey, value);
            }
        }

        /// <summary>
        /// Same read-or-seed pattern as above, with 15 as the fallback.
        /// </summary>
        public static int DefaultMaxPushRunTime
        {
            get
            {
                try
                {
                    if (!DBCache.db.IsRollup) _defaultMaxPushRunTime = 15;
                    _defaultMaxPushRunTime = Utilities.GetIntKeyValuePair(_defaultTaskSettingsApp, _defaultMaxPushRunTimeKey);
                }
                catch (KeyValueException)
                {
                    // Key value pair doesn't exist in the DB, so just save what's hard coded.
                    SaveValue(_defaultTaskSettingsApp, _defaultMaxPushRunTimeKey, _defaultMaxPushRunTime);
                }
                return _defaultMaxPushRunTime;
            }
            set
            {
                SaveValue(_defaultTaskSettingsApp, _defaultMaxPushRunTimeKey, value);
            }
        }

        /// <summary>
        /// Same read-or-seed pattern, with 7 as the fallback.
        /// </summary>
        public static int DefaultApmMaintenanceDelta
        {
            get
            {
                try
                {
                    if (!DBCache.db.IsRollup) _defaultApmMaintenanceDelta = 7;
                    _defaultApmMaintenanceDelta = Utilities.GetIntKeyValuePair(_defaultTaskSettingsApp, _defaultApmMaintenanceDeltaKey);
                }
                catch (KeyValueException)
                {
                    // Key value pair doesn't exist in the DB, so just save what's hard coded.
                    SaveValue(_defaultTaskSettingsApp, _defaultApmMaintenanceDeltaKey, _defaultApmMaintenanceDelta);
                }
                return _defaultApmMaintenanceDelta;
            }
            set
            {
                SaveValue(_defaultTaskSettingsApp, _defaultApmMaintenanceDeltaKey, value);
            }
        }

        /// <summary>
        /// Same read-or-seed pattern, with 64 as the fallback. The backing field is public, so it
        /// can also be changed without going through the store.
        /// </summary>
        public static int DefaultTaskMaxThreads
        {
            get
            {
                try
                {
                    if (!DBCache.db.IsRollup) _defaultTaskMaxThreads = 64;
                    _defaultTaskMaxThreads = Utilities.GetIntKeyValuePair(_defaultTaskSettingsApp, _defaultTaskMaxThreadsKey);
                }
                catch (KeyValueException)
                {
                    // Key value pair doesn't exist in the DB, so just save what's hard coded
                    SaveValue(_defaultTaskSettingsApp, _defaultTaskMaxThreadsKey, _defaultTaskMaxThreads);
                }
                return _defaultTaskMaxThreads;
            }
            set
            {
                SaveValue(_defaultTaskSettingsApp, _defaultTaskMaxThreadsKey, value);
            }
        }

        private static void SaveValue(string app, string key, int iValue)
        {
            // An empty application or key name skips the save without logging.
            if (string.IsNullOrEmpty(app) || string.IsNullOrEmpty(key)) return;
            try
            {
                // Errors are logged, never rethrown, so setters and getters do not fail when the
                // store rejects a write.
                Utilities.SaveKeyValuePair(app, key, iValue);
            }
            catch (KeyValueException kEx)
            {
                RollingLog.Log("TaskUtilities.SaveValue: Got a keyvalue exception trying to save default settings, Application was: [{0}], Key was: [{1}], exception was: [{2}]", app, key, kEx.Message);
            }
            catch (Exception ex)
            {
                RollingLog.Log("TaskUtilities.SaveValue: Got an exception trying to save default settings, Application was: [{0}], Key was: [{1}], exception was: [{2}]", app, key, ex.Message);
            }
        }

        private static void SaveValue(string app, string key, bool bValue)
        {
            // true is stored as 1 and false as 0.
            SaveValue(app, key, Convert.ToInt32(bValue));
        }

        /// <summary>
        /// Method to return a formatted task name that is valid based on the current task
        /// base title.
        /// </summary>
        /// <returns>A task name with the current date and time stamp appended</returns>
        public static string GetFormattedTaskNameBasedOnPackageName(string packageName)
        {
            // Both null and empty names throw.
            if(packageName.IsNullOrEmpty())
                throw new Exception("Invalid package name.");

            // The stamp is local time, formatted for the current culture.
            string dateString = DateTime.Now.ToCultureString();

            // The name has to fit in both the Portal and CoreDebug tables, and the localized format needs extra characters,
            // so a long package name is used as it is, without the date stamp.
            if (packageName.Length >= 220)
                return packageName;

            // The localized format receives the package name as {0} and the date stamp as {1}.
            return string.Format(L10n.GetString("PackageNode.CreateUniqueTaskName"), packageName, dateString);
        }
    }

    /// <summary>
    /// Small parser to turn a string into an enum.
    /// </summary>
    /// <typeparam name="T">Enum to parse.</typeparam>
    public class EnumTypeParser<T>
    {
        /// <summary>
        /// Parse any enum type from a string.
        /// </summary>
        /// <returns>Enum value of type T or default value if string is an invalid value.</returns>
        public static T Parse(string val)
        {
            try
            {
                // Matching ignores case, and Enum.Parse also accepts numeric strings. Null or
                // unknown text yields default(T), which for an enum is the value 0 and so looks
                // the same as a real member with value 0.
                return (T)Enum.Parse(typeof(T), val, true);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// Helper class to convert each character to a escape sequence for packets
    /// going across the wire to DALSALOR tasknode.
    /// </summary>
    public class TextEscapeHelper
    {
        /// <summary>
        /// Each pair maps a raw text (ShortName) to its escaped form (EscapedName). Both directions
        /// walk the list in the same order.
        /// </summary>
        private static string Escape(string text, bool bEscape)
        {
            // Null and empty input both return an empty string.
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            List<z<string, string>> lEscapeCommands = new List<z<string, string>>
            {
                new z<string,string>("\n", "[LF]"),
                new z<string,string>("\r", "[CR]"),
                new z<string,string>("\t", "[TAB]"),
                new z<string,string>("&", "&amp;"),
                new z<string,string>("'", "[SQUOTE]"),
                new z<string,string>("\"", "[DQUOTE]")
            };

            string result = text;
            if (bEscape)
            {
                // Each Replace covers the whole string before the next pair is applied. "a\tb"
                // becomes "a[TAB]b".
                lEscapeCommands.ToList().ForEach(x => { result = result.Replace(x.ShortName, x.EscapedName); });
            }
            else
            {
                lEscapeCommands.ToList().ForEach(x => { result = result.Replace(x.EscapedName, x.ShortName); });
            }

            return result;
        }

        /// <summary>
        /// Converts everything back from Escaped text back to regular.
        /// </summary>
        /// <param name="text">Escaped text.</param>
        /// <returns>Text with unescaped characters.</returns>
        public static string UnEscapeText(string text)
        {
            return Escape(text, false);
        }

        public static string EscapeText(string text)
        {
            return Escape(text, true);
        }
    }

    /// <summary>
    /// Case-insensitive word matching; a null argument makes either method return false through the
    /// catch.
    /// </summary>
    public class StringMatchHelper
    {
        public static bool ContainsAll(string sourceString, string searchString)
        {
            try
            {
                // Split() with no arguments splits on whitespace. Repeated spaces produce empty
                // words, and every string contains the empty string, so those words always count
                // as found.
                return searchString.ToLowerInvariant().Split().All(sourceString.ToLowerInvariant().Contains);
            }
            catch
            {
                return false;
            }
        }

        public static bool ContainsAny(string sourceString, string searchString)
        {
            try
            {
                // Empty words from doubled or edge spaces are dropped before matching.
                return searchString.ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Any(sourceString.ToLowerInvariant().Contains);
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Caches which computers are mobile-only or hybrid. The lists are loaded once when Instance is
    /// first used and again only through Refresh.
    /// </summary>
    public sealed class MobileHybridSingleton
    {
        private IEnumerable<MobileHybridObject> _hybridDevices;
        private IEnumerable<MobileHybridObject> _mobileDevices;

        #region Instantiation
        /// <summary>
        /// Static initializer
        /// </summary>
        private static readonly Lazy<MobileHybridSingleton> _instance = new Lazy<MobileHybridSingleton>(() => new MobileHybridSingleton());

        /// <summary>
        /// Defines the singleton instance
        /// </summary>
        public static MobileHybridSingleton Instance
        {
            get { return _instance.Value; }
        }
        #endregion

        #region DatabaseMethods
        /// <summary>
        /// Executes the given query against the databases to return a array of MobileHybridObjects.
        /// </summary>
        /// <param name="sql">The query to run.</param>
        /// <returns></returns>
        private IEnumerable<MobileHybridObject> ExecuteQuery(string sql)
        {
            try
            {
                // The query runs now, but Select maps rows lazily, each time the list is
                // enumerated. A bad column therefore fails inside the Is* checks, which catch and
                // log it.
                return DataTableExtensions.AsEnumerable(DBCache.db.ExecuteDataTable(sql)).Select(row => new MobileHybridObject
                {
                    ID = row.GetInt("ComputerId"),
                    Authority = row.GetString("Authority"),
                    DeviceType = row.GetString("DeviceType")
                });
            }
            catch (Exception ex)
            {
                RollingLog.Log("ExecuteQuery: Failed to initialize mobile-hybrid devices, exception was: [{0}]", ex.Message);

                // On failure the list is empty, so every computer is reported as not mobile.
                return Enumerable.Empty<MobileHybridObject>();
            }
        }

        /// <summary>
        /// Queries for all mobile-only devices in the database.
        /// </summary>
        private void InitializeMobileDevices()
        {
            // Some devices show up in the MobileDevices table twice, once for MDM and once for EAS. However we only want to ignore devices
            // with a authority value of MDM otherwise they can still check into DALSALOR as usual. This would only occur for Windows Phones.
            const string sql = "select m.Computer_Idn as ComputerId, m.NotifyType as DeviceType, m.Authority as Authority from MobileDevices m with(nolock) where UPPER(m.Authority) = 'MDM'";

            _mobileDevices = this.ExecuteQuery(sql);
        }

        /// <summary>
        /// Queries for all mobile-hybrid devices in the database.
        /// </summary>
        private void InitializeHybridDevices()
        {
            // Some devices show up in the MobileDevices table twice, once for MDM and once for EAS. However we only want to ignore devices
            // with a authority value of MDM otherwise they can still check into DALSALOR as usual. This would only occur for Windows Phones.
            const string sql = "select m.Computer_Idn as ComputerId, m.Authority as Authority, m.NotifyType as DeviceType from MobileDevices m, CyviVia l with(nolock) where m.Computer_Idn = l.Computer_Idn AND UPPER(m.Authority) = 'MDM'";

            // Hybrid devices are MDM devices that also have a row in the CyviVia table joined on
            // Computer_Idn.
            _hybridDevices = this.ExecuteQuery(sql);
        }

        /// <summary>
        /// Queries for all the mobile hybrid and mobile only devices in the database.
        /// </summary>
        private void QueryMobileDevices()
        {
            this.InitializeMobileDevices();
            this.InitializeHybridDevices();
        }
        #endregion
        
        #region Logic
        /// <summary>
        /// Queries for all the mobile hybrid and only devices in the database.
        /// </summary>
        private MobileHybridSingleton()
        {
            this.QueryMobileDevices();
        }

        /// <summary>
        /// Refreshes the mobile-hybrid and mobile devices lists.
        /// </summary>
        public void Refresh()
        {
            // The lists are cleared first, so a failed requery leaves them empty rather than
            // stale.
            this._mobileDevices = Enumerable.Empty<MobileHybridObject>();
            this._hybridDevices = Enumerable.Empty<MobileHybridObject>();

            this.QueryMobileDevices();
        }

        /// <summary>
        /// Determines if the specifed computer ID is a devices is a mobile only device.
        /// </summary>
        /// <param name="iComputerID">The ComputerID to query for.</param>
        /// <returns></returns>
        public bool IsMobileDevice(int iComputerID)
        {
            try
            {
                // A linear scan over the cached rows on every call.
                return _mobileDevices.Any(md => md.ID == iComputerID);
            }
            catch (Exception ex)
            {
                RollingLog.Log("MobileHybridSingleton.IsMobileDevice: Got an exception trying to determine if computer id [{0}] is a mobile device, exception was: [{1}]", iComputerID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Determines if the specifed computer ID is a devices is a mobile only device.
        /// </summary>
        /// <param name="machine">The machine to query for.</param>
        /// <returns></returns>
        public bool IsMobileDevice(MACHINE_DATA machine)
        {
            return IsMobileDevice(machine.objid);
        }

        /// <summary>
        /// Determines if the specified computer ID is a mobile-hybrid device.
        /// </summary>
        /// <param name="iComputerID">The ComputerID to query for.</param>
        /// <returns></returns>
        public bool IsHybridDevice(int iComputerID)
        {
            try
            {
                return _hybridDevices.Any(hd => hd.ID == iComputerID);
            }
            catch (Exception ex)
            {
                RollingLog.Log("MobileHybridSingleton.IsHybridDevice: Got an exception trying to determine if computer id [{0}] is a hybrid device, exception was: [{1}]", iComputerID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Determines if the specifed computer ID is a devices is a mobile hybrid device.
        /// </summary>
        /// <param name="machine">The machine to query for.</param>
        /// <returns></returns>
        public bool IsHybridDevice(MACHINE_DATA machine)
        {
            return IsHybridDevice(machine.objid);
        }

        /// <summary>
        /// Determines if the specified computer ID is a mobile-only and not mobile-hybrid device.
        /// </summary>
        /// <param name="iComputerID">The ComputerID to query for.</param>
        /// <returns></returns>
        public bool IsMobileOnlyDevice(int iComputerID)
        {
            try
            {
                // Mobile-only means present in the MDM list and absent from the hybrid list.
                return this.IsMobileDevice(iComputerID) && !this.IsHybridDevice(iComputerID);
            }
            catch (Exception ex)
            {
                RollingLog.Log("MobileHybridSingleton.IsMobileDeviceOnly: Got an exception trying to determine if computer id [{0}] is a mobile only device, exception was: [{1}]", iComputerID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Determines if the specifed computer ID is a devices is a mobile only and not a mobile hybrid device. 
        /// </summary>
        /// <param name="machine">The machine to query for.</param>
        /// <returns></returns>
        public bool IsMobileOnlyDevice(MACHINE_DATA machine)
        {
            return IsMobileOnlyDevice(machine.objid);
        }
        #endregion
    }
    
    /// <summary>
    /// Builds the Log and LogVerbose delegates once, so callers never check the verbose flag
    /// themselves.
    /// </summary>
    public class MessageLogger
    {
        private ETask Task { get; set; }
        private int? _procId = null;

        private int ProcessId
        {
            get
            {
                // The process id is read once and cached for every later log line.
                if (!_procId.HasValue)
                    _procId = System.Diagnostics.Process.GetCurrentProcess().Id;
                
                return _procId.Value;
            }
        }

        private bool VerboseLogging { get; set; }

        public delegate void MessageLog(string logEntry, params object[] args);
        public MessageLog Log;
        public MessageLog LogVerbose;

        public MessageLogger()
        {
            // This constructor writes plain entries and drops verbose ones.
            Log = new MessageLog(delegate(string logEntry, object[] args)
            {
                RollingLog.Log(logEntry, args);
            });
            LogVerbose = new MessageLog(delegate(string logEntry, object[] args)
            {
                // Do nothing
            });
            VerboseLogging = false;

        }
        public MessageLogger(CyviVia.ManagementSuite.Data.ETask task)
        {
            Task = task;

            // This reads the settings store and may seed the key there if it is missing.
            VerboseLogging = TaskUtilities.DefaultPolicyTaskHandlerVerboseLogging;

            if (Task != null)
            {
                Log = new MessageLog(delegate(string logEntry, object[] args)
                {
                    // The caller's arguments are formatted first, then the prefix is added. Task
                    // name and ID are read when each line is written.
                    RollingLog.Log(string.Format("[Task: {0}, TaskID: {1}, ProcID: {2}] : {3}", Task.Name, Task.ID, ProcessId, string.Format(logEntry, args)));
                });
            }
            else
            {
                Log = new MessageLog(delegate(string logEntry, object[] args)
                {
                    RollingLog.Log(string.Format("[ProcID: {0}] : {1}", ProcessId, string.Format(logEntry, args)));
                });
            }
            // With verbose logging on, LogVerbose is the same delegate as Log, so it gets the same
            // prefix.
            LogVerbose = VerboseLogging ? Log : new MessageLog(delegate(string logEntry, object[] args)
            {
                // Do nothing
            });
        }
    }

    public class Win32
    {
        /// <summary>
        /// Strings are marshalled as ANSI for these entry points; characters outside the system
        /// code page are not passed through unchanged.
        /// </summary>
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean ExtractFileFromCAB(String pszFullCABPathname, String pszFileName, String pszOutputPath);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Unicode)]
        [Obsolete("There is a RtlHeapFree exception when using this method, please use GetSectionKeyNames instead")]
        public static extern string GetKeyNamesForSection(string filename, string sectionname);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern bool GetSectionKeyNames(string filename, string sectionname, StringBuilder returnedSections, Int32 returnedSectionsSize);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern int NotifyScheduler(string coreServerName);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean CreateDesktopInteractProcessNoWait(String commandLine);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean CreateDetachedProcessNoWait(String commandLine);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetAiGuid(String srcFile, StringBuilder guid);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetMsiProductCode(String srcFile, StringBuilder guid, int length);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetMsiProductVersion(String srcFile, StringBuilder version, int length);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetMsiProductALLUSERS(String srcFile, StringBuilder val, int length);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetMsiProductName(String srcFile, StringBuilder productName, int length);

        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Ansi)]
        public static extern Boolean GetMsiProductUpgradeCode(String srcFile, StringBuilder upgradeCode, int length);

        //Semaphore wrappers
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll")]
        public static extern Int64 SemaphoreCreate(Int32 slots);
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll")]
        public static extern Int32 SemaphoreWait(Int64 semaphore);
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll")]
        public static extern void SemaphoreRelease(Int64 semaphore);
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll")]
        public static extern void SemaphoreClose(Int64 semaphore);

        //PDS2 discovery wrappers
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Auto)]
        public static extern bool PDS2DiscoveryInit();
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Auto)]
        public static extern void PDS2DiscoveryTerminate();
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Auto)]
        public static extern bool PDS2DiscoverByIPStr(string ip, string guid, string macaddrList);
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Auto)]
        public static extern bool PDS2DiscoverByIP(Int32 ip, string guid, string macaddrList);
        [DllImport("CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll", CharSet = CharSet.Auto)]
        public static extern bool PDS2DiscoverByName(string name, string guid, string macaddrList);
    }
    #region Semaphore support class
    // Wrapper class for Semaphore unmanaged API's.
    public class Win32Semaphore
    {
        /// <summary>
        /// Used only inside this class to turn a zero handle into a null result from GetInstance.
        /// </summary>
        protected class SemaphoreCreateFailed : ApplicationException
        {
            public SemaphoreCreateFailed() : base("Failed to create a Seamphore") { }
        };

        public static Win32Semaphore GetInstance(int slots)
        {
            try
            {
                return new Win32Semaphore(slots);
            }
            catch (SemaphoreCreateFailed)
            {
                // Callers receive null instead of an exception when creation fails.
                return null;
            }
        }

        protected Win32Semaphore(int slots)
        {
            _semaphore = Win32.SemaphoreCreate(slots);
            if (_semaphore == 0)
            {
                throw new SemaphoreCreateFailed();
            }
        }

        public bool Wait()
        {
            int status = Win32.SemaphoreWait(_semaphore);
            // Any nonzero status counts as a successful wait.
            return (status != 0);
        }

        public void Release()
        {
            Win32.SemaphoreRelease(_semaphore);
        }

        public void Close()
        {
            Win32.SemaphoreClose(_semaphore);
            // The handle is zeroed after closing, so the object no longer holds the closed value.
            _semaphore = 0;
        }

        Int64 _semaphore;
    }
    #endregion
}
