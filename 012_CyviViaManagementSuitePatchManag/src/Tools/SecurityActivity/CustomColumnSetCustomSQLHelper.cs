namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    /// <summary>
    /// Subclasses return a format string whose {0} is replaced with the patch history date filter
    /// for the table alias.
    /// </summary>
    public abstract class CustomColumnSetCustomSQLHelper : CustomColumnSetHelper
    {
        protected abstract string ParseAndGenerate(string sql, ExtendedSQLParser sqlParser);

        protected CustomColumnSetCustomSQLHelper(string tableName, SearchBarDateFilter dateFilter)
            : base(tableName)
        {
            DateFilter = dateFilter;
        }

        protected SearchBarDateFilter DateFilter { get; set; }
        
        protected string AddColumn(string column, string part2)
        {
            // Returns "column, " unless the text already appears anywhere in part2. This is a
            // case-insensitive substring test, so "a.Id" also matches "a.IdX".
            return part2.ToLower().IndexOf(column.ToLower()) >= 0 ? "" : column + ", ";
        }

        public virtual string ChangeSqlConditions(string sql, string tableName)
        {
            // SQL from (major) module looks like ...  "select .. from MFG.. i left outer join Computer c   on .. where i.Computer_Idn + ...  where IF_DESCR = "(I/O APIC Interrupt Controller)(21)"                          order by ... "
            // We want ...                            "select .. from MFG.. i LEFT OUTER JOIN Computer c ON c.Computer_Idn = i.Computer_Idn where date filter where IF_DESCR = "(I/O APIC Interrupt Controller)(21)" group by ... "

            var sqlParser = new ExtendedSQLParser();
            // Unparsable or empty SQL yields "".
            if (!sqlParser.Parse(sql, tableName)) return "";

            sql = string.Format(ParseAndGenerate(sql, sqlParser), DateFilter.PatchHistoryDateFilter(sqlParser.TableAlias));

            return sql;
        }
    }
}
