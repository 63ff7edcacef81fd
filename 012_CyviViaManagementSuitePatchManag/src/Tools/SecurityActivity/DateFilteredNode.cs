/*
 * A SecurityActivityNode with the same date-filter wiring as the other date-filtered nodes: a
 * SearchBarDateFilter bound lazily to TreeListControl, in a DateFilteredHelper that supplies the
 * search flags.
 */
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public abstract class DateFilteredNode : SecurityActivityNode
    {
        private IDateFilteredHelper _dateFilteredHelper;

        protected DateFilteredNode()
        {
            _dateFilteredHelper = new DateFilteredHelper(new SearchBarDateFilter(() => TreeListControl));
        }

        protected SearchBarDateFilter DateFilter => _dateFilteredHelper.DateFilter;

        #region CanSearch Override
        public override bool CanSearch => _dateFilteredHelper.CanSearch;
        #endregion
        
        #region CanSearchWithDateRange Override
        public override bool CanSearchWithDateRange => _dateFilteredHelper.CanSearchWithDateRange;
        #endregion
    }
}
