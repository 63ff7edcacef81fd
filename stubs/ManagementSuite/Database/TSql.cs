// Stand-in's one place of dialect adaptation: the parts' T-SQL text, values and result types on SQLite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace CyviVia.ManagementSuite.Database
{
    static class TSql
    {
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        static readonly Regex StringLiteral = new Regex(@"'(?:[^']|'')*'", Options);
        static readonly Regex NoLock = new Regex(@"\s*\bwith\s*\(\s*nolock\s*\)", Options);
        static readonly Regex Top = new Regex(@"\bselect(\s+distinct)?\s+top\s*(?:\(\s*(\d+)\s*\)|(\d+))", Options);
        static readonly Regex DeleteWithoutFrom = new Regex(@"(^|;)(\s*delete)\s+(?!from\b)", Options);
        static readonly Regex DateAddPart = new Regex(@"\bdateadd\s*\(\s*(\w+)\s*,", Options);
        static readonly Regex IsNull = new Regex(@"\bisnull\s*\(", Options);
        static readonly Regex Len = new Regex(@"\blen\s*\(", Options);
        static readonly Regex Marker = new Regex(@"\?", Options);
        static readonly Regex OdbcLiteral = new Regex(@"\{\s*(?:ts|d|t)\s+(\u0001\d+\u0001)\s*\}", Options);

        /// <summary>
        /// Rewrites T-SQL for SQLite: WITH(NOLOCK) goes, SELECT TOP n becomes LIMIT n at the end of that select,
        /// DELETE gets its FROM, isnull and len become ifnull and length, dateadd's date part becomes text, ODBC date
        /// literals ({ts '…'}) their text, and the
        /// ? markers become the parameters @p0, @p1 … in order. String literals are left as they are.
        /// </summary>
        public static string ToSqlite(string sql)
        {
            List<string> literals = new List<string>();
            string text = StringLiteral.Replace(sql, m =>
            {
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0001";
            });

            text = OdbcLiteral.Replace(text, "$1");
            text = NoLock.Replace(text, "");
            text = DeleteWithoutFrom.Replace(text, "$1$2 from ");
            text = DateAddPart.Replace(text, "dateadd('$1',");
            text = IsNull.Replace(text, "ifnull(");
            text = Len.Replace(text, "length(");
            for (Match top = Top.Match(text); top.Success; top = Top.Match(text))
            {
                string limit = " limit " + (top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value);
                int end = EndOfSelect(text, top.Index + top.Length);
                text = text.Substring(0, end).TrimEnd() + limit + text.Substring(end);
                text = text.Substring(0, top.Index) + "select" + top.Groups[1].Value + text.Substring(top.Index + top.Length);
            }
            int parameter = 0;
            text = Marker.Replace(text, m => "@p" + parameter++);

            return Regex.Replace(text, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// Where the select that starts before the position ends: at the parenthesis that closes it, a semicolon, or
        /// the end of the text.
        /// </summary>
        static int EndOfSelect(string text, int position)
        {
            int depth = 0;
            for (int i = position; i < text.Length; i++)
            {
                if (text[i] == '(')
                    depth++;
                else if (text[i] == ')' && depth-- == 0)
                    return i;
                else if (text[i] == ';' && depth == 0)
                    return i;
            }
            return text.Length;
        }

        /// <summary>
        /// The T-SQL functions the parts call that SQLite does not have.
        /// </summary>
        public static void AddFunctions(SqliteConnection connection)
        {
            connection.CreateFunction("getdate", () => FormatDate(DateTime.Now));
            connection.CreateFunction("dateadd", (string part, long number, object date) =>
                date == null ? null : FormatDate(DateAdd(part, (int)number, Convert.ToDateTime(date, CultureInfo.InvariantCulture))));
        }

        static DateTime DateAdd(string part, int number, DateTime date)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return date.AddYears(number);
                case "quarter": case "qq": case "q": return date.AddMonths(3 * number);
                case "month": case "mm": case "m": return date.AddMonths(number);
                case "week": case "wk": case "ww": return date.AddDays(7 * number);
                case "hour": case "hh": return date.AddHours(number);
                case "minute": case "mi": case "n": return date.AddMinutes(number);
                case "second": case "ss": case "s": return date.AddSeconds(number);
                case "millisecond": case "ms": return date.AddMilliseconds(number);
                default: return date.AddDays(number);
            }
        }

        /// <summary>
        /// Dates are stored as text in the form Microsoft.Data.Sqlite gives DateTime parameters, so they compare in order.
        /// </summary>
        public static string FormatDate(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
        }

        public static object ToSqliteValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is Enum)
                return Convert.ToInt64(value);
            if (value is Guid)
                return value.ToString();
            return value;
        }

        /// <summary>
        /// Reads the rows into a table whose column types follow the declared SQL types as SQL Server returns them
        /// (INT as Int32, DATETIME as DateTime, BIT as Boolean …); a column whose values do not fit keeps them as read.
        /// Repeated column names get a number, as a data adapter gives them.
        /// </summary>
        public static DataTable Load(SqliteDataReader reader)
        {
            DataTable table = new DataTable();
            int count = reader.FieldCount;
            Type[] types = new Type[count];
            for (int i = 0; i < count; i++)
            {
                types[i] = ColumnType(reader.GetDataTypeName(i));
                string name = reader.GetName(i);
                for (int n = 1; table.Columns.Contains(name); n++)
                    name = reader.GetName(i) + n;
                table.Columns.Add(name, typeof(object));
            }
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[count];
                reader.GetValues(values);
                rows.Add(values);
            }
            for (int i = 0; i < count; i++)
            {
                try
                {
                    object[] converted = new object[rows.Count];
                    for (int r = 0; r < rows.Count; r++)
                        converted[r] = rows[r][i] is DBNull ? rows[r][i] : Convert.ChangeType(rows[r][i], types[i], CultureInfo.InvariantCulture);
                    for (int r = 0; r < rows.Count; r++)
                        rows[r][i] = converted[r];
                    table.Columns[i].DataType = types[i];
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                }
            }
            foreach (object[] values in rows)
                table.Rows.Add(values);
            table.AcceptChanges();
            return table;
        }

        static Type ColumnType(string declared)
        {
            string type = (declared ?? "").ToUpperInvariant();
            if (type.Contains("BIGINT"))
                return typeof(long);
            if (type.Contains("INT"))
                return typeof(int);
            if (type.Contains("BIT") || type.Contains("BOOL"))
                return typeof(bool);
            if (type.Contains("DATE") || type.Contains("TIME"))
                return typeof(DateTime);
            if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB"))
                return typeof(double);
            if (type.Contains("DEC") || type.Contains("NUM") || type.Contains("MONEY"))
                return typeof(decimal);
            if (type.Contains("BLOB") || type.Contains("BINARY") || type.Contains("IMAGE"))
                return typeof(byte[]);
            return typeof(string);
        }
    }
}
