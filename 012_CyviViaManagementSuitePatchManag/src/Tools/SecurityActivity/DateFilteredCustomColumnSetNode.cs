/*
 * Adds date-range filtering to CustomColumnSetNode. The base query gets an action date condition
 * on the node's table alias, then the date-filtered helper puts ActionDate descending first in the
 * sort. The same helper executes the query through the SearchBarDateFilter.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Users;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public abstract class DateFilteredCustomColumnSetNode : CustomColumnSetNode
	{
        private readonly IDateFilteredHelper _dateFilteredHelper;
        private DefaultCustomColumnSetDateFilteredHelper _customColumnSetHelper;

        protected DateFilteredCustomColumnSetNode()
        {
            // The lambda defers reading TreeListControl until the filter needs it.
            _dateFilteredHelper =
                new DateFilteredHelper(new SearchBarDateFilter(() => TreeListControl));
        }

        protected SearchBarDateFilter DateFilter => _dateFilteredHelper.DateFilter;

        #region CanSearch Override

        public override bool CanSearch => _dateFilteredHelper.CanSearch;

        #endregion

        #region CanSearchWithDateRange Override

        public override bool CanSearchWithDateRange => _dateFilteredHelper.CanSearchWithDateRange;

        #endregion

        protected override CustomColumnSetHelper CustomColumnSetHelper =>
            _customColumnSetHelper ?? (_customColumnSetHelper =
                new DefaultCustomColumnSetDateFilteredHelper(TableName, DateFilter));

        protected override string GetSQL()
        {
            string sql = base.GetSQL();
            // Empty SQL is passed through unchanged.
            if ("" == sql) return sql;

            string tableAlias = SearchBarDateFilter.FindTableAlias(sql, TableName);
            // The alias is found in the generated SQL so the date condition names the same table
            // reference.
            sql = InvisibleTreeListNodeWithDalColumnSelector.AddActionFilter(sql, DateFilter.ActionDateFilter(tableAlias));

            sql = (CustomColumnSetHelper as DefaultCustomColumnSetDateFilteredHelper)?.ChangeSqlConditions(sql);
            return sql;
        }
    }
}
