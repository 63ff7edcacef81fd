// Stand-in for the suite's core database class: the parts' T-SQL with ? parameters, run on SQLite (TSql adapts it).
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using CyviVia.DataServices;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.Database
{
    public class Database : IDatabase, CyviVia.ManagementSuite.Data.ILDCore
    {
        static readonly object openLock = new object();
        static string hostName;
        SqliteConnection transactionConnection;
        SqliteTransaction transaction;

        static Database()
        {
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
        }

        protected Database(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public static CyviViaDatabase db
        {
            get { return DBCache.db; }
        }

        public string ConnectionString { get; }

        /// <summary>
        /// The core's name, which its web services are reached by: the setting SECURITY_CORE_NAME (for example
        /// "127.0.0.1:8080" where a core stand-in listens), else this machine's full host name.
        /// </summary>
        public string CoreName
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("SECURITY_CORE_NAME");
                if (!string.IsNullOrEmpty(setting))
                    return setting;
                if (hostName == null)
                {
                    try { hostName = Dns.GetHostEntry(Dns.GetHostName()).HostName; }
                    catch (System.Net.Sockets.SocketException) { hostName = Environment.MachineName; }
                }
                return hostName;
            }
        }

        public string CoreFQDN
        {
            get { return CoreName; }
        }

        /// <summary>
        /// The core's name without its domain.
        /// </summary>
        public string CoreShortName
        {
            get { return CoreName.Split('.')[0]; }
        }

        /// <summary>
        /// The suite's version on the core, as setup records it in the registry (Setup\Version); else 0.0.0.0.
        /// </summary>
        public string CoreVersion
        {
            get
            {
                using (RegistryKey setup = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                {
                    object version = setup == null ? null : setup.GetValue("Version");
                    return version == null ? "0.0.0.0" : version.ToString();
                }
            }
        }

        public bool DoesColumnExist(string table, string column)
        {
            return ExecuteDataTable("pragma table_info('" + table.Replace("'", "''") + "')").Rows.Cast<System.Data.DataRow>()
                .Any(r => string.Equals(r["name"].ToString(), column, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsCore
        {
            get { return true; }
        }

        public bool IsRollup
        {
            get { return false; }
        }

        public bool IsOracle
        {
            get { return false; }
        }

        public bool IsUnicode
        {
            get { return true; }
        }

        public string CurrentLanguage
        {
            get { return "ENU"; }
        }

        /// <summary>
        /// The install folder, as setup records it in the registry; else the program's folder.
        /// </summary>
        public string LDMainPath
        {
            get
            {
                using (RegistryKey setup = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                {
                    object path = setup == null ? null : setup.GetValue("LdmainPath");
                    return path == null ? AppDomain.CurrentDomain.BaseDirectory : path.ToString();
                }
            }
        }

        public string LDLogonPath
        {
            get { return Path.Combine(LDMainPath, "ldlogon"); }
        }

        public DateTime DatabaseDateNow
        {
            get { return GetDate(); }
        }

        public DateTime GetDate()
        {
            return DateTime.Now;
        }

        /// <summary>A date as text in the form the database stores dates (callers quote it in a condition).</summary>
        public string PrepToString(DateTime value)
        {
            return TSql.FormatDate(value);
        }

        /// <summary>
        /// A date as a SQL literal, in the form the database stores dates.
        /// </summary>
        public static string PrepDateTime(DateTime value, bool isOracle, bool isUnicode)
        {
            return "'" + TSql.FormatDate(value) + "'";
        }

        public static DateTime TimeTToDateTime(int timeT)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timeT).ToLocalTime();
        }

        public static int DateTimeToTimeT(DateTime value)
        {
            return (int)(value.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public DataTable ExecuteDataTable(string sql)
        {
            return ExecuteDataTableP(sql);
        }

        public DataTable ExecuteDataTableP(string sql, params object[] args)
        {
            return Run(sql, args, 0, command =>
            {
                using (SqliteDataReader reader = command.ExecuteReader())
                    return TSql.Load(reader);
            });
        }

        /// <summary>
        /// The flag changes nothing here: every query reads committed data from the one database file.
        /// </summary>
        public DataTable ExecuteDataTableP(string sql, bool flag, params object[] args)
        {
            return ExecuteDataTableP(sql, args);
        }

        DataTable IDatabase.ExecuteDataTable(string sql, params object[] parameters)
        {
            return ExecuteDataTableP(sql, parameters);
        }

        /// <summary>
        /// The first row, or null when there is none.
        /// </summary>
        public DataRow ExecuteRowP(string sql, params object[] args)
        {
            DataTable table = ExecuteDataTableP(sql, args);
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        public DataRow ExecuteRow(string sql)
        {
            return ExecuteRowP(sql);
        }

        /// <summary>
        /// The row whose key column, named after the table (table_Idn), holds the id.
        /// </summary>
        public DataRow ExecuteRow(string table, int id)
        {
            return ExecuteRowP("select * from " + table + " where " + table + "_Idn = ?", id);
        }

        public DataRow ExecuteRowParameters(string sql, ArrayList parameters)
        {
            return ExecuteRowP(sql, parameters.ToArray());
        }

        /// <summary>
        /// The first column of the first row as a number; -1 when there is no value.
        /// </summary>
        public int ExecuteScalarP(string sql, params object[] args)
        {
            return ExecuteScalarP(sql, -1, args);
        }

        public int ExecuteScalarP(string sql, int defaultValue, object[] args)
        {
            object value = Run(sql, args, 0, command => command.ExecuteScalar());
            return value == null || value is DBNull ? defaultValue : Convert.ToInt32(value);
        }

        /// <summary>
        /// The first column of the first row as the type (given, never inferred); the default when there is no value.
        /// </summary>
        public T ExecuteScalarP<T>(string sql, object defaultValue, params object[] args)
        {
            object value = Run(sql, args, 0, command => command.ExecuteScalar());
            if (value == null || value is DBNull)
                value = defaultValue;
            return value == null ? default(T) : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        public int ExecuteScalar(string sql)
        {
            return ExecuteScalarP(sql);
        }

        public int ExecuteScalar(string sql, int defaultValue)
        {
            return ExecuteScalarP(sql, defaultValue, null);
        }

        /// <summary>
        /// Runs a statement; returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQueryP(string sql, params object[] args)
        {
            return ExecuteNonQueryP(sql, 0, args);
        }

        /// <summary>
        /// A timeout below one second keeps the default one.
        /// </summary>
        public int ExecuteNonQueryP(string sql, int timeout, object[] args)
        {
            return Run(sql, args, timeout, command => command.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQueryP(sql);
        }

        public int ExecuteNonQuery(string sql, int timeout)
        {
            return ExecuteNonQueryP(sql, timeout, null);
        }

        /// <summary>
        /// Inserts one row; returns its new id.
        /// </summary>
        public int ExecuteInsert(string table, string[] columns, params object[] values)
        {
            string sql = "insert into " + table + " (" + string.Join(", ", columns) + ") values (" +
                string.Join(", ", columns.Select(c => "?")) + ")";
            return Run(sql, values, 0, command =>
            {
                command.ExecuteNonQuery();
                command.Parameters.Clear();
                command.CommandText = "select last_insert_rowid()";
                return Convert.ToInt32(command.ExecuteScalar());
            });
        }

        public int ExecuteInsertP(string table, string[] columns, object[] values)
        {
            return ExecuteInsert(table, columns, values);
        }

        /// <summary>
        /// Sets the columns of the rows whose idColumn holds the id; returns the number of rows changed.
        /// </summary>
        public int ExecuteUpdate(string table, string[] columns, object[] values, int id, string idColumn)
        {
            string sql = "update " + table + " set " + string.Join(", ", columns.Select(c => c + " = ?")) +
                " where " + idColumn + " = ?";
            return ExecuteNonQueryP(sql, values.Concat(new object[] { id }).ToArray());
        }

        public int ExecuteUpdate(string table, string[] columns, object[] values, int id)
        {
            return ExecuteUpdate(table, columns, values, id, table + "_Idn");
        }

        public int ExecuteUpdate(string table, string column, object value, int id)
        {
            return ExecuteUpdate(table, new[] { column }, new[] { value }, id);
        }

        public int ExecuteUpdateP(string table, string[] columns, object[] values, int id)
        {
            return ExecuteUpdate(table, columns, values, id);
        }

        public int ExecuteUpdateP(string table, string column, object value, int id)
        {
            return ExecuteUpdate(table, column, value, id);
        }

        public int ExecuteDelete(string table, int id)
        {
            return ExecuteDelete(table, new[] { id });
        }

        public int ExecuteDelete(string table, int[] ids)
        {
            if (ids.Length == 0)
                return 0;
            string sql = "delete from " + table + " where " + table + "_Idn in (" + string.Join(", ", ids.Select(i => "?")) + ")";
            return ExecuteNonQueryP(sql, ids.Cast<object>().ToArray());
        }

        /// <summary>
        /// Until the commit or rollback, every call of this object runs in one transaction.
        /// </summary>
        public void BeginTransaction()
        {
            transactionConnection = Open();
            transaction = transactionConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            transaction.Commit();
            EndTransaction();
        }

        public void RollbackTransaction()
        {
            transaction.Rollback();
            EndTransaction();
        }

        void EndTransaction()
        {
            transaction.Dispose();
            transactionConnection.Dispose();
            transaction = null;
            transactionConnection = null;
        }

        public void Dispose()
        {
            if (transaction != null)
                RollbackTransaction();
        }

        T Run<T>(string sql, object[] args, int timeout, Func<SqliteCommand, T> action)
        {
            SqliteConnection connection = transactionConnection ?? Open();
            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandText = TSql.ToSqlite(sql);
                    if (timeout > 0)
                        command.CommandTimeout = timeout;
                    for (int i = 0; args != null && i < args.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, TSql.ToSqliteValue(args[i]));
                    return action(command);
                }
            }
            finally
            {
                if (connection != transactionConnection)
                    connection.Dispose();
            }
        }

        /// <summary>
        /// Opens the database file; a file that does not exist yet is made from the schema, core.sql.
        /// </summary>
        SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(ConnectionString);
            lock (openLock)
            {
                string file = connection.DataSource;
                bool create = file.Length > 0 && file != ":memory:" && !File.Exists(file);
                if (create)
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                connection.Open();
                if (create)
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(SchemaFile());
                        command.ExecuteNonQuery();
                        command.CommandText = "INSERT INTO METASYSTEMS (SYSTEM_IDN, CORESERVER) VALUES (0, $core)";
                        command.Parameters.AddWithValue("$core", CoreName);
                        command.ExecuteNonQuery();
                    }
                }
            }
            TSql.AddFunctions(connection);
            return connection;
        }

        static string SchemaFile()
        {
            string[] folders =
            {
                Path.GetDirectoryName(typeof(Database).Assembly.Location),
                AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin"),
            };
            string schema = folders.Select(f => Path.Combine(f, "core.sql")).FirstOrDefault(File.Exists);
            if (schema == null)
                throw new FileNotFoundException("The core database schema core.sql is not beside the program.", "core.sql");
            return schema;
        }
    }
}
