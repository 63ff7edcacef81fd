/*
 * Lets the user pick a date in a dialog whose bindings use DatePickerViewModelStatic from
 * ViewModelLocator. OK and Cancel differ only in the DialogResult they set before closing.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public partial class DatePickerDialog : CyviVia.ManagementSuite.Controls.LDRadWindow
    {
        public DatePickerDialog()
        {
            InitializeComponent();

            // The view model comes from ViewModelLocator rather than from the caller.
            DataContext = ViewModelLocator.DatePickerViewModelStatic;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
