using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.Extensions;
using R = SAM.Client.UI.Resources;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts a UTC DateTime into a relative, user-friendly description of the date.
    /// </summary>
    public sealed class DateConverter : IValueConverter
    {
        #region Constants
        
        /// <summary>
        /// Days in a year.
        /// </summary>
        private const int DaysInYear = 365;

        /// <summary>
        /// Days in a week.
        /// </summary>
        private const int DaysInWeek = 7;
        #endregion

        #region Variables
        /// <summary>
        /// The <see cref="DateTime"/> value to be returned by <see cref="Now"/>. 
        /// When not set, <see cref="Now"/> returns the current local time.
        /// </summary>
        private DateTime? nowCache;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the nowCache, if it does not exist returns the Local Date and Time
        /// </summary>
        public DateTime Now
        { 
            get
            {
               // Setting a value fixes the reference time, so results are repeatable; otherwise it
               // is read on each access.
               return nowCache.HasValue ? nowCache.Value : DateTime.Now;
            }

            set
            {
                nowCache = value;
            }
        }
        #endregion

        #region Methods
       
        #region IValueConverter Members
        /// <summary>
        /// Converts a <see cref="DateTime"/> to a string representing the appropriate amount of time that has passed.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The return type; must be a string.</param>
        /// <param name="parameter">A parameter to pass to the converter; NOT USED.</param>
        /// <param name="culture">The culture for the return value.</param>
        /// <returns>If the <paramref name="value"/> is <c>null</c>, before 1970 or within a year of <see cref="DateTime.MaxValue"/>,
        /// it will return the text "Never". Otherwise, an interpretation of the given date
        /// is returned (e.g. Today, Tomorrow, last Monday, 20 days ago, in 6 months, 2 years ago, etc). If <paramref name="value"/> is not a
        /// DateTime, returns <c>null</c>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return R.StringResources.NeverDateString;
            }

            if (value is DateTime)
            {
                var now = Now;
                var newVal = ((DateTime)value);
                // Unspecified times are treated as UTC and shifted to local time, so all
                // comparisons run in local time.
                if (newVal.Kind != DateTimeKind.Local)
                {
                    newVal = newVal.ToLocalTime();
                }
                //    Check for a UTC DateTime which  represent a date before 1970 or after ~ year 7979 (The UTC data is prone to breaking over the end of the year) 
                if (new DateTime(1970, 1, 1) <= newVal && ((newVal <= DateTime.MaxValue.Subtract(new TimeSpan(DaysInYear, 0, 0, 0)))))
                {
                    var isFuture = newVal.CompareTo(now) > 0;
                    var delta = isFuture ? newVal.Subtract(now) : now.Subtract(newVal);

                    // Works on whole days of difference, not calendar days; day 0 is then split by
                    // the calendar date against the current date.
                    switch (delta.Days)
                    {
                        case 0:
                            if (isFuture)
                            {
                                // A gap under a day can still reach tomorrow, e.g. at 22:00 a time
                                // 5 hours ahead falls on the next day and gives Tomorrow.
                                if (newVal.Date != now.Date)
                                {
                                    return R.StringResources.TomorrowDateString;
                                }
                            }
                            else
                            {
                                // Likewise at 03:00 a time 5 hours back falls on the
                                // previous day and gives Yesterday.
                                if (newVal.Date != now.Date)
                                {
                                    return R.StringResources.YesterdayDateString;
                                }
                            }
                            return R.StringResources.TodayDateString;

                        case 1:
                            if (!isFuture)
                            {
                                return R.StringResources.YesterdayDateString;
                            }
                            return R.StringResources.TomorrowDateString;

                       default:
                            // Two to seven days give a weekday name, last or this, rather than a
                            // count.
                            if (delta.Days <= DaysInWeek)
                            {
                                var day = GetDayOfWeek(newVal);
                                if (!isFuture)
                                {
                                    return string.Format(R.StringResources.LastDayOfWeekDateString, day);
                                }

                                return string.Format(R.StringResources.ThisDayOfWeekDateString, day);
                            }

                            // Up to 365 days show as a plain day count, e.g. 20 days ago.
                            if (delta.Days <= DaysInYear)
                            {
                                if (!isFuture)
                                {
                                    return string.Format(R.StringResources.DaysAgoDateString, delta.Days);
                                }

                                return string.Format(R.StringResources.InDaysDateString, delta.Days);
                            }

                            // Longer gaps are split into months and years; the templates take
                            // months first, then years.
                            newVal.GetMonthsAndYearsToDate(now, out var months, out var years);

                            if (!isFuture)
                            {
                                return string.Format(R.StringResources.YearsMonthsAgoDateString, months, years);
                            }

                            return string.Format(R.StringResources.InYearsMonthsDateString, months, years);
                    }
                }
                else
                {
                    return R.StringResources.NeverDateString;
                }
            }
                // Values that are neither null nor a DateTime give null.
                return null;
        }

        private static string GetDayOfWeek(DateTime date)
        {
            string day = null;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    day = R.StringResources.MondayDateString;
                    break;
                case DayOfWeek.Tuesday:
                    day = R.StringResources.TuesdayDateString;
                    break;
                case DayOfWeek.Wednesday:
                    day = R.StringResources.WednesdayDateString;
                    break;
                case DayOfWeek.Thursday:
                    day = R.StringResources.ThursdayDateString;
                    break;
                case DayOfWeek.Friday:
                    day = R.StringResources.FridayDateString;
                    break;
                case DayOfWeek.Saturday:
                    day = R.StringResources.SaturdayDateString;
                    break;
                case DayOfWeek.Sunday:
                    day = R.StringResources.SundayDateString;
                    break;
            }

            // Every DayOfWeek value is covered, so a name is always found.
            return day;
        }
        /// <summary>
        /// Does not convert the value when going from <see cref="string"/> to <see cref="DateTime"/>.
        /// </summary>
        /// <param name="value">The initial value.</param>
        /// <param name="targetType">The <see cref="DateTime"/> type.</param>
        /// <param name="parameter">A parameter that can be passed to the converter that is not used in this implementation.</param>
        /// <param name="culture">A <see cref="CultureInfo"/> object that describes the culture to use in the converter that is not used in this
        /// implementation.</param>
        /// <returns>Nothing; the method always throws.</returns>
        /// <exception cref="NotSupportedException">Thrown in any case.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The displayed text is relative and cannot be parsed back to a date, so converting
            // back is not supported.
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
