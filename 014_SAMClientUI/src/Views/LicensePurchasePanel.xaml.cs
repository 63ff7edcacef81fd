/*
 * Shows the license purchase fields bound to the shared LicenseDetailsViewModel and greys their
 * labels when the panel is disabled. OnOk returns true without checking any field, and each text
 * change in a text box is passed to Utils.UpdateTextBinding.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI.Common;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views.Controls;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for the license purchase panel.
    /// </summary>
    public partial class LicensePurchasePanel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicensePurchasePanel()
            : base()
        {
            this.InitializeComponent();

            // The license panels in this document all bind to the same
            // ViewModelLocator.LicenseDetailsViewModelStatic property.
            this.DataContext = ViewModelLocator.LicenseDetailsViewModelStatic;
            this.IsEnabledChanged += this.PanelIsEnabledChanged;
        }

        private void PanelIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Labels are recoloured by hand; a label added to the markup must be listed here to
            // follow the enabled state.
            var color = this.IsEnabled ? Common.Constants.NormalTextBrush : Common.Constants.DisabledTextBrush;
            this.labelCoverageBeginDate.Foreground = color;
            this.labelCoverageCost.Foreground = color;
            this.labelCoverageEndDate.Foreground = color;
            this.labelOrderLineNumber.Foreground = color;
            this.labelPurchaseOrderNumber.Foreground = color;
            this.labelPurchasedBy.Foreground = color;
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
            // Runs on every text change, not only on focus loss; the sender must be a TextBox or
            // the cast throws InvalidCastException.
            Utils.UpdateTextBinding((TextBox)sender);
        }
    }
}
