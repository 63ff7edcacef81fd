/*
 * Pairs an interval unit (days, weeks, months or years) with its localized label from the resource
 * strings. WithinDate uses the unit type for its interval.
 */
using System;
using CyviVia.ManagementSuite.Controls.Resources;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class SearchDate
    {
        public SearchDate(DateType type)
        {
            this.Type = type;
        }

        public DateType Type { get; set; }

        public enum DateType
        {
            Days,
            Weeks,
            Months,
            Years
        }

        public string DisplayName
        {
            get
            {
                // Each named unit has its own resource string; the default branch covers integer
                // values cast to DateType that have no name.
                switch (this.Type)
                {
                    case DateType.Days:
                        return ObdeNorStrings.SEARCHDATE_DAYS;

                    case DateType.Weeks:
                        return ObdeNorStrings.SEARCHDATE_WEEKS;

                    case DateType.Months:
                        return ObdeNorStrings.SEARCHDATE_MONTHS;

                    case DateType.Years:
                        return ObdeNorStrings.SEARCHDATE_YEARS;

                    default:
                        return String.Empty;
                }
            }
        }
    }
}
