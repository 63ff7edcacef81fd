/*
 * Splits the span between two dates into whole years plus the remaining whole months, ignoring the
 * time of day and which date comes first. The result is zero or positive in every branch. A final
 * month or year that has not reached its day of the month is not counted.
 */
using System;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class DateTimeExtensions.
    /// </summary>
    public static class DateTimeExtensions
    {
        #region Methods

        /// <summary>Gets the months and years to date.</summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <param name="years">The years.</param>
        /// <param name="months">The months.</param>
        public static void GetMonthsAndYearsToDate(this DateTime source, DateTime target, out int years, out int months)
        {
            DateTime targetUtcDate = target.ToUniversalTime().Date;

            // The equality test uses UTC calendar dates, while the arithmetic below uses the local
            // Date values.
            int compare = targetUtcDate.CompareTo(source.ToUniversalTime().Date);

            if (compare == 0)
            {
                years = 0;
                months = 0;
                return;
            }

            //Determine which way the difference is going
            bool isTargetGreater = compare > 0;

            // The earlier date always becomes start, so every branch below counts forward from
            // start to end.
            DateTime start = isTargetGreater ? source.Date : target.Date;
            DateTime end = isTargetGreater ? target.Date : source.Date;

            years = 0;

            if (end.Year > start.Year)
            {
                years = end.Year - start.Year;
                start = start.AddYears(years);

                // Example: 2019-03-15 to 2021-07-10 gives years 2, months 4, and start becomes
                // 2021-07-15. Day 10 is before 15, so the result is 2 years 3 months.
                if (end.Month > start.Month)
                {
                    months = end.Month - start.Month;
                    start = start.AddMonths(months);
                }
                else if (end.Month == start.Month)
                {
                    months = 0;

                    // Example: 2019-05-20 to 2021-05-10 has not reached the anniversary, so the
                    // result is 1 year 11 months.
                    if (end.Day < start.Day)
                    {
                        years--;
                        months = 11;
                    }

                    return;
                }
                else
                {
                    // Example: 2019-10-05 to 2021-03-20 gives years 1, i = 7, months 5, and start
                    // moves back to 2021-03-05. Day 20 is not before 5, so the result is 1 year 5
                    // months.
                    years--;
                    int i = start.Month - end.Month;
                    months = 12 - i;
                    start = start.AddMonths(-i);
                }

                if (end.Day < start.Day)
                {
                    months--;
                }

                return;
            }

            // Example: 2021-01-31 to 2021-03-15 gives months 2, and start becomes 2021-03-31. Day
            // 15 is before 31, so the result is 1 month.
            if (end.Month > start.Month)
            {
                months = end.Month - start.Month;
                start = start.AddMonths(months);

                if (end.Day < start.Day)
                {
                    months--;
                }

                return;
            }

            // The same year and month, on different days, gives 0 years and 0 months.
            months = 0;
        }

        #endregion Methods
    }
}
