/*
 * Checks the product reclamation task settings shown in this panel, both while the user edits them
 * and when OK is pressed. The view-model constructor makes the model the data context and, outside
 * design mode, connects change events from the model and the three selector controls to one
 * validator per field. When the model reports that the reclamation has loaded, the whole form is
 * checked again. Each validator treats a collapsed or disabled control as valid; otherwise it
 * checks the model's values and sets or clears that control's error display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.AdministrationService.ProductReclamation;
using SAM.Client.UI.AdministrationService.ProductReclamationSetting;
using SAM.Client.UI.Common;
using SAM.Client.UI.Common.Extensions;
using SAM.Client.UI.ProductReclamationService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using ValidationExtensions = CyviVia.ManagementSuite.Controls.Extensions.ValidationExtensions;

namespace SAM.Client.UI.Views
{
    public partial class ProductReclamationTaskPanel : PanelObject
    {
        #region Properties and fields
        /// <summary>
        /// Assigned only by the view-model constructor; the parameterless constructor leaves it
        /// null, which the three selector validators test for.
        /// </summary>
        private readonly IProductReclamationViewModel model;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds only the XAML content; the view-model constructor chains to it before wiring
        /// anything.
        /// </summary>
        public ProductReclamationTaskPanel()
        {
            InitializeComponent();
        }

        public ProductReclamationTaskPanel(IProductReclamationViewModel viewModel)
            : this()
        {
            model = viewModel;
            DataContext = model;

            // In design mode no handlers are attached, so editing never triggers validation.
            if (!model.IsInDesignMode)
            {
                model.OnUninstallPackageChanged += OnUninstallPackageChanged;
                // Once the reclamation data arrives, every field is checked so errors show without
                // waiting for OK.
                model.OnGetProductReclamationCompleted += OnGetProductReclamationCompleted;
                DeliveryMethodSelector.OnDeliverMethodChanged += OnDeliveryMethodChanged;
                DistributionAndPatchSettingSelector.OnDistributionAndPatchSettingChanged += OnDistributionAndPatchSettingChanged;
                RebootSettingSelector.OnRebootSettingChanged += OnRebootSettingChanged;
            }
        }

        private void OnUninstallPackageChanged(object sender, EventArgs e)
        {
            ValidateUninstallPackage();
        }

        private void OnDeliveryMethodChanged(object sender, EventArgs e)
        {
            ValidateDeliveryMethod();
        }

        private void OnDistributionAndPatchSettingChanged(object sender, EventArgs e)
        {
            ValidateDistributionAndPatchSetting();
        }

        private void OnRebootSettingChanged(object sender, EventArgs e)
        {
            ValidateRebootSetting();
        }

        private void OnGetProductReclamationCompleted(object sender, EventArgs args)
        {
            Validate();
        }
        #endregion

        #region Methods
        public override void OnClosed()
        {
            model.OnUninstallPackageChanged -= OnUninstallPackageChanged;
            base.OnClosed();
        }

        /// <summary>
        /// The panel is accepted only when the full validation below succeeds.
        /// </summary>
        public override bool OnOk()
        {
            return Validate();
        }

        private bool Validate()
        {
            // Each check runs even after an earlier one fails, so every invalid control shows its
            // error at the same time.
            bool bResult = true;

            // With reclamation turned off, none of the settings below are checked.
            if (!model.ProductReclamation.IsEnabled)
            {
                return true;
            }

            if (!ValidateUninstallPackage())
            {
                bResult = false;
            }

            if (!ValidateDeliveryMethod())
            {
                bResult = false;
            }

            if (!ValidateDistributionAndPatchSetting())
            {
                bResult = false;
            }

            if (!ValidateRebootSetting())
            {
                bResult = false;
            }

            return bResult;
        }

        private bool ValidateUninstallPackage()
        {
            // Clearing first means a box that is now valid, hidden or disabled shows no leftover
            // error.
            tbUninstallPackageReadOnly.ClearValidationError();

            if (tbUninstallPackageReadOnly.Visibility == Visibility.Collapsed || !tbUninstallPackageReadOnly.IsEnabled)
                return true;

            bool validated = true;

            // The model both checks the package and refreshes its display text; false means no
            // package is set, which is reported as a required-field error.
            if (!model.ValidateAndUpdateUninstallPackageDisplay())
            {
                tbUninstallPackageReadOnly.SetValidation(StringResources.UninstallPackageRequiredError);
                tbUninstallPackageReadOnly.RaiseValidationError();
                validated = false;
            }

            return validated;
        }

        private bool ValidateDeliveryMethod()
        {
            // A hidden or disabled selector, or a missing model, counts as valid and is told to
            // show no error.
            if (model == null ||
                DeliveryMethodSelector.Visibility == Visibility.Collapsed ||
                !DeliveryMethodSelector.IsEnabled)
            {
                DeliveryMethodSelector.ValidateDeliveryMethod(true);
                return true;
            }

            // Valid only with a positive id and a non-blank name: an id of null or 0 fails, and so
            // does id 3 with a name of "  ".
            if ((!model.ProductReclamation.DeliveryMethod_Idn.HasValue ||
                model.ProductReclamation.DeliveryMethod_Idn <= 0) ||
                string.IsNullOrWhiteSpace(model.ProductReclamation.DeliveryMethod))
            {
                DeliveryMethodSelector.ValidateDeliveryMethod(false);
                return false;
            }

            DeliveryMethodSelector.ValidateDeliveryMethod(true);
            return true;
        }

        private bool ValidateDistributionAndPatchSetting()
        {
            if (model == null ||
                DistributionAndPatchSettingSelector.Visibility == Visibility.Collapsed ||
                !DistributionAndPatchSettingSelector.IsEnabled)
            {
                DistributionAndPatchSettingSelector.ValidateDistributionAndPatchSettings(true);
                return true;
            }

            // Same rule as the delivery method: a positive behavior id and a non-blank behavior
            // name are both required.
            if ((!model.ProductReclamation.DistAgentBehavior_Idn.HasValue ||
                model.ProductReclamation.DistAgentBehavior_Idn <= 0) ||
                string.IsNullOrWhiteSpace(model.ProductReclamation.DistAgentBehavior))
            {
                DistributionAndPatchSettingSelector.ValidateDistributionAndPatchSettings(false);
                return false;
            }

            DistributionAndPatchSettingSelector.ValidateDistributionAndPatchSettings(true);
            return true;
        }

        private bool ValidateRebootSetting()
        {
            if (model == null ||
                RebootSettingSelector.Visibility == Visibility.Collapsed ||
                !RebootSettingSelector.IsEnabled)
            {
                RebootSettingSelector.ValidateRebootSetting(true);
                return true;
            }

            // Same rule again, for the reboot behavior id and name.
            if ((!model.ProductReclamation.RebootAgentBehavior_Idn.HasValue ||
                model.ProductReclamation.RebootAgentBehavior_Idn <= 0) ||
                string.IsNullOrWhiteSpace(model.ProductReclamation.RebootAgentBehavior))
            {
                RebootSettingSelector.ValidateRebootSetting(false);
                return false;
            }

            RebootSettingSelector.ValidateRebootSetting(true);
            return true;
        }
        #endregion
    }
}
