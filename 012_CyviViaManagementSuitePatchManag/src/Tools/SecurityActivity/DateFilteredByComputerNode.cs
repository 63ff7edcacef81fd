/*
 * A ByComputerNode with date-range searching. The constructor wraps a SearchBarDateFilter bound to
 * TreeListControl in a DateFilteredHelper, and the search flags come from that helper. The lazily
 * cached data helper runs queries through the same date filter.
 */
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public abstract class DateFilteredByComputerNode : ByComputerNode
    {
        private IDateFilteredHelper _dateFilteredHelper;
        private DefaultCustomColumnSetDateFilteredHelper _customColumnSetHelper;

        protected DateFilteredByComputerNode()
        {
            // The lambda defers reading TreeListControl until the filter asks for it.
            _dateFilteredHelper = new DateFilteredHelper(new SearchBarDateFilter(() => TreeListControl));
        }

        protected SearchBarDateFilter DateFilter => _dateFilteredHelper.DateFilter;

        #region CanSearch Override
        public override bool CanSearch => _dateFilteredHelper.CanSearch;
        #endregion

        #region CanSearchWithDateRange Override
        public override bool CanSearchWithDateRange => _dateFilteredHelper.CanSearchWithDateRange;
        #endregion

        protected override CustomColumnSetHelper CustomColumnSetHelper => _customColumnSetHelper ?? (_customColumnSetHelper = new DefaultCustomColumnSetDateFilteredHelper(TableName, DateFilter));
    }
}
