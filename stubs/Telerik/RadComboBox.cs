// Stand-in for the Telerik combo box, date picker and calendar: the WPF ComboBox, DatePicker and Calendar.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }

    public class RadDatePicker : DatePicker
    {
    }

    public class RadCalendar : Calendar
    {
    }
}
