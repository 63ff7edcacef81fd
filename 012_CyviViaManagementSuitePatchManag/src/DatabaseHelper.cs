/*
 * Exposes the shared cached database handle and four settings stored as integer key-value entries
 * under one application name. Each setting property creates a KeyValue object on every access and
 * reads or writes through GetIntValue2 or SetIntValue2 against DBCache.idb, while Database,
 * CoreName and ExecuteDataTable go through DBCache.db. Boolean settings are stored as integers and
 * converted on the way in and out. A read that throws returns a fixed default, and a write that
 * throws is caught with nothing reported, so callers cannot tell whether a save took effect.
 */
using System;
using System.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class DatabaseHelper
    {
        /// <summary>
        /// The helper keeps no connection of its own; every instance returns the same cached
        /// object, so state on it is shared.
        /// </summary>
        public CyviViaDatabase Database
        {
            get { return DBCache.db; }
        }

		public DatabaseHelper()
		{
		}

		/// <summary>
		/// The SQL text is handed to the cached database unchanged.
		/// </summary>
		public DataTable ExecuteDataTable(String sql)
		{
			return DBCache.db.ExecuteDataTable(sql);
		}
        /// <summary>
        /// All four settings share this application name; the strings below are the per-setting
        /// keys beneath it.
        /// </summary>
        static string databaseApplicationName = "Lta";
        static string database8021xEAPid = "8021xEAPid";
        static string databaseUseLtaRadiusProxy = "UseLtaRadiusProxy";
        static string database8021xEnableRadiusServer = "8021xEnableRadiusServer";
        static string databaseConnectUsingProxy = "ConnectUsingProxy";
        public string CoreName
        {
            get { return DBCache.db.CoreName; }
        }

        /// <summary>
        /// Reads and writes build a new KeyValue each time, so nothing is cached between calls.
        /// </summary>
        public int EAPid8021x
        {
            get
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    return kv.GetIntValue2(DBCache.idb, databaseApplicationName, database8021xEAPid);
                }
                catch
                {
                    // Returned when the read throws, for example if the entry or the database is
                    // unavailable.
                    return 115;
                }   
            }
            set
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    kv.SetIntValue2(DBCache.idb, databaseApplicationName, database8021xEAPid, value);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean on the stored integer maps 0 to false and any nonzero value to true,
        /// so 2 also reads as true.
        /// </summary>
        public bool RadiusProxyUseProxy
        {
            get
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    return Convert.ToBoolean(kv.GetIntValue2(DBCache.idb, databaseApplicationName, databaseUseLtaRadiusProxy));
                }
                catch
                {
                    // Unlike the other two boolean settings, this one falls back to true when it
                    // cannot be read.
                    return true;
                }
            }
            set
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    // Convert.ToInt32 stores true as 1 and false as 0.
                    kv.SetIntValue2(DBCache.idb, databaseApplicationName, databaseUseLtaRadiusProxy, Convert.ToInt32(value));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same read/convert/write pattern as RadiusProxyUseProxy, but defaults to false on a
        /// failed read.
        /// </summary>
        public bool EnableRadiusServer8021x
        {
            get
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    return Convert.ToBoolean(kv.GetIntValue2(DBCache.idb, databaseApplicationName, database8021xEnableRadiusServer));
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    kv.SetIntValue2(DBCache.idb, databaseApplicationName, database8021xEnableRadiusServer, Convert.ToInt32(value));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Defaults to false on a failed read; write failures are caught with no effect on the
        /// caller.
        /// </summary>
        public bool ConnectUsingProxy
        {
            get
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    return Convert.ToBoolean(kv.GetIntValue2(DBCache.idb, databaseApplicationName, databaseConnectUsingProxy));
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                try
                {
                    KeyValue.KeyValue kv = new KeyValue.KeyValue();
                    kv.SetIntValue2(DBCache.idb, databaseApplicationName, databaseConnectUsingProxy, Convert.ToInt32(value));
                }
                catch
                {
                }
            }
        }

    }
}
