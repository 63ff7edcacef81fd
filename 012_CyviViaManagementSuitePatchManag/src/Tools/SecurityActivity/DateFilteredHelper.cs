/*
 * Holds a SearchBarDateFilter and fixes the search mode: date-range search is always on, so
 * CanSearch is always false.
 */
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public class DateFilteredHelper : IDateFilteredHelper
    {
        public DateFilteredHelper(SearchBarDateFilter dateFilter)
        {
            DateFilter = dateFilter;
        }

        public SearchBarDateFilter DateFilter { get; set; }

        public bool CanSearch => !CanSearchWithDateRange;

        public bool CanSearchWithDateRange => true;
    }
}
