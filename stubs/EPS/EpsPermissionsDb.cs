// Stand-in for the agent's trusted file list database (local.db, remote.db): entries and their hash identifiers.
using System;
using Microsoft.Data.Sqlite;

namespace CyviVia.ManagementSuite.EPS
{
    public class EpsPermissionsDb
    {
        public enum PassIdentifier
        {
            Md5 = 0,
            Sha256 = 1,
            Sha1 = 2
        }

        /// <summary>
        /// The tables the client's trusted file list reads; certifDateTime is an OLE Automation date.
        /// </summary>
        public const string Schema =
            "CREATE TABLE IF NOT EXISTS entries(id INTEGER PRIMARY KEY, fileName TEXT, flags INTEGER, certifDateTime REAL, _group INTEGER);" +
            "CREATE TABLE IF NOT EXISTS identifiers(entry INTEGER, type INTEGER, content TEXT);";

        readonly string fileName;

        public EpsPermissionsDb(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Adds the file under its SHA1, or updates the entry that already holds that SHA1.
        /// </summary>
        public void Add(string file, string sha1, EpsPermissions flags, int group)
        {
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                object id = Execute(connection, "SELECT entry FROM identifiers WHERE type=$type AND content=$content", true, sha1);
                if (id == null)
                {
                    id = Execute(connection, "INSERT INTO entries(fileName, flags, certifDateTime, _group) VALUES($file, $flags, $date, $group); SELECT last_insert_rowid()", true, sha1, file, flags, group);
                    Execute(connection, "INSERT INTO identifiers(entry, type, content) VALUES($id, $type, $content)", false, sha1, id: id);
                }
                else
                {
                    Execute(connection, "UPDATE entries SET fileName=$file, flags=$flags, certifDateTime=$date, _group=$group WHERE id=$id", false, sha1, file, flags, group, id);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Removes the entries of the group that hold the given identifier. False when none did.
        /// </summary>
        public bool Remove(string content, int group)
        {
            using (SqliteConnection connection = Open())
            {
                int removed = Convert.ToInt32(Execute(connection,
                    "DELETE FROM entries WHERE _group=$group AND id IN (SELECT entry FROM identifiers WHERE content=$content); SELECT changes()", true, content, group: group));
                Execute(connection, "DELETE FROM identifiers WHERE entry NOT IN (SELECT id FROM entries)", false, content);
                return removed > 0;
            }
        }

        public bool Contains(string sha1)
        {
            using (SqliteConnection connection = Open())
            {
                return Execute(connection, "SELECT entry FROM identifiers WHERE type=$type AND content=$content", true, sha1) != null;
            }
        }

        SqliteConnection Open()
        {
            SQLite3DB.Initialize();
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fileName, Pooling = false }.ToString());
            connection.Open();
            Execute(connection, Schema, false, null);
            return connection;
        }

        static object Execute(SqliteConnection connection, string sql, bool scalar, string content, string file = null, EpsPermissions flags = 0, int group = 0, object id = null)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Parameters.AddWithValue("$type", (int)PassIdentifier.Sha1);
                command.Parameters.AddWithValue("$content", (object)content ?? DBNull.Value);
                command.Parameters.AddWithValue("$file", (object)file ?? DBNull.Value);
                command.Parameters.AddWithValue("$flags", (int)flags);
                command.Parameters.AddWithValue("$date", DateTime.Now.ToOADate());
                command.Parameters.AddWithValue("$group", group);
                command.Parameters.AddWithValue("$id", id ?? DBNull.Value);
                return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
            }
        }
    }
}
