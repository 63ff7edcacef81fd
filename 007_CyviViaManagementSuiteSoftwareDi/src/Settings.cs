using System;
using System.Collections;
using System.Text;
using System.Net;
using System.Net.Sockets;

using Microsoft.Win32;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Console, core and scheduler settings read from the registry and the key value store.
	/// </summary>
	public class Settings
	{
		
		#region constants

        protected const string CyviviaKey = @"Software\Cyvivia\ManagementSuite\WinConsole";
        protected const string CyviViaCoreKey = @"Software\Cyvivia\ManagementSuite\Core";
        protected const string TaskRefreshIntervalSeconds = "TaskRefreshIntervalSeconds";
        protected const int DefaultTaskRefreshIntervalSeconds = 30;
        protected const int DefaultTaskRefreshIntervalSecondsOffCore = 60;
        protected const string TaskAutoRefreshIntervalSeconds = "TaskAutoRefreshIntervalSeconds";
        protected const int DefaultTaskAutoRefreshIntervalSeconds = 900;

        protected const string DecodeCodePageOverride = "DecodeCodePageOverride";
        protected const string DefaultDecodeCodePageOverride = "";

		protected const string _agentConfigApp = "Agent Configuration";
		protected const string _coreNameKey = "Core Name";
		protected const string _coreIPAddress = "Core IP Address";

		#endregion 

		#region settings and defaults for settings

        protected const string _globalSchedulerApplication = "Scheduler.GlobalScheduler";
        protected const string _remoteTaskFreqKey = "RemoteTaskStatusCheck";
        protected const string _localTaskFreqKey = "LocalTaskStatusCheck";
        protected const string _cancelCheckFrequency = "CancelCheckFrequency";
        protected const string _taskUpdateFreqKey = "TaskProcessingUpdateFrequency";
        protected const string _taskProcessingTimeoutFreqKey = "TaskProcessingTimeout";
        protected const string _coreHttpPort = "CoreHttpPort";
		protected const int _defaultRemoteFreq = 120;
		protected const int _defaultLocalFreq = 10;
		protected const int _defaultCancelCheckFreq = 15;
		protected const int _taskUpdateFreqDefault = 420;
        protected const int _taskProcessingTimeoutDefault = 1200;
		protected const int _defaultHttpPort = 80;
		protected const string _proxyDeletesPmfKey = "ProxyDeletesPmfFile";
		protected const string _skeletonDeletesPmfKey = "SkeletonDeletesPmfFile";
        protected const string _resolveCanonicalNames = "ResolveCanonicalNamesForLDAP";
        protected const string _verboseLogging = "VerboseLogging";

        protected const string _keepApmCmdLines = "KeepLegacyApmCommandLines";
        protected const string _restoreMigratedApmLdapStatus = "RestoreApmLdapStatusInformation";

        protected const string _queryResolutionApp = "Scheduler.QueryResolution";
        protected const string _queryResolutionThreadPool = "QueryResolutionThreadPool";
        protected const string _queryResolutionMaxThreads = "QueryResolutionMaxThreads";
        protected const int _queryResolutionThreadPoolDefault = 0;
        protected const int _queryResolutionMaxThreadsDefault = 4;

        private static Hashtable _keyValueCache = new Hashtable();
		#endregion 

		/// <summary>
		/// Find the value associated with a particular setting, creating
		/// it if it does not exist
		/// </summary>
		/// <param name="hive">The RegistryKey hive under which to find the value</param>
		/// <param name="subKey">The subkey under hive where the value is stored</param>
		/// <param name="valueName">the name of the value to create or retrieve</param>
		/// <param name="defaultValue">the default value to return if the value
		///  needed to be created</param>
		/// <returns>Returns the value stored under registry key hive\subKey\valueName
		/// if it exists, or a value given by defaultValue</returns>
		public static object GetValue(RegistryKey hive, string subKey, string valueName,
			object defaultValue)
		{
			// CreateSubKey opens the key, or creates it if it is absent, so reading a setting can
			// also create its registry key.
			RegistryKey regkey = hive.CreateSubKey(subKey);
			if(regkey == null)
			{
				return defaultValue;
			}
			object ret = regkey.GetValue(valueName);
			// A missing value is written back with the default, so later reads and anyone editing
			// the registry see the value in use.
			if(ret == null)
			{
				// The default is written under whatever registry type its runtime type maps to; an
				// int becomes a DWORD, and a string becomes a string.
				regkey.SetValue(valueName, defaultValue);
				ret = defaultValue;
			}
			// The key is not closed on the early return or if SetValue throws.
			regkey.Close();
			return ret;
		}
		

		/// <summary>
		/// returns the task refresh intervalin seconds.
		/// </summary>
		public static int GetTaskRefreshInterval 
		{
			get 
			{
                // The default depends on where the console runs: 30 seconds on the core and 60
                // seconds elsewhere. It is only used when the registry value does not exist yet.
                int defaultRefreshInterval = ((Database.Database)DBCache.db).IsCore ?
                    DefaultTaskRefreshIntervalSeconds : DefaultTaskRefreshIntervalSecondsOffCore;
				// The cast to int throws if an existing value is not a DWORD, for example a value
				// stored as a string.
				return (int)GetValue(Registry.CurrentUser, CyviviaKey, TaskRefreshIntervalSeconds, defaultRefreshInterval);
			}
		}

        /// <summary>
        /// get task autofresh interval in seconds
        /// </summary>
        public static int GetTaskAutoRefreshInterval
        {
            get
            {
                return (int)GetValue(Registry.CurrentUser, CyviviaKey, 
                    TaskAutoRefreshIntervalSeconds, DefaultTaskAutoRefreshIntervalSeconds);
            }
        }

		/// <summary>
		/// Returns the code page override stored in the registry.  This is
		/// used when decoding script arguments.
		/// </summary>
		/// <returns>the code page override stored in the registry, or an empty string</returns>
		public static string GetDecodeCodePageOverride()
		{
			string str = "";
			try
			{
				// This is read from LocalMachine, unlike the refresh intervals, which are
				// per-user. Creating the key or value there can be refused, and that case is
				// handled as "no override".
				str = (string)GetValue(Registry.LocalMachine, CyviviaKey, DecodeCodePageOverride,
					"");
			}
			catch (System.UnauthorizedAccessException)
			{
				str = "";
			}
			return str;
		}

		/// <summary>
		/// Gets the core name from the cache
		/// </summary>
		public static string CoreName
		{
			get 
			{
                return ((Database.Database)DBCache.db).CoreName;
			}
		}

		/// <summary>
		/// get the core IP address 
		/// </summary>
		/// <param name="core">the core hostname</param>
		/// <returns>the ip address</returns>
		protected static string CoreIPAddress(string core)
		{
			try
			{
				KeyValue.KeyValue kv = new CyviVia.ManagementSuite.KeyValue.KeyValue();
				// An address set explicitly in the key/value store wins over DNS. A missing key,
				// or an empty value, falls through to a DNS lookup.
				string address = kv.GetStringValue2(DBCache.idb, _agentConfigApp, _coreIPAddress);
				if (!string.IsNullOrEmpty(address))
				{
					return address;
				}
			}
			catch (KeyValueException)
			{
			}		
		
			// Exceptions from the DNS lookup, such as an unknown host, are not caught here.
			IPHostEntry entry = Dns.GetHostEntry(core);
			foreach (IPAddress addr in entry.AddressList)
			{
				// Only the first IPv4 address is taken. The check compares enum names, and this
				// works because AddressFamily.InterNetwork and ProtocolFamily.InterNetwork share
				// the same name.
				if (addr.AddressFamily.ToString() == 
					ProtocolFamily.InterNetwork.ToString())
				{
					return addr.ToString();
				}
			}
			// With no IPv4 address, the result is empty, so CoreNameAndIPAddress ends in a bare
			// colon, for example "core1:".
			return "";
		}

		/// <summary>
		/// Get the core name entered into the settings
		/// </summary>
		public static string CoreNameAndIPAddress
		{
			get 
			{
				string core = CoreName;
				return core + ":" + CoreIPAddress(core);
			}
		}

		/// <summary>
		/// get a suitable name for this core to be used in a base64 file name
		/// </summary>
		public static string CoreNameForFileName
		{
			get
			{
				return FileNameFromCore(CoreName);
			}
		}

		/// <summary>
		/// Get a suitable base-64 core name for file names
		/// </summary>
		/// <param name="core">the core name</param>
		/// <returns>filename suitable string</returns>
		protected static string FileNameFromCore(string core)
		{
			// The name is round-tripped through UTF-8 bytes and ASCII. Any non-ASCII character
			// comes back as '?', so the round trip matches the original only for pure-ASCII names,
			// which are then used unchanged.
			string s = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.UTF8.GetBytes(core));
			if (s.CompareTo(core) == 0)
			{
				return core;
			}
			else
			{
				// The name is encoded with ASCII, so non-ASCII characters become '?' before the
				// base64 step, and different names can end up with the same file name.
				string b64name = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(core));
				
				// "fix up" the base64 stuff
				b64name = b64name.Replace("=","");
				// '+' and '/' are not usable in file names, so they become '.' and '-'. Padding is
				// dropped, so the result cannot be decoded without first restoring the '='
				// padding.
				b64name = b64name.Replace("+",".");
				b64name = b64name.Replace("/","-");

				return b64name;
			}
		}

        /// <summary>
        /// This builds a local cache of key value pairs and returns an integer value
        /// </summary>
        /// <param name="application">KeyValue section</param>
        /// <param name="key">KeyValue key</param>
        /// <param name="defaultValue">In case key does not exist</param>
        /// <returns>integer value</returns>
        protected static int GetCachedKeyValueInteger(string application, string key, int defaultValue)
        {
            // Entries stay cached for the life of the process, so a changed value in the store is
            // not seen until restart. The Hashtable is not locked, so concurrent first reads may
            // both query the store.
            string hashKey = application + "|" + key;
            if (!_keyValueCache.Contains(hashKey))
            {
                _keyValueCache[hashKey] = GetKeyValueInteger(application, key, defaultValue);
            }
            return Convert.ToInt32(_keyValueCache[hashKey]);
        }

		/// <summary>
		/// Query an integer key value pair
		/// </summary>
		protected static int GetKeyValueInteger(string application, string key, int defaultValue)
		{
			try 
			{
				KeyValue.KeyValue kv = new CyviVia.ManagementSuite.KeyValue.KeyValue();
				// Only a KeyValueException gives the default; other failures reach the caller.
				return kv.GetIntValue2(DBCache.idb, application, key);
			}
			catch (KeyValueException)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// get the global scheduler remote task check frequency
		/// </summary>
		public static int GetGlobalSchedulerRemoteTaskCheckFreq
		{
			get
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _remoteTaskFreqKey, 
					_defaultRemoteFreq);
			}
		}

		/// <summary>
		/// Get the global scheduler local task check frequency
		/// </summary>
		public static int GetGlobalSchedulerLocalTaskCheckFreq
		{
			get
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _localTaskFreqKey, 
					_defaultLocalFreq);
			}
		}

		/// <summary>
		/// get the global scheduler cancel check frequency
		/// </summary>
		public static int GetGlobalSchedulerTaskCanceledCheckFreq
		{
			get
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _cancelCheckFrequency,
					_defaultCancelCheckFreq);
			}
		}

		/// <summary>
		/// Get the global scheduler task processing update frequency
		/// </summary>
		public static int GetTaskProcessingUpdateFrequency
		{
			get
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _taskUpdateFreqKey, 
					_taskUpdateFreqDefault);
			}
		}

        /// <summary>
        /// Get the global task processing timeout
        /// </summary>
        public static int GetTaskProcessingTimeout
        {
            get
            {
                return GetKeyValueInteger(_globalSchedulerApplication, _taskProcessingTimeoutFreqKey,
                    _taskProcessingTimeoutDefault);
            }
        }

		/// <summary>
		/// Get the HTTP port for the global scheduler
		/// </summary>
		public static int GetGlobalSchedulerHttpPort
		{
			get 
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _coreHttpPort,
					_defaultHttpPort);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the proxy deletes the pmf file
		/// </summary>
		public static bool ProxyDeletesPmf
		{
			get 
			{
				// Like the other flags, any nonzero stored integer means true, and a missing key
				// means false.
				return GetKeyValueInteger(_globalSchedulerApplication, _proxyDeletesPmfKey, 0) !=
					0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the skeleton deletes the pmf file
		/// </summary>
		public static bool SkeletonDeletesPmf
		{
			get 
			{
				return GetKeyValueInteger(_globalSchedulerApplication, _skeletonDeletesPmfKey, 0) !=
					0;
			}
		}

        /// <summary>
        /// Get thet global scheduler resolve canonical names setting
        /// </summary>
        public static bool ResolveCanonicalNames
        {
            get
            {
                return GetKeyValueInteger(_globalSchedulerApplication, _resolveCanonicalNames, 0) !=
                    0;
            }
        }

        /// <summary>
        /// Is verbose log level set?
        /// </summary>
        public static bool IsVerboseLoggingEnabled
        {
            get
            {
                return GetKeyValueInteger(_globalSchedulerApplication, _verboseLogging, 0) != 0;
            }
        }

        /// <summary>
        /// Are generation APM command lines being kept, or ~cmd files generated
        /// </summary>
        public static bool ClearApmLegacyCmdLines
        {
            get
            {
                // The sense is inverted: true, meaning clear the command lines, when the "keep"
                // key is 0 or missing.
                return GetKeyValueInteger(_globalSchedulerApplication, _keepApmCmdLines, 0) == 0;
            }
        }

        /// <summary>
        /// Whether the ldap status should be cleared, or the migrated information should be used
        /// </summary>
        public static bool RestoreApmLdapStatusInformation
        {
            get
            {
                return GetCachedKeyValueInteger(_globalSchedulerApplication, _restoreMigratedApmLdapStatus, 0) != 0;
            }
        }


        /// <summary>
        /// Whether or not to use our managed thread pool for query resolution
        /// </summary>
        public static bool UseThreadPoolForQueryResolution
        {
            get
            {
                return GetCachedKeyValueInteger(_queryResolutionApp, _queryResolutionThreadPool, _queryResolutionThreadPoolDefault) != 0;
            }
        }

        /// <summary>
        /// How big the thread pool is
        /// </summary>
        public static int QueryResolutionThreadPoolSize
        {
            get
            {
                return GetCachedKeyValueInteger(_queryResolutionApp, _queryResolutionMaxThreads, _queryResolutionMaxThreadsDefault);
            }
        }


        /// <summary>
        /// Calculate an adjusted thread count for number of tasks.  This allots extra threads
        /// if there are not enough threads for each task.
        /// Formula: iSequenceLength / thread pool size + 1
        /// </summary>
        /// <param name="iSequenceLength">number of tasks to process</param>
        /// <returns>adjusted thread count</returns>
        public static int AdjustedThreadCount(int iSequenceLength)
        {
            // With the pool disabled, or with no tasks, one thread is used.
            if (!UseThreadPoolForQueryResolution || iSequenceLength < 1)
                return 1;
            // A pool size below 1 would mean dividing by zero or by a negative number, so one
            // thread is used instead.
            if (Settings.QueryResolutionThreadPoolSize < 1)
                return 1;
            // Integer division plus one. For example, 10 tasks with a pool size of 4 gives 10/4 +
            // 1 = 3, and 3 tasks with a pool size of 4 gives 0 + 1 = 1.
            return (iSequenceLength / Settings.QueryResolutionThreadPoolSize) + 1;
            
        }
	}
}
