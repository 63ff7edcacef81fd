// Stand-in for the suite's per-process cache of the core database and of the console user's data.
using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.Database
{
    public static class DBCache
    {
        static readonly Dictionary<string, KeyValuePair<DateTime, object>> coreData = new Dictionary<string, KeyValuePair<DateTime, object>>();

        public static CyviViaDatabase db
        {
            get { return CyviViaDatabase.Get(); }
        }

        /// <summary>
        /// The database as the key/value store takes it: the same core database.
        /// </summary>
        public static CyviViaDatabase idb
        {
            get { return CyviViaDatabase.Get(); }
        }

        /// <summary>The core database's inventory query layer.</summary>
        public static IDALLib.IIDALRecordset IDAL
        {
            get { return db.IDal; }
        }

        public static CyviViaDatabase GetFresh()
        {
            return CyviViaDatabase.GetFresh();
        }

        public static string CurrentUserName
        {
            get { return Environment.UserName; }
        }

        /// <summary>
        /// Items the console keeps for the signed-in user while it runs.
        /// </summary>
        public static Dictionary<string, object> UserData { get; } = new Dictionary<string, object>();

        public static T GetUserDataItem<T>(string key)
        {
            object item;
            return UserData.TryGetValue(key, out item) && item is T ? (T)item : default(T);
        }

        /// <summary>
        /// A value of the core, loaded again once it is older than the given number of seconds.
        /// </summary>
        public static T GetCoreDataItem<T>(string key, Func<T> load, int seconds)
        {
            lock (coreData)
            {
                KeyValuePair<DateTime, object> item;
                if (!coreData.TryGetValue(key, out item) || item.Key < DateTime.Now)
                {
                    item = new KeyValuePair<DateTime, object>(DateTime.Now.AddSeconds(seconds), load());
                    coreData[key] = item;
                }
                return (T)item.Value;
            }
        }
    }
}
