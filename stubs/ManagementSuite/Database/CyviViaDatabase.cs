// Stand-in for the suite's core database access point: the database file comes from the setting SECURITY_CORE_DB.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace CyviVia.ManagementSuite.Database
{
    public class CyviViaDatabase : Database
    {
        static string openedConnectionString;
        static CyviViaDatabase cached;

        Dal dal;

        CyviViaDatabase(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The database's inventory query layer.</summary>
        public Dal IDal
        {
            get { return dal ?? (dal = new Dal(this)); }
        }

        /// <summary>The name the console shows for a column of an inventory table (here: the column's own name).</summary>
        public string GetLocalizedDALAttributeName(string table, string column)
        {
            return column;
        }

        /// <summary>
        /// The connection that Open set, else the core database: the file the environment variable
        /// SECURITY_CORE_DB names, by default Security/core.db under the user's application data.
        /// </summary>
        static string CurrentConnectionString
        {
            get
            {
                if (openedConnectionString != null)
                    return openedConnectionString;
                string file = Environment.GetEnvironmentVariable("SECURITY_CORE_DB");
                if (string.IsNullOrEmpty(file))
                    file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Security", "core.db");
                return new SqliteConnectionStringBuilder { DataSource = file }.ToString();
            }
        }

        /// <summary>
        /// The process's shared database object.
        /// </summary>
        public static CyviViaDatabase Get()
        {
            string connectionString = CurrentConnectionString;
            CyviViaDatabase database = cached;
            if (database == null || database.ConnectionString != connectionString)
                cached = database = new CyviViaDatabase(connectionString);
            return database;
        }

        /// <summary>
        /// A database object of the caller's own, to dispose.
        /// </summary>
        public static CyviViaDatabase GetFresh()
        {
            return new CyviViaDatabase(CurrentConnectionString);
        }

        /// <summary>
        /// Points every later Get and GetFresh at the given database until Close.
        /// </summary>
        public static void Open(string connectionString)
        {
            openedConnectionString = connectionString;
        }

        public static void Close()
        {
            openedConnectionString = null;
        }
    }
}
