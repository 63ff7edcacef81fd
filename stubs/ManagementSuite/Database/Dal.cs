// Stand-in for the suite's inventory query layer (the DAL): conditions and columns named as BNF paths over the device
// inventory ("Computer"."Device Name", "Computer"."Network"."NIC Address", or Computer.<Table>.<Column>) turned into
// SQL on the core database, limited to the devices of the console user's scopes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IDALLib
{
    /// <summary>The query layer's recordset as the consoles use it.</summary>
    public interface IIDALRecordset
    {
        int UserID { get; set; }

        string UserScopeIDs { get; }

        string GetSQL(string connectionString, string where, ref object columns, ref object joins, ref object qualifiers, int flags);
    }
}

namespace CyviVia.ManagementSuite.Database
{
    /// <summary>BNF names of the inventory's device columns.</summary>
    public static class Bnf
    {
        public static class Computer
        {
            public const string ID = "\"Computer\".\"ID\"";
            public const string DeviceName = "\"Computer\".\"Device Name\"";
            public const string DisplayName = "\"Computer\".\"Display Name\"";
            public const string DeviceID = "\"Computer\".\"Device ID\"";
            public const string Type = "\"Computer\".\"Type\"";

            public static class Network
            {
                public const string NicAddress = "\"Computer\".\"Network\".\"NIC Address\"";

                public static class TcpIp
                {
                    public const string Address = "\"Computer\".\"Network\".\"TCPIP\".\"Address\"";
                }
            }

            public static class OperatingSystem
            {
                public const string Name = "\"Computer\".\"OS\".\"Name\"";
            }
        }
    }

    /// <summary>
    /// The query layer of one database: BNF conditions and columns as SQL over Computer (alias Computer).
    /// </summary>
    public class Dal : IDALLib.IIDALRecordset
    {
        /// <summary>The paths that name columns of other tables than their last names say, as table and column.</summary>
        static readonly Dictionary<string, string[]> KnownPaths = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Computer.ID", new[] { "Computer", "Computer_Idn" } },
            { "Computer.Device ID", new[] { "Computer", "DeviceID" } },
            { "Computer.Network.NIC Address", new[] { "BoundAdapter", "PhysAddress" } },
            { "Computer.Network.TCPIP.Address", new[] { "TCP", "Address" } },
            { "Computer.Network.TCPIP.Host Name", new[] { "TCP", "HostName" } },
            { "Computer.OS.Name", new[] { "Operating_System", "OSType" } },
            { "Computer.OS.Version", new[] { "Operating_System", "Version" } },
            { "Computer.Detected Patch and Compliance Definitions.Idn", new[] { "CVDetected", "Vulnerability_Idn" } },
            { "Computer.Detected Patch and Compliance Definitions.Patch Required", new[] { "CVDetected", "Patch" } },
            { "Computer.Detected Patch and Compliance Definitions.Reason", new[] { "CVDetected", "Reason" } },
            { "Computer.Detected Patch and Compliance Definitions.Expected", new[] { "CVDetected", "Expected" } },
            { "Computer.Detected Patch and Compliance Definitions.Found", new[] { "CVDetected", "Found" } },
        };

        /// <summary>Bare attribute names a condition may use for the device's own columns.</summary>
        static readonly Dictionary<string, string> BareNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Id", "Computer.Computer_Idn" }, { "Name", "Computer.DeviceName" }, { "DeviceId", "Computer.DeviceID" },
        };

        readonly CyviViaDatabase database;

        public Dal(CyviViaDatabase database)
        {
            this.database = database;
            UserID = CyviVia.ManagementSuite.Data.DBConsoleUser.CurrentUser.ID;
        }

        /// <summary>The console user the SQL is built for: a user with scopes sees their devices only.</summary>
        public int UserID { get; set; }

        /// <summary>The user's scopes, comma-separated; "" when the user has none.</summary>
        public string UserScopeIDs
        {
            get
            {
                return string.Join(",", database.ExecuteDataTableP("select Scope_Idn from ConsoleUserScope where ConsoleUser_Idn = ?", UserID)
                    .Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0], CultureInfo.InvariantCulture)));
            }
        }

        #region Paths

        /// <summary>The table and column a BNF path ("Computer"."X"."Y" or Computer.Table.Column) names.</summary>
        internal string[] Resolve(string path)
        {
            string[] parts = path.Contains("\"") ? Regex.Matches(path, "\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray() : path.Split('.');
            string key = string.Join(".", parts);
            string[] known;
            if (KnownPaths.TryGetValue(key, out known))
                return known;
            string column = parts.Last().Replace(" ", "");
            string table = parts.Length > 2 ? parts[parts.Length - 2].Replace(" ", "") : "Computer";
            return HasTable(table) ? new[] { table, column } : new[] { "Computer", column };
        }

        bool HasTable(string table)
        {
            return database.ExecuteScalarP("select count(*) from sqlite_master where type = 'table' and name = ? collate nocase", 0, new object[] { table }) > 0;
        }

        /// <summary>The SQL expression of a path's value for the device (another table's: its first row of the device).</summary>
        string Expression(string path)
        {
            string[] column = Resolve(path);
            if (column[0] == "Computer")
                return "Computer." + column[1];
            return "(select x." + column[1] + " from " + column[0] + " x where x.Computer_Idn = Computer.Computer_Idn limit 1)";
        }

        static string[] Strings(object list)
        {
            return ((list as IEnumerable<object>) ?? ((list as System.Collections.IEnumerable) ?? new object[0]).Cast<object>())
                .Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)).ToArray();
        }

        #endregion

        #region Conditions

        static readonly Regex Token = new Regex("\"[^\"]*\"(?:\\.\"[^\"]*\")+|\"[^\"]*\"|'(?:[^']|'')*'|[A-Za-z_][A-Za-z0-9_]*(?:\\.[A-Za-z_][A-Za-z0-9_]*)*|\\d+(?:\\.\\d+)?|<>|<=|>=|!=|\\S", RegexOptions.Compiled);

        /// <summary>
        /// The BNF condition as SQL: paths become their columns, "text" a literal, bare device attributes (Id, Name,
        /// DeviceId) their columns, "path Exists" a value being there; a comparison on another table's column holds when
        /// any of the device's rows of that table meets it. Operators, numbers, lists and SQL words stay.
        /// </summary>
        public string TranslateCondition(string where)
        {
            List<string> tokens = Token.Matches(where ?? "").Cast<Match>().Select(m => m.Value).ToList();
            List<string> sql = new List<string>();
            for (int i = 0; i < tokens.Count; i++)
            {
                string text = tokens[i];
                string bare;
                bool path = (text.StartsWith("\"") && text.Contains("\".\"")) || text.StartsWith("Computer.", StringComparison.OrdinalIgnoreCase);
                if (path)
                {
                    string[] column = Resolve(text);
                    string next = i + 1 < tokens.Count ? tokens[i + 1] : "";
                    int operatorLength = string.Equals(next, "not", StringComparison.OrdinalIgnoreCase) && i + 2 < tokens.Count
                        && string.Equals(tokens[i + 2], "like", StringComparison.OrdinalIgnoreCase) ? 2 : IsComparison(next) ? 1 : 0;
                    bool exists = string.Equals(next, "exists", StringComparison.OrdinalIgnoreCase);
                    if (column[0] != "Computer" && (exists || (operatorLength > 0 && i + operatorLength + 1 < tokens.Count)))
                    {
                        string condition = exists ? "x." + column[1] + " is not null"
                            : "x." + column[1] + " " + string.Join(" ", tokens.Skip(i + 1).Take(operatorLength)) + " " + Value(tokens[i + operatorLength + 1]);
                        sql.Add("exists (select 1 from " + column[0] + " x where x.Computer_Idn = Computer.Computer_Idn and " + condition + ")");
                        i += exists ? 1 : operatorLength + 1;
                        continue;
                    }
                    text = Expression(text);
                    if (exists)
                    {
                        text += " is not null";
                        i++;
                    }
                }
                else if (text.StartsWith("\""))
                    text = Value(text);
                else if (BareNames.TryGetValue(text, out bare))
                    text = bare;
                sql.Add(text);
            }
            return string.Join(" ", sql);
        }

        static bool IsComparison(string token)
        {
            return new[] { "=", "<>", "!=", "<", "<=", ">", ">=" }.Contains(token) || string.Equals(token, "like", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A value of a condition as SQL: "text" as a literal; numbers and 'literals' as they are.</summary>
        static string Value(string token)
        {
            return token.StartsWith("\"") ? "'" + token.Trim('"').Replace("'", "''") + "'" : token;
        }

        string Where(string bnfWhere)
        {
            List<string> conditions = new List<string>();
            if (!string.IsNullOrWhiteSpace(bnfWhere))
                conditions.Add("(" + TranslateCondition(bnfWhere) + ")");
            string scopes = UserScopeIDs;
            if (scopes != "")
                conditions.Add("Computer.Computer_Idn in (select Computer_Idn from ScopeComputer where Scope_Idn in (" + scopes + "))");
            return conditions.Count == 0 ? "" : " where " + string.Join(" and ", conditions);
        }

        #endregion

        #region SQL

        /// <summary>
        /// The devices meeting the condition: Computer_Idn, then each asked-for column (the first list that names any)
        /// under its BNF name.
        /// </summary>
        public string GetSQL(string connectionString, string where, ref object columns, ref object joins, ref object qualifiers, int flags)
        {
            string[] asked = Strings(columns).Where(c => c != "").ToArray();
            if (asked.Length == 0)
                asked = Strings(qualifiers).Where(c => c != "").ToArray();
            string select = string.Join("", asked.Select(c => ", " + Expression(c) + " as \"" + c.Replace("\"", "") + "\""));
            return "select Computer.Computer_Idn" + select + " from Computer" + Where(where) + " order by Computer.Computer_Idn";
        }

        /// <summary>The devices meeting the condition, each path of aliases under the name at the same place of names.</summary>
        public string GetSQLWithAlias(string connectionString, string where, ref object columns, ref object names, ref object aliases, int flags)
        {
            string[] paths = Strings(aliases);
            string[] labels = Strings(names);
            string select = string.Join(", ", paths.Select((p, i) => Expression(p) + " as \"" + (i < labels.Length ? labels[i] : p.Replace("\"", "")) + "\""));
            return "select " + select + " from Computer" + Where(where) + " order by Computer.Computer_Idn";
        }

        /// <summary>As GetSQLWithAlias, a page of pageSize devices from the offset.</summary>
        public string GetSQLWithOffsetAndAlias(string connectionString, string where, ref object columns, ref object names, ref object aliases, int flags, int offset, int pageSize)
        {
            return GetSQLWithAlias(connectionString, where, ref columns, ref names, ref aliases, flags)
                + " limit " + pageSize.ToString(CultureInfo.InvariantCulture) + " offset " + offset.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The column names of the table.</summary>
        public Array OpenAttributeSet(string connectionString, string table)
        {
            return database.ExecuteDataTable("pragma table_info('" + table.Replace("'", "''") + "')").Rows.Cast<DataRow>().Select(r => Convert.ToString(r["name"])).ToArray();
        }

        /// <summary>The condition in another language's attribute names: this inventory has one language.</summary>
        public string TranslateBNF(string connectionString, string bnf, string fromLanguage, string toLanguage)
        {
            return bnf;
        }

        #endregion
    }

    /// <summary>Which devices the scopes hold.</summary>
    public class ScopeApi
    {
        public bool IsMachineInScope(int scopeIdn, int computerIdn)
        {
            return DBCache.db.ExecuteScalarP("select count(*) from ScopeComputer where Scope_Idn = ? and Computer_Idn = ?", 0, new object[] { scopeIdn, computerIdn }) > 0;
        }
    }
}
