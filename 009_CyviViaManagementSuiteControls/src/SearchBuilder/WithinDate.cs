/*
 * Holds a numeric interval and its day, week, month or year unit as plain settable properties.
 */
namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class WithinDate
    {
        public WithinDate() { }
        public double IntervalValue
        { get; set; }
        public SearchDate.DateType IntervalType
        { get; set; }
    }
}
