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
            { "Computer.Last Antivirus Updates Scan Date", new[] { "CVResults", "AVScanDate" } },
        };

        /// <summary>The folders of paths that name a table by another name.</summary>
        static readonly Dictionary<string, string> TableNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "EndpointSecurity", "SecurityAction" }, { "DeviceControl", "DeviceControlAction" },
        };

        /// <summary>Bare attribute names a condition may use for the device's own columns.</summary>
        static readonly Dictionary<string, string> BareNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Id", "A0.Computer_Idn" }, { "Name", "A0.DeviceName" }, { "DeviceId", "A0.DeviceID" },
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
            string named;
            if (TableNames.TryGetValue(table, out named))
                table = named;
            return HasTable(table) ? new[] { table, column } : new[] { "Computer", column };
        }

        bool HasTable(string table)
        {
            return database.ExecuteScalarP("select count(*) from sqlite_master where type = 'table' and name = ? collate nocase", 0, new object[] { table }) > 0;
        }

        /// <summary>
        /// The SQL expression of a path's value: a column of the device (alias A0), of a table the query joins (its
        /// alias; with join, a table not joined yet is joined), else of the device's first row of the table.
        /// </summary>
        string Expression(string path, Dictionary<string, string> joins, bool join)
        {
            string[] column = Resolve(path);
            if (column[0] == "Computer")
                return "A0." + column[1];
            string alias;
            if (!joins.TryGetValue(column[0], out alias) && join)
                joins[column[0]] = alias = "A" + (joins.Count + 1).ToString(CultureInfo.InvariantCulture);
            if (alias != null)
                return alias + "." + column[1];
            return "(select x." + column[1] + " from " + column[0] + " x where x.Computer_Idn = A0.Computer_Idn limit 1)";
        }

        /// <summary>The joins of the device's rows of each table, in the order the tables were named.</summary>
        static string From(Dictionary<string, string> joins)
        {
            return "FROM Computer A0" + string.Join("", joins.Select(j => " LEFT OUTER JOIN " + j.Key + " " + j.Value + " ON A0.Computer_Idn = " + j.Value + ".Computer_Idn"));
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
        /// DeviceId) their columns, "path Exists" a value being there and "path Not Exists" none of the device's rows
        /// having one. With join, another table's column is joined and a comparison (or IN list) holds for that row;
        /// without, when any of the device's rows of that table meets it. Operators, numbers, lists and SQL words stay.
        /// </summary>
        string TranslateCondition(string where, Dictionary<string, string> joins, bool join)
        {
            where = where ?? "";
            List<Match> matches = Token.Matches(where).Cast<Match>().ToList();
            List<string> tokens = matches.Select(m => m.Value).ToList();
            StringBuilder sql = new StringBuilder();
            int written = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                string text = tokens[i];
                int last = i;
                string bare;
                bool path = (text.StartsWith("\"") && text.Contains("\".\"")) || text.StartsWith("Computer.", StringComparison.OrdinalIgnoreCase);
                if (path)
                {
                    string[] column = Resolve(text);
                    string next = i + 1 < tokens.Count ? tokens[i + 1] : "";
                    bool not = string.Equals(next, "not", StringComparison.OrdinalIgnoreCase) && i + 2 < tokens.Count;
                    string word = not ? tokens[i + 2] : next;
                    bool exists = string.Equals(word, "exists", StringComparison.OrdinalIgnoreCase);
                    bool compares = string.Equals(word, not ? "like" : word, StringComparison.OrdinalIgnoreCase) && IsComparison(word)
                        || string.Equals(word, "in", StringComparison.OrdinalIgnoreCase);
                    int operatorLength = compares ? (not ? 2 : 1) : 0;
                    int operandLength = compares ? CountTokens(tokens, i + operatorLength + 1) : 0;
                    if (exists)
                        last = i + (not ? 2 : 1);
                    if (column[0] != "Computer" && (!join || exists && not) && !joins.ContainsKey(column[0]) && (exists || operandLength > 0))
                    {
                        if (!exists)
                            last = i + operatorLength + operandLength;
                        string test = "x." + column[1] + (exists ? " is not null" : " " + Span(where, matches, i + 1, last));
                        text = (exists && not ? "not " : "") + "exists (select 1 from " + column[0] + " x where x.Computer_Idn = A0.Computer_Idn and " + test + ")";
                    }
                    else
                        text = Expression(text, joins, join) + (!exists ? "" : not ? " is null" : " is not null");
                }
                else if (text.StartsWith("\""))
                    text = Value(text);
                else if (BareNames.TryGetValue(text, out bare))
                    text = bare;
                sql.Append(where, written, matches[i].Index - written).Append(text);
                written = matches[last].Index + matches[last].Length;
                i = last;
            }
            return sql.Append(where.Substring(written)).ToString();
        }

        /// <summary>The condition's tokens first to last as written, their "text" values as literals.</summary>
        static string Span(string where, List<Match> matches, int first, int last)
        {
            StringBuilder text = new StringBuilder();
            for (int k = first; k <= last; k++)
            {
                if (k > first)
                    text.Append(where, matches[k - 1].Index + matches[k - 1].Length, matches[k].Index - matches[k - 1].Index - matches[k - 1].Length);
                text.Append(matches[k].Value.StartsWith("\"") ? Value(matches[k].Value) : matches[k].Value);
            }
            return text.ToString();
        }

        static int CountTokens(List<string> tokens, int start)
        {
            if (start >= tokens.Count)
                return 0;
            if (tokens[start] != "(")
                return 1;
            int depth = 0;
            for (int i = start; i < tokens.Count; i++)
            {
                depth += tokens[i] == "(" ? 1 : tokens[i] == ")" ? -1 : 0;
                if (depth == 0)
                    return i - start + 1;
            }
            return tokens.Count - start;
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

        string Where(string bnfWhere, Dictionary<string, string> joins, bool join)
        {
            List<string> conditions = new List<string>();
            if (!string.IsNullOrWhiteSpace(bnfWhere))
                conditions.Add("(" + TranslateCondition(bnfWhere, joins, join) + ")");
            string scopes = UserScopeIDs;
            if (scopes != "")
                conditions.Add("A0.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + scopes + "))");
            return conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions);
        }

        #endregion

        #region SQL

        /// <summary>
        /// The devices meeting the condition: Computer_Idn, then each asked-for column (the first list that names any)
        /// under its BNF name. The tables the columns and conditions name are joined: a device has a distinct row for
        /// each of its rows of them (each of its actions, for example), and conditions on them hold for that row.
        /// </summary>
        public string GetSQL(string connectionString, string where, ref object columns, ref object joins, ref object qualifiers, int flags)
        {
            string[] asked = Strings(columns).Where(c => c != "").ToArray();
            if (asked.Length == 0)
                asked = Strings(qualifiers).Where(c => c != "").ToArray();
            // The conditions' tables are named first (A1 ...), then the columns'.
            Dictionary<string, string> tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string condition = Where(where, tables, true);
            string select = string.Join("", asked.Select(c => ", " + Expression(c, tables, true) + " AS \"" + c.Replace("\"", "") + "\""));
            return "SELECT DISTINCT A0.Computer_Idn" + select + " " + From(tables) + condition + " ORDER BY A0.Computer_Idn";
        }

        /// <summary>The devices meeting the condition, each path of aliases under the name at the same place of names.</summary>
        public string GetSQLWithAlias(string connectionString, string where, ref object columns, ref object names, ref object aliases, int flags)
        {
            string[] paths = Strings(aliases);
            string[] labels = Strings(names);
            Dictionary<string, string> tables = new Dictionary<string, string>();
            string select = string.Join(", ", paths.Select((p, i) => Expression(p, tables, false) + " AS \"" + (i < labels.Length ? labels[i] : p.Replace("\"", "")) + "\""));
            return "SELECT " + select + " FROM Computer A0" + Where(where, tables, false) + " ORDER BY A0.Computer_Idn";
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
