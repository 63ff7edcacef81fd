/*
 * Shows the license record fields, such as key, serial number, location and notes, bound to the
 * shared LicenseDetailsViewModel, and greys their labels when the panel is disabled. OnOk returns
 * true without checking anything, and every text change in a text box is handed to
 * Utils.UpdateTextBinding.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for the license records panel.
    /// </summary>
    public partial class LicenseRecordsPanel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseRecordsPanel()
            : base()
        {
            this.InitializeComponent();
            this.DataContext = ViewModelLocator.LicenseDetailsViewModelStatic;
            this.IsEnabledChanged += this.PanelIsEnabledChanged;
        }

        private void PanelIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Eight labels are recoloured by hand; a label added to the markup must be listed here
            // too or it keeps its colour when the panel is disabled.
            var color = this.IsEnabled ? Common.Constants.NormalTextBrush : Common.Constants.DisabledTextBrush;
            this.labelLicenseKey.Foreground = color;
            this.labelLocation.Foreground = color;
            this.labelManufacturerInvoiceNumber.Foreground = color;
            this.labelManufacturerPartNumber.Foreground = color;
            this.labelNotes.Foreground = color;
            this.labelProductDescription.Foreground = color;
            this.labelSerialNumber.Foreground = color;
            this.labelSupportingDocuments.Foreground = color;
        }

        /// <summary>
        /// Executed on ok being pressed.
        /// </summary>
        /// <returns>True</returns>
        public override bool OnOk()
        {
            return true;
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Called on each text change; the sender must be a TextBox or the cast throws
            // InvalidCastException.
            Utils.UpdateTextBinding((TextBox)sender);
        }
    }
}
