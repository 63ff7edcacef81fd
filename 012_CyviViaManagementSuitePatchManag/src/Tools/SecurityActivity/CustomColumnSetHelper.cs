/*
 * Runs a query against the cached database through an overridable step: GetDataTable takes
 * DBCache.db and passes it with the SQL to GenerateDataTable. The default helper executes the SQL
 * directly and can rewrite a query to sort first on the table's ActionDate, descending. The
 * date-filtered variant keeps that rewrite but lets its SearchBarDateFilter execute the query.
 */
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public abstract class CustomColumnSetHelper
    {
        protected abstract DataTable GenerateDataTable(CyviViaDatabase database, string sql);

        protected CustomColumnSetHelper(string tableName)
        {
            TableName = tableName;
        }

        protected string TableName { get; }

        public DataTable GetDataTable(string sql)
        {
            var database = DBCache.db;
            return GenerateDataTable(database, sql);
        }
    }

    internal class DefaultCustomColumnSetHelper : CustomColumnSetHelper
    {
        public DefaultCustomColumnSetHelper(string tableName) : base(tableName)
        {
        }

        /// <summary>
        /// Rebuilds the statement from the parser's parts and moves TableAlias.ActionDate desc to
        /// the front of ORDER BY, or marks an existing ActionDate sort desc. For example, an order
        /// list "c.Computer_Idn" with alias "t" becomes "t.ActionDate desc, c.Computer_Idn".
        /// </summary>
        public string ChangeSqlConditions(string sql)
        {
            var sqlParser = new ExtendedSQLParser();
            sqlParser.Parse(sql, TableName);
            string ret = sqlParser.Part1 + sqlParser.Part2 + sqlParser.Part3;
            ret += " ORDER BY " + sqlParser.Part4X(sqlParser.TableAlias, "ActionDate", "desc");
            return ret;
        }

        protected override DataTable GenerateDataTable(CyviViaDatabase database, string sql)
        {
            return ((Database.Database) database).ExecuteDataTable(sql);
        }
    }

    internal class DefaultCustomColumnSetDateFilteredHelper : DefaultCustomColumnSetHelper
    {
        public DefaultCustomColumnSetDateFilteredHelper(string tableName, SearchBarDateFilter dateFilter)
            : base(tableName)
        {
            DateFilter = dateFilter;
        }

        protected SearchBarDateFilter DateFilter { get; set; }

        protected override DataTable GenerateDataTable(CyviViaDatabase database, string sql)
        {
            return DateFilter.ExecuteDataTable(database, sql);
        }
    }

}
