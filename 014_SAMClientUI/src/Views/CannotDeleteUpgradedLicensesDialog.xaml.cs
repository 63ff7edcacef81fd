using System;
using System.Linq;
using System.Windows;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// The dialog which will show the list of software licenses which have been upgraded
    /// </summary>
    public partial class CannotDeleteUpgradedLicensesDialog
    {
        // The view-model
        private readonly ILicensesViewModel model;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="licensesViewModel">The licenses view-model</param>
        public CannotDeleteUpgradedLicensesDialog(ILicensesViewModel licensesViewModel)
        {
            InitializeComponent();
            model = licensesViewModel;

            // set the data context
            DataContext = model;

            // Events and rows are wired only at run time, not in the designer.
            if (!model.IsInDesignMode)
            {
                Closed += OnDialogClosed;

                // Get the upgrades
                model.OnGetUpgradesCompleted += OnGetUpgradesCompleted;
                model.OnGetUpgradesError += OnGetUpgradesError;

                // Only get the upgrades which have been upgraded (the selected objects in view-model.licenses are the actual licenses)
                var query = from l in model.SelectedLicenses
                            where l.License.IsUpgraded == 1
                            select l;
                dgSummary.ItemsSource = query;
            }
        }


        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Unsubscribing when the dialog closes stops the longer-lived view model from keeping
            // this window alive or calling into it later.
            Closed -= OnDialogClosed;
            model.OnGetUpgradesCompleted -= OnGetUpgradesCompleted;
            model.OnGetUpgradesError -= OnGetUpgradesError;
        }

        /// <summary>
        /// Handle the Close button Click event
        /// </summary>
        void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        // Handle the OnGetUpgradesCompleted event
        private void OnGetUpgradesCompleted(object sender, GetUpgradesEventArgs args)
        {
            // The node passed to GetUpgrades comes back here, so the results land in the row that
            // was expanded.
            var displayDetail = (LicenseSummaryDisplayDetail)args.ViewNode;

            // Suspend the notifications while the upgrades are populated
            displayDetail.LicenseUpgrades.SuspendNotifications();
            displayDetail.LicenseUpgrades.AddRange(args.Licenses);
            displayDetail.LicenseUpgrades.ResumeNotifications();
        }       

        // Handle the OnGetUpgradesError event
        private void OnGetUpgradesError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToGetUpgrades, StringResources.ErrorTitle);
        }

        // Handle the dgSummary RowIsExpandedChanging event
        private void DgSummaryRowIsExpandedChanging(object sender, RowCancelEventArgs e)
        {
            // Get the selected license
            var dataElement = e.Row.Item as LicenseSummaryDisplayDetail;
            if (dataElement != null)
            {
                // Only get the Upgraded applications if the view model has not been populated
                if ((dataElement.LicenseUpgrades == null) || (dataElement.LicenseUpgrades.Count == 0))
                {
                    try
                    {
                        // Get the upgrades for the selected license
                        model.GetUpgrades(dataElement.License.SLM_SoftwareLicense_Idn, dataElement);
                    }
                    catch (Exception ex)
                    {
                        // Failures thrown at once by the request are reported through the same
                        // dialog as errors raised by the view model.
                        OnGetUpgradesError(this, new ExceptionEventArgs(ex));
                    }
                }
            }
        }
    }
}
