/*
 * Shows the license shipping fields, address, tracking number and shipped status among them, bound
 * to the shared LicenseDetailsViewModel, and greys their labels when the panel is disabled. OnOk
 * returns true without validation, and each text change in a text box goes through
 * Utils.UpdateTextBinding.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI.Common;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for the license shipping panel.
    /// </summary>
    public partial class LicenseShippingPanel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseShippingPanel()
            : base()
        {
            this.InitializeComponent();
            this.DataContext = ViewModelLocator.LicenseDetailsViewModelStatic;
            this.IsEnabledChanged += this.PanelIsEnabledChanged;
        }

        private void PanelIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Constants here is the same Common.Constants the other panels name in full, brought
            // in by the using directive.
            var color = this.IsEnabled ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            this.labelAddress1.Foreground = color;
            this.labelAddress2.Foreground = color;
            this.labelCity.Foreground = color;
            this.labelCountry.Foreground = color;
            this.labelShipped.Foreground = color;
            this.labelState.Foreground = color;
            this.labelTrackingNumber.Foreground = color;
            this.labelZip.Foreground = color;
        }

        /// <summary>
        /// Executed on ok being pressed.
        /// </summary>
        /// <returns>True</returns>
        public override bool OnOk()
        {
            // No field is checked before OK, so shipping data is accepted as entered.
            return true;
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs per text change; a sender that is not a TextBox fails the cast with
            // InvalidCastException.
            Utils.UpdateTextBinding((TextBox)sender);
        }
    }
}
