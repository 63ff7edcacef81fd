/*
 * Edits the details of one software license: compliance type, computer group, reseller, quantities
 * and unit price, with the view model from the locator as data context. Outside design mode and
 * tests, the constructor registers Messenger handlers and then sends the requests for computer
 * groups and vendors. Replies fill the combo boxes and the reseller suggestions. When the
 * "GetLicenseDetailCompleted" message arrives, both combo selections are re-matched to the loaded
 * license. Selection handlers write choices back into the model, OK runs the name and reseller
 * checks, and OnClosed removes every Messenger registration made in the constructor.
 */
namespace SAM.Client.UI.Views
{
    using System;
    using System.Windows.Controls;
    using GalaSoft.MvvmLight.Messaging;
    using CyviVia.ManagementSuite.Controls;
    using CyviVia.ManagementSuite.Controls.Extensions;
    using SAM.Client.UI.Common;
    using SAM.Client.UI.Converters;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Resources;
    using SAM.Client.UI.Utility;
    using SAM.Client.UI.ViewModel;
    using Telerik.Windows.Controls;
    using System.Collections.Generic;
    using System.Windows;
    using System.Linq;
    using SAM.Business.Enums;
    using System.Globalization;

    /// <summary>
    /// An ObdeNor panel object that shows details and descriptions associated with the selected software license group.
    /// </summary>
    public partial class LicenseDefinitionPanel : PanelObject
    {
        private readonly LicenseDetailsViewModel model;
        /// <summary>
        /// Upper limit for the quantity up-down, set in the constructor in place of the control's
        /// smaller default.
        /// </summary>
        private const double MaxQuantity = 9999999;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseDefinitionPanel"/> class.
        /// </summary>
        public LicenseDefinitionPanel()
        {
            this.InitializeComponent();
            
            // The panel shares the locator's static view model, so every instance edits the same
            // license details.
            this.model = ViewModelLocator.LicenseDetailsViewModelStatic;
            this.DataContext = this.model;

            this.acReseller.MinimumPopulateDelay = 300; // go against server every 300 ms

            // the numeric controls should allow for larger values than the ushort defaults
            this.udUnitPrice.Maximum = 21474836;
            this.udQuantity.Maximum = MaxQuantity;

            // don't register for messages while in design mode
            if (this.model.IsInDesignMode || Globals.Instance.IsTest)
            {
                return;
            }

            // Each Completed and Error handler is registered before its request is sent, so a
            // reply delivered during Send is not missed.
            Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, "GetComputerGroupsCompleted", this.GetComputerGroupsCompleted);
            Messenger.Default.Register<Exception>(this, "GetComputerGroupsError", this.GetComputerGroupsError);
            Messenger.Default.Send<string>("GetComputerGroups", "GetComputerGroups");

            Messenger.Default.Register<IEnumerable<string>>(this, "GetVendorsCompleted", this.GetVendorsCompleted);
            Messenger.Default.Register<Exception>(this, "GetVendorsError", this.GetVendorsError);
            Messenger.Default.Send<string>("GetVendors", "GetVendors");

            Messenger.Default.Register<string>(this, "GetLicenseDetailCompleted", this.GetLicenseDetailCompleted);

            // Keeps label colours in step with the panel's enabled state; see
            // PanelIsEnabledChanged.
            this.IsEnabledChanged += this.PanelIsEnabledChanged;

            // Both up-downs share one handler from RadNumericUpDownEventHandlers instead of a
            // handler per control.
            this.udQuantity.ValueChanged += RadNumericUpDownEventHandlers.RadNumericUpDown_ValueChanged;
            this.udUnitPrice.ValueChanged += RadNumericUpDownEventHandlers.RadNumericUpDown_ValueChanged;

            // Add the Compliance Types to combobox
            List<AutoCompleteDisplaySummary> complianceDisplaySummaries = new List<AutoCompleteDisplaySummary>()
            {
                this.GetComplianceDisplaySummary(LicenseComplianceType.NewProduct),
                this.GetComplianceDisplaySummary(LicenseComplianceType.CompetitiveUpgrade),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Oem),
                this.GetComplianceDisplaySummary(LicenseComplianceType.ProductUpgrade),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Volume),
                this.GetComplianceDisplaySummary(LicenseComplianceType.EnterpriseAgreement),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Unknown),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Freeware),
                this.GetComplianceDisplaySummary(LicenseComplianceType.PublicDomain),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Shareware),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Floating),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Site),
                this.GetComplianceDisplaySummary(LicenseComplianceType.Maintenance)
            };
            // The order comes from AutoCompleteDisplaySummary's own comparison, not from the order
            // of the enum values listed above.
            complianceDisplaySummaries.Sort();
            // The model's current SoftwareLicenseType is passed as the item to preselect.
            Utils.AddDisplaySummariesToTelerikComboBox(this.cbComplianceType, complianceDisplaySummaries, this.model.SoftwareLicenseType);
        }

        /// <summary>
        /// Applies one brush to every label and read-only text block, normal when enabled and
        /// disabled when not, so all of them switch together.
        /// </summary>
        private void PanelIsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var labelBrush = this.IsEnabled
                                ? Constants.NormalTextBrush
                                : Constants.DisabledTextBrush;

            this.labelComplianceType.Foreground = labelBrush;
            this.labelComputerGroup.Foreground = labelBrush;
            this.labelConsumption.Foreground = labelBrush;
            this.labelExpirationDate.Foreground = labelBrush;
            this.labelLicenseName.Foreground = labelBrush;
            this.labelLicenseQuantity.Foreground = labelBrush;
            this.labelPurchaseDate.Foreground = labelBrush;
            this.labelPurchaseQuantity.Foreground = labelBrush;
            this.labelUnitPrice.Foreground = labelBrush;
            this.labelVendor.Foreground = labelBrush;

            this.tbPurchaseQuantityReadOnly.Foreground = labelBrush;
            this.tbQuantityReadOnly.Foreground = labelBrush;
            this.tbConsumptionReadOnly.Foreground = labelBrush;
        }

        /// <inheritdoc />
        public override void OnClosed()
        {
            // Each handler registered in the constructor is removed, so replies requested by a
            // later panel are not delivered to this closed one; base.OnClosed runs last.
            Messenger.Default.Unregister<IEnumerable<AutoCompleteDisplaySummary>>(this, this.GetComputerGroupsCompleted);
            Messenger.Default.Unregister<Exception>(this, this.GetComputerGroupsError);

            Messenger.Default.Unregister<IEnumerable<string>>(this, this.GetVendorsCompleted);
            Messenger.Default.Unregister<Exception>(this, this.GetVendorsError);

            Messenger.Default.Unregister<string>(this, this.GetLicenseDetailCompleted);

            base.OnClosed();
        }

        /// <summary>
        /// Builds the computer group list with a synthetic "all computers" entry of Idn -1 placed
        /// before the server's groups.
        /// </summary>
        private void GetComputerGroupsCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            // Create the list of AutoCompleteDisplaySummaries including the custom all computers group
            var completeDisplaySummaries = new List<AutoCompleteDisplaySummary>
                                      {
                                          new AutoCompleteDisplaySummary { DisplayName = StringResources.AllComputerGroup, Idn = -1 }
                                      };
            completeDisplaySummaries.AddRange(displaySummaries);

            // A stored group Idn of zero or below is mapped to -1, so a license with
            // ComputerGroup_Idn 0 shows the "all computers" entry as selected.
            Utils.AddDisplaySummariesToTelerikComboBox(
                this.cbComputerGroups, 
                completeDisplaySummaries, 
                this.model.LicenseDetails.SoftwareLicense.ComputerGroup_Idn <= 0 ? -1 : this.model.LicenseDetails.SoftwareLicense.ComputerGroup_Idn);
        }

        private void GetComputerGroupsError(Exception e)
        {
        }

        private void GetVendorsCompleted(IEnumerable<string> vendors)
        {
            // The vendor names become the reseller box's suggestions; the box keeps free text,
            // which ValidateResellerLength checks.
            this.acReseller.ItemsSource = vendors;
        }

        private void GetVendorsError(Exception e)
        {
        }

        /// <summary>
        /// The message payload is unused; it only signals that LicenseDetails now holds a loaded
        /// license, so both combo boxes are re-matched by Idn.
        /// </summary>
        private void GetLicenseDetailCompleted(string ignore)
        {
            // The Idn is compared exactly, with no mapping for zero or below, so any Idn with no
            // matching item leaves SelectedItem null.
            var computerGroupDisplaySummary =
                this.cbComputerGroups.Items.OfType<AutoCompleteDisplaySummary>()
                    .FirstOrDefault(
                        autoCompleteDisplaySummary =>
                        autoCompleteDisplaySummary.Idn
                        == this.model.LicenseDetails.SoftwareLicense.ComputerGroup_Idn);

            this.cbComputerGroups.SelectedItem = computerGroupDisplaySummary;

            // When the license has no compliance type, the compliance combo box keeps its current
            // selection.
            if (this.model.LicenseDetails.SoftwareLicense.SoftwareLicenseType.HasValue)
            {
                var complianceTypeAutoCompleteDisplaySummary =
                    this.cbComplianceType.Items.OfType<AutoCompleteDisplaySummary>()
                        .FirstOrDefault(
                            computerGroupAutoCompleteDisplaySummary =>
                            computerGroupAutoCompleteDisplaySummary.Idn
                            == this.model.LicenseDetails.SoftwareLicense.SoftwareLicenseType.Value);

                this.cbComplianceType.SelectedItem = complianceTypeAutoCompleteDisplaySummary;
            }
        }

        private void ComputerGroupSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection is treated as Idn -1, so the model receives -1 rather than
            // keeping a stale group.
            var autoCompleteDisplaySummary = this.cbComputerGroups.SelectedItem as AutoCompleteDisplaySummary ?? new AutoCompleteDisplaySummary { DisplayName = " ", Idn = -1 };
            this.model.LicenseDetails.SoftwareLicense.ComputerGroup_Idn = autoCompleteDisplaySummary.Idn;
        }

        private void ComplianceTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared compliance selection likewise stores -1 in the model's
            // SoftwareLicenseType.
            var autoCompleteDisplaySummary = this.cbComplianceType.SelectedItem as AutoCompleteDisplaySummary ?? new AutoCompleteDisplaySummary { DisplayName = " ", Idn = -1 };
            this.model.SoftwareLicenseType = autoCompleteDisplaySummary.Idn;
        }

        private void TextBoxTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // The binding is pushed on every text change instead of waiting for focus loss.
                Utils.UpdateTextBinding(textBox);
                
                //Need to update Sheet header
                string newHeaderText = this.tbName.Text;
                Messenger.Default.Send(newHeaderText, "SheetSubtitleTextChanged");
            }
        }

        /// <inheritdoc />
        public override bool OnOk()
        {
            var valid = true;

            // Both checks always run, with no early return, so the name error and the reseller
            // error can show at the same time.
            if (!this.ValidateName())
            {
                valid = false;
            }

            if (!this.ValidateResellerLength())
            {
                valid = false;
            }

            return valid;
        }

        private bool ValidateName()
        {
            // Any error from an earlier OK is cleared first, so a corrected name stops showing it.
            this.tbName.ClearValidationError();
            
            var valid = true;

            // Only null or empty text fails; a name of spaces passes.
            if (string.IsNullOrEmpty(this.tbName.Text))
            {
                this.tbName.SetValidation(StringResources.LicenseNameRequiredError);
                this.tbName.RaiseValidationError();
                valid = false;
            }

            return valid;
        }

        private bool ValidateResellerLength()
        {
            this.acReseller.ClearValidationError();
            
            var valid = true;

            try
            {
                // Text of 256 characters fails and 255 passes; the exception goes straight to the
                // catch below, which sets the error.
                if (!string.IsNullOrEmpty(this.acReseller.Text) && this.acReseller.Text.Length > 255)
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                this.acReseller.SetValidation(StringResources.ResellerLengthError);
                this.acReseller.RaiseValidationError();
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Idn holds the enum's integer value, which is what GetLicenseDetailCompleted compares
        /// with SoftwareLicenseType; the label comes from LicenseComplianceTypeConverter in the
        /// current UI culture.
        /// </summary>
        private AutoCompleteDisplaySummary GetComplianceDisplaySummary(LicenseComplianceType complianceType)
        {
            return new AutoCompleteDisplaySummary
            {
                DisplayName = (string)new LicenseComplianceTypeConverter().Convert((int)complianceType, typeof(string), null, CultureInfo.CurrentUICulture),
                Idn = (int)complianceType
            };
        }
    }
}
