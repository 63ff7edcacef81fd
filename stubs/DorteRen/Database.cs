// Stand-in for DorteRen.Database: the product database helpers, here over SQLite (the discovery database).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DorteRen.Database
{
    /// <summary>Where the discovery database is: the file named by SECURITY_DISCOVERY_DB, else
    /// discovery.db under the user's application-data folder. A new file gets discovery.sql.</summary>
    public static class DALSALOR
    {
        public static string ConnectionString
        {
            get
            {
                string sFile = Environment.GetEnvironmentVariable("SECURITY_DISCOVERY_DB");
                if (string.IsNullOrEmpty(sFile))
                    sFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Security", "discovery.db");
                return "Data Source=" + sFile;
            }
        }

        /// <summary>discovery.sql beside this assembly (its code base: a test runner may run a shadow copy).</summary>
        internal static string SchemaFile => Path.Combine(Path.GetDirectoryName(new Uri(typeof(DALSALOR).Assembly.CodeBase).LocalPath), "discovery.sql");
    }

    /// <summary>
    /// Runs the suite's SQL with ODBC-style "?" parameters, bound by position. Reads give "" or
    /// null instead of throwing, writes give false; the error is kept in m_LastError.
    /// </summary>
    public class SingleDatabase
    {
        public const int NOT_EXIST = -1;
        private static readonly object s_CreateLock = new object();
        private static readonly Regex s_Keywords = new Regex(@"\b(AutoIncrement)\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_Date = new Regex(@"^\d{4}-\d\d-\d\d[ T]\d\d:\d\d:\d\d");
        protected string m_LastError = "";
        private readonly string m_ConString;

        static SingleDatabase()
        {
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
        }

        public SingleDatabase() : this(DALSALOR.ConnectionString)
        {
        }

        public SingleDatabase(string sConString)
        {
            m_ConString = sConString;
            string sFile = new SqliteConnectionStringBuilder(sConString).DataSource;
            lock (s_CreateLock)
            {
                if (!File.Exists(sFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sFile)));
                    try
                    {
                        using (SqliteConnection con = new SqliteConnection(sConString))
                        using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(DALSALOR.SchemaFile), con))
                        {
                            con.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        SqliteConnection.ClearAllPools();
                        File.Delete(sFile);
                        throw;
                    }
                }
            }
        }

        public bool IsOracle => false;

        public string Get_SingleValue(string sSql)
        {
            return Get_Single_Value_Param(sSql, new string[0], new object[0]);
        }

        public string Get_Single_Value_Param(string sSql, string sName, object value)
        {
            return Get_Single_Value_Param(sSql, new[] { sName }, new[] { value });
        }

        public string Get_Single_Value_Param(string sSql, string[] names, object[] values)
        {
            DataTable dt = Get_TableValues_Param(sSql, names, values);
            if (dt == null || dt.Rows.Count == 0)
                return "";
            return Convert.ToString(dt.Rows[0][0], CultureInfo.InvariantCulture);
        }

        /// <summary>The first column of every row.</summary>
        public string[] Get_MultipleValues(string sSql)
        {
            DataTable dt = Get_TableValues(sSql);
            List<string> values = new List<string>();
            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                    values.Add(Convert.ToString(dr[0], CultureInfo.InvariantCulture));
            return values.ToArray();
        }

        public DataTable Get_TableValues(string sSql)
        {
            return Get_TableValues_Param(sSql, new string[0], new object[0]);
        }

        public DataTable Get_TableValues_Param(string sSql, string sName, object value)
        {
            return Get_TableValues_Param(sSql, new[] { sName }, new[] { value });
        }

        /// <summary>Columns declared INT give int, BIT bool, DATETIME (or date text) DateTime.</summary>
        public DataTable Get_TableValues_Param(string sSql, string[] names, object[] values)
        {
            return Run(sSql, values, null, cmd =>
            {
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    for (int i = 0; i < r.FieldCount; i++)
                        dt.Columns.Add(r.GetName(i), typeof(object));
                    while (r.Read())
                    {
                        DataRow row = dt.NewRow();
                        for (int i = 0; i < r.FieldCount; i++)
                            row[i] = Value(r, i);
                        dt.Rows.Add(row);
                    }
                    return dt;
                }
            });
        }

        public bool Execute_Statement(string sSql)
        {
            return Execute_Param(sSql, new string[0], new object[0]);
        }

        public bool Execute_Param(string sSql, string sName, object value)
        {
            return Execute_Param(sSql, new[] { sName }, new[] { value });
        }

        public bool Execute_Param(string sSql, string[] names, object[] values)
        {
            return Run(sSql, values, false, cmd =>
            {
                cmd.ExecuteNonQuery();
                return true;
            });
        }

        private T Run<T>(string sSql, object[] values, T failed, Func<SqliteCommand, T> action)
        {
            try
            {
                using (SqliteConnection con = new SqliteConnection(m_ConString))
                {
                    con.Open();
                    using (SqliteCommand cmd = con.CreateCommand())
                    {
                        cmd.CommandText = BindPositional(sSql, values, cmd);
                        return action(cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.Message;
                return failed;
            }
        }

        /// <summary>The dialect in one place: column names that are SQLite keywords are quoted, and each
        /// "?" outside a quoted literal becomes @p0, @p1 … bound to values in order.</summary>
        private static string BindPositional(string sSql, object[] values, SqliteCommand cmd)
        {
            sSql = s_Keywords.Replace(sSql, "\"$1\"");
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false;
            int n = 0;
            foreach (char c in sSql)
            {
                if (c == '\'')
                    bQuoted = !bQuoted;
                if (c == '?' && !bQuoted)
                {
                    cmd.Parameters.AddWithValue("@p" + n, values[n] ?? DBNull.Value);
                    sb.Append("@p" + n++);
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private static object Value(SqliteDataReader r, int i)
        {
            if (r.IsDBNull(i))
                return DBNull.Value;
            string sType = r.GetDataTypeName(i).ToUpperInvariant();
            object value = r.GetValue(i);
            if (sType.Contains("INT"))
                return Convert.ToInt32(value);
            if (sType == "BIT")
                return Convert.ToInt64(value) != 0;
            if (value is string && (sType == "DATETIME" || s_Date.IsMatch((string)value)))
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return value;
        }
    }

    public class Addon_Group
    {
        /// <summary>The scanner kind a group belongs to (MP_Addon_Groups.Product).</summary>
        public enum PRODUCT
        {
            OID_SCANNER = 1
        }

        protected Addon_Group()
        {
        }

        public Addon_Group(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_AddOn_Groups_Idn"]);
            Name = Convert.ToString(dr["GroupName"]);
        }

        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public string Name { get; set; }
    }

    public class AddonDatabase : SingleDatabase
    {
        public AddonDatabase()
        {
        }

        public AddonDatabase(string sConString) : base(sConString)
        {
        }

        public Addon_Group GetGroup(string sName, Addon_Group.PRODUCT product)
        {
            DataTable dt = Get_TableValues_Param("SELECT * FROM MP_Addon_Groups WHERE GroupName = ? AND Product = ?",
                new[] { "GroupName", "Product" }, new object[] { sName, (int)product });
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new Addon_Group(dt.Rows[0]);
        }

        public int GetComputerIdnByDeviceId(string sDeviceId)
        {
            int iIdn;
            if (int.TryParse(Get_Single_Value_Param("SELECT Computer_Idn FROM Computer WHERE DeviceID = ?", "DeviceID", sDeviceId), out iIdn))
                return iIdn;
            return NOT_EXIST;
        }
    }

    /// <summary>Stand-in for the cache of the inventory's metadata: it keeps the database it was built over.</summary>
    public class CachedMetaData
    {
        private readonly SingleDatabase m_Db;

        public CachedMetaData(ref SingleDatabase db)
        {
            m_Db = db;
        }
    }
}
