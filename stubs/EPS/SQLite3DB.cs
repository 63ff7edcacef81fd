// Stand-in for the suite's SQLite wrapper, over Microsoft.Data.Sqlite and the system libsqlite3.
using System;
using Microsoft.Data.Sqlite;

namespace CyviVia.ManagementSuite.EPS
{
    public class SQLite3DB : IDisposable
    {
        public class SQLite3Exception : Exception
        {
            public SQLite3Exception(string message, Exception inner) : base(message, inner) { }
        }

        /// <summary>
        /// A prepared query whose rows are read one at a time by Step.
        /// </summary>
        public class SQLite3Statement : IDisposable
        {
            readonly SqliteCommand command;
            readonly SqliteDataReader reader;

            internal SQLite3Statement(SqliteCommand command)
            {
                this.command = command;
                reader = command.ExecuteReader();
            }

            public bool Step() => reader.Read();
            public int ColumnInt(int i) => reader.IsDBNull(i) ? 0 : Convert.ToInt32(reader.GetValue(i));
            public long ColumnInt64(int i) => reader.IsDBNull(i) ? 0 : Convert.ToInt64(reader.GetValue(i));
            public double ColumnDouble(int i) => reader.IsDBNull(i) ? 0 : Convert.ToDouble(reader.GetValue(i));
            public string ColumnText(int i) => reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i));

            public void Dispose()
            {
                reader.Dispose();
                command.Dispose();
            }
        }

        static SQLite3DB()
        {
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
        }

        /// <summary>
        /// Runs the static constructor, which sets the SQLite provider, before other code opens a
        /// connection.
        /// </summary>
        internal static void Initialize()
        {
        }

        readonly SqliteConnection connection;
        string lastError = "";

        public SQLite3DB(string fileName)
        {
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fileName, Pooling = false }.ToString());
            Run(() => { connection.Open(); return 0; });
        }

        public string ErrorMessage() => lastError;

        public void Exec(string sql)
        {
            Run(() => { using (SqliteCommand command = Command(sql)) return command.ExecuteNonQuery(); });
        }

        public int ExecuteScalar(string sql)
        {
            return Run(() => { using (SqliteCommand command = Command(sql)) return Convert.ToInt32(command.ExecuteScalar()); });
        }

        public SQLite3Statement Prepare(string sql)
        {
            return Run(() => new SQLite3Statement(Command(sql)));
        }

        SqliteCommand Command(string sql)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        /// <summary>
        /// SQLite errors come out as SQLite3Exception, and ErrorMessage tells the last one.
        /// </summary>
        T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                lastError = e.Message;
                throw new SQLite3Exception(e.Message, e);
            }
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
