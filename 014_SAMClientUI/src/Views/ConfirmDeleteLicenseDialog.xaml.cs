/*
 * Asks the user to confirm deleting the selected licenses, and closes itself once the licenses
 * view model reports that the deletion has finished. The constructor binds to the view model.
 * Outside design mode it also subscribes to the model's completion and error events and to the
 * window's Closed event, and closing removes all three subscriptions. Yes starts the deletion. On
 * success the dialog can recalculate usage and compliance, then closes with a true result and
 * raises ConfirmedDeleteLicenseCompleted. A failure, whether thrown at once or reported later,
 * shows an error dialog and leaves the window open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// ConfirmDeleteLicenseDialog is a child window that needs to close itself, rather than be closed by its parent.
    /// </summary>
    public partial class ConfirmDeleteLicenseDialog : CyviVia.ManagementSuite.Controls.LDRadWindow
    {
        private readonly ILicensesViewModel model;

        public ConfirmDeleteLicenseDialog(ILicensesViewModel licensesViewModel)
        {
            InitializeComponent();

            model = licensesViewModel;
            DataContext = model;

            // Design-time instances skip these subscriptions, so no handlers are attached to a
            // design-mode view model.
            if (!model.IsInDesignMode)
            {
                Closed += OnDialogClosed;

                model.OnDeleteSelectedLicensesCompleted += DeleteSelectedLicensesCompleted;
                model.OnDeleteSelectedLicensesError += DeleteSelectedLicensesError;
            }
        }
        public event EventHandler ConfirmedDeleteLicenseCompleted;

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Detaching here stops the view model, which is handed in from outside, from calling
            // back into a window that has already closed.
            Closed -= OnDialogClosed;

            model.OnDeleteSelectedLicensesCompleted -= DeleteSelectedLicensesCompleted;
            model.OnDeleteSelectedLicensesError -= DeleteSelectedLicensesError;
        }

        private void NoButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void YesButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                model.DeleteSelectedLicenses();
            }
            catch (Exception ex)
            {
                // A synchronous exception goes through the same handler as the model's error
                // event, so both failure paths show the same dialog.
                DeleteSelectedLicensesError(this, new ExceptionEventArgs(ex));
            }
        }

        private void DeleteSelectedLicensesCompleted(object sender, EventArgs args)
        {
            // An indeterminate checkbox (null) counts as unchecked, so no recalculation runs.
            if (cbCalculateUsage.IsChecked.GetValueOrDefault(false))
            {
                ViewModelLocator.CalculationsViewModelStatic.CalculateAllProductsUsageAndCompliance();
            }

            DialogResult = true;
            Close();
            // This is raised after Close, so listeners see the dialog already closed with
            // DialogResult true and its model handlers detached.
            if (ConfirmedDeleteLicenseCompleted != null)
            {
                ConfirmedDeleteLicenseCompleted(this, new EventArgs());
            }
        }

        private void DeleteSelectedLicensesError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToDeleteLicenses, StringResources.ErrorTitle);
        }
    }
}
