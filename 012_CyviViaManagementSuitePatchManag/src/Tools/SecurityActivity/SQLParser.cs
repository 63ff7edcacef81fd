/*
 * Splits a generated SELECT statement into keyword, column list, FROM-to-WHERE part and ORDER BY
 * list, so callers can reassemble it with changes. Parse0 also makes sure the Computer alias's
 * Computer_Idn is selected and sorted on. ExtendedSQLParser finds a named table's alias, joining
 * the table in under "t" when no alias is found. Its Part4X moves or marks a sort column.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public class SQLParser
    {
        public string Part1 { get; set; }
        public string Part2 { get; set; }
        public string Part3 { get; set; }
        public string Part4 { get; set; }

        public string ComputerAlias { get; set; }

        public bool Parse0(string sql)
        {
            // Empty input returns false and leaves the parts unchanged.
            if ("" == sql) return false;

            ComputerAlias = SearchBarDateFilter.FindTableAlias(sql, "Computer");

            if ("" == ComputerAlias)
            {
                ComputerAlias = "c";
            }

            int ix = sql.ToUpper().IndexOf("SELECT DISTINCT ");

            Part1 = ix >= 0 ? "SELECT DISTINCT " : "SELECT ";

            int ix2 = sql.ToUpper().IndexOf(" FROM ");

            Part2 = "";

            if (ix >= 0)
            {
                // For example, "SELECT a, b FROM T ORDER BY a" gives Part1 "SELECT ", Part2 "a,
                // b", Part3 " FROM T " and Part4 "a". Part2 then becomes "a, b, c.Computer_Idn "
                // and Part4 becomes "a, c.Computer_Idn ".
                Part2 = sql.Substring(ix + "SELECT DISTINCT ".Length, ix2 - ix - "SELECT DISTINCT ".Length);
            }

            if ("" == Part2)
            {
                ix = sql.ToUpper().IndexOf("SELECT ");
                Part2 = sql.Substring(ix + "SELECT ".Length, ix2 - ix - "SELECT ".Length);
            }

            // Select columns ...  
            // where i.Computer_Idn + ...  where IF_DESCR = "(I/O APIC Interrupt Controller)(21)"                          order by ... 

            ix = sql.ToUpper().IndexOf(" FROM ");
            // The statement must contain "ORDER BY ". Without it, the Substring length is negative
            // and the call throws.
            ix2 = sql.ToUpper().IndexOf("ORDER BY ");

            Part3 = sql.Substring(ix, ix2 - ix);
            Part4 = sql.Substring(ix2 + "ORDER BY ".Length);

            // The check ignores case, and the column is added to both the select and order lists
            // together.
            if (Part2.ToLower().IndexOf((ComputerAlias + ".Computer_Idn").ToLower()) < 0)
            {
                Part2 = Part2 + ", " + ComputerAlias + ".Computer_Idn ";
                Part4 = Part4 + ", " + ComputerAlias + ".Computer_Idn ";
            }

            return true;
        }

 
    }

    public class ExtendedSQLParser : SQLParser
    {
        public string TableAlias { get; set; }

        /// <summary>
        /// Puts table.column first in the sort, or marks it where it already appears. With ("t",
        /// "ActionDate", "desc"): "c.Name, t.ActionDate" becomes "c.Name, t.ActionDate desc", and
        /// "c.Name" becomes "t.ActionDate desc, c.Name".
        /// </summary>
        public string Part4X(string table, string column, string desc)
        {
            string ret = Part4;
            int ix4 = ret.ToLower().IndexOf((table + "." + column).ToLower());

            if (ix4 >= 0)
            {
                if (!string.IsNullOrEmpty(desc))
                {
                    ret = ret.Substring(0, ix4 + (table + "." + column).Length) + " " + desc +
                          ret.Substring((table + "." + column).Length + ix4);
                }
            }
            else
            {
                string sortOn = table + "." + column;
                if (!string.IsNullOrEmpty(desc))
                    sortOn += " " + desc;
                ret = sortOn + ", " + ret;
            }

            return ret;
        }

        public bool Parse(string sql, string tableName)
        {
            if (!Parse0(sql)) return false;

            TableAlias = SearchBarDateFilter.FindTableAlias(sql, tableName);

            if ("" == TableAlias)
            {
                TableAlias = "t";
            }

            // The join is added whenever the alias is "t", which includes the not-found default.
            // It goes before WHERE, e.g. " FROM Computer c WHERE x" becomes " FROM Computer c LEFT
            // OUTER JOIN Tbl t (nolock)  ON c.Computer_Idn = t.Computer_Idn  WHERE x".
            if ("t" == TableAlias)
            {
                string join = " LEFT OUTER JOIN " + tableName + " " + TableAlias + " (nolock)  ON ";
                join = join + ComputerAlias + ".Computer_Idn = " + TableAlias + ".Computer_Idn ";
                int ixWhere = Part3.ToUpper().IndexOf(" WHERE ");
                Part3 = ixWhere >= 0 ? Part3.Insert(ixWhere, join) : Part3 + join;
            }

            return true;
        }

    }

}
