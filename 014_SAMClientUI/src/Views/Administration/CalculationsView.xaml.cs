using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Common;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Telemetry;

namespace SAM.Client.UI.Views.Administration
{
    /// <summary>
    /// Interaction logic for the calculations view.
    /// </summary>
    public partial class CalculationsView
    {
        /// <summary>
        /// The refresh calculate compliance timer.
        /// </summary>
        private Timer refreshCalculateComplianceTimer;

        /// <summary>
        /// The refresh publish ldappl timer.
        /// </summary>
        private Timer refreshPublishLdapplTimer;

        /// <summary>
        /// The refresh run reclamation timer.
        /// </summary>
        private Timer refreshRunReclamationTimer;

        /// <summary>
        /// Gets the View Model.
        /// </summary>
        public CalculationsViewModel ViewModel
        {
            get
            {
                // When the DataContext is not yet a CalculationsViewModel, as in the constructor
                // before it is assigned, the shared static instance from the locator is used.
                return DataContext as CalculationsViewModel ?? ViewModelLocator.CalculationsViewModelStatic;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationsView"/> class.
        /// </summary>
        public CalculationsView()
        {
            // Required to initialize variables
            InitializeComponent();

            // Set the data context
            DataContext = ViewModel;

            // Hookup calculations page loaded
            Loaded += CalculationsViewLoaded;

            // Update the error text to be red
            tbLastErrorProductUsageAndComplianceCalculationText.Foreground = Constants.ErrorTextBrush;
            tbLastErrorPublishLdApplText.Foreground = Constants.ErrorTextBrush;
            tbLastErrorRunReclamationText.Foreground = Constants.ErrorTextBrush;

            // Don't execute in designer
            if (!ViewModel.IsInDesignMode)
            {
                // Hookup to the product usage and compliance calculation events
                ViewModel.ProductUsageAndComplianceInProgress += ProductUsageAndComplianceInProgress;
                // Completion and error handlers stop the matching refresh timer, so a finished or
                // failed run no longer polls.
                ViewModel.ProductUsageAndComplianceCompleted += ProductUsageAndComplianceCompleted;
                ViewModel.ProductUsageAndComplianceCalculationError += ProductUsageAndComplianceCalculationError;

                // Hookup to the publish ldappl events
                ViewModel.PublishLdApplInProgress += PublishLdApplInProgress;
                ViewModel.PublishLdApplCompleted += PublishLdApplCompleted;
                ViewModel.PublishLdapplError += PublishLdapplError;

                // Hookup to the run reclamation events
                ViewModel.RunReclamationInProgress += RunReclamationInProgress;
                ViewModel.RunReclamationCompleted += RunReclamationCompleted;
                ViewModel.RunReclamationError += RunReclamationError;

                // Hookup to the get calculate product when saving events
                ViewModel.GetCalculateProductWhenSavingCompleted += GetCalculateProductWhenSavingCompleted;
                ViewModel.GetCalculateProductWhenSavingError += GetCalculateProductWhenSavingError;

                // Hookup to the set calculate product when saving events
                ViewModel.SetCalculateProductWhenSavingCompleted += SetCalculateProductWhenSavingCompleted;
                ViewModel.SetCalculateProductWhenSavingError += SetCalculateProductWhenSavingError;
            }
        }

        /// <summary>
        /// Called when the calculations view is loaded.
        /// </summary>
        /// <param name="sender">
        /// The sender of this event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void CalculationsViewLoaded(object sender, RoutedEventArgs e)
        {
            // Refresh all of the data
            ViewModel.RefreshAll();
        }

        /// <summary>
        /// The product usage and compliance calculation errror.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The error event arguments.
        /// </param>
        private void ProductUsageAndComplianceCalculationError(object sender, ExceptionEventArgs args)
        {
            // Stop the timer
            DeleteCalculateComplianceTimer();

            // Get this as fault exception detail with a type of InvalidComputerGroupException
            var detail = args.TheException as FaultException<ExceptionDetail>;
            // Only an InvalidComputerGroupException fault from the service gets the specialised
            // message. Any other failure falls through to the generic dialog below.
            if (detail != null && detail.Detail.Type == "SAM.Business.InvalidComputerGroupException")
            {
                // Get the computer group name
                string computerGroupName;
                try
                {
                    // The group name is taken as the text between the first two single quotes. For
                    // example, in "Group 'Sales' is invalid" the first quote is at 6, so
                    // startIndex is 7, the closing quote is at 12 and the result is "Sales".
                    var startIndex = args.TheException.Message.IndexOf("'", StringComparison.InvariantCulture) + 1;
                    var endIndex = args.TheException.Message.IndexOf("'", startIndex, StringComparison.InvariantCulture);
                    // With no quotes, startIndex becomes 0 and endIndex becomes -1. Substring then
                    // throws, and the catch falls back to an empty name.
                    computerGroupName = args.TheException.Message.Substring(startIndex, endIndex - startIndex);
                }
                catch (Exception)
                {
                    computerGroupName = string.Empty;
                }

                // Show the specialized error message
                Globals.Instance.ShowErrorDialog(args.TheException, string.Format(StringResources.InvalidComputerGroupPleaseCorrect, computerGroupName), StringResources.UnableToCalculateLicenseAndCompliance, StringResources.ErrorTitle);
                return;
            }

            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToCalculateLicenseAndCompliance, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Get Calculate Product When Saving Completed
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The arguments</param>
        private void GetCalculateProductWhenSavingCompleted(object sender, EventArgs e)
        {
            // Update the calculate product when saving setting
            cbCalculateProductWhenSaving.IsChecked = Globals.Instance.CalculateProductWhenSaving;
        }

        /// <summary>
        /// Get Calculate Product When Saving Error
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="args">The exception that happened</param>
        private void GetCalculateProductWhenSavingError(object sender, ExceptionEventArgs args)
        {
            // A read failure leaves the checkbox at whatever state it already had.
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadCalculateProductWhenSavingError, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Set Calculate Product When Saving Completed
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The arguments</param>
        private void SetCalculateProductWhenSavingCompleted(object sender, EventArgs e)
        {
            Globals.Instance.ShowSuccessDialog(StringResources.SuccessfullySavedCalculateProductWhenSaving, StringResources.CalculationsPageTitle, null);
        }

        /// <summary>
        /// Set Calculate Product When Saving Error
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="args">The exception that happened</param>
        private void SetCalculateProductWhenSavingError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToSaveCalculateProductWhenSavingError, StringResources.ErrorTitle);
        }

        /// <summary>
        /// The publish ldappl error.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The error event arguments.
        /// </param>
        private void PublishLdapplError(object sender, ExceptionEventArgs args)
        {
            // Stop the timer
            DeletePublishLdapplTimer();

            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToPublishLdappl, StringResources.ErrorTitle);
        }

        /// <summary>
        /// The run reclamation error.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The error event arguments.
        /// </param>
        private void RunReclamationError(object sender, ExceptionEventArgs args)
        {
            // Stop the timer
            DeleteRunReclamationTimer();

            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToRunReclamation, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Called when the user clicks the recalculate product usage and compliance button.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void RecalculateProductUsageAndComplianceButtonClick(object sender, RoutedEventArgs e)
        {
            // Track the Recalculate button clicked
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.RecalculateProductUsageClicked, null, false);

            ViewModel.RunProductUsageAndComplianceCalculation();
        }

        /// <summary>
        /// Called when the user clicks the publish ldappl button.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void PublishLdapplButtonClick(object sender, RoutedEventArgs e)
        {
            // Track the Publish LDAPPL button clicked
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.PublishLdapplClicked, null, false);

            ViewModel.PublishLdappl();
        }

        /// <summary>
        /// Called when the user clicks the start button in the run reclamation tab.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void RunReclamationButtonClick(object sender, RoutedEventArgs e)
        {
            // Track the reclaim button clicked
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.RunReclamationClicked, null, false);

            ViewModel.StartReclamation();
        }

        /// <summary>
        /// Checks for errors in case the user switches pages while the ProductUsageAndCompliance is busy (e.g. network not available)
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void ProductUsageAndComplianceInProgress(object sender, EventArgs args)
        {
            if (refreshCalculateComplianceTimer == null)
            {
                var callback = new TimerCallback(RefreshComplianceCalculationEvent);
                // System.Threading.Timer fires on a thread-pool thread, so the callback marshals
                // the refresh back to the UI thread. It first fires after 10 seconds and then
                // every 10 seconds until deleted.
                refreshCalculateComplianceTimer = new Timer(callback, null, 10000, 10000);
                return;
            }

            // A repeated in-progress notification pushes the next refresh back a full 10 seconds
            // instead of creating a second timer.
            refreshCalculateComplianceTimer.Change(10000, 10000);
        }

        /// <summary>
        /// Compliance Refresh
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void ProductUsageAndComplianceCompleted(object sender, EventArgs args)
        {
            DeleteCalculateComplianceTimer();
        }

        /// <summary>
        /// Refresh Compliance Calcuation Event
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        public void RefreshComplianceCalculationEvent(object state)
        {
            // Stop the timer
            DeleteCalculateComplianceTimer();

            // The timer is deleted before the refresh is queued, so a tick only fires once.
            // Another refresh happens only if a new in-progress notification creates a fresh
            // timer.
            Globals.Instance.InvokeOnUiThread(() => ViewModel.CalculationsRefreshCommand.Execute(null));
        }

        /// <summary>
        /// Destroy the Compliance Calculation Timer
        /// </summary>
        private void DeleteCalculateComplianceTimer()
        {
            // Disposal and nulling run on the UI thread so that they are serialized with the
            // in-progress handler, which reads and creates the same field.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                if (refreshCalculateComplianceTimer != null)
                {
                    refreshCalculateComplianceTimer.Dispose();
                    refreshCalculateComplianceTimer = null;
                }
            });
        }

        /// <summary>
        /// Checks for errors in case the user switches pages while the PublishLdappl is busy (e.g. network not available)
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void PublishLdApplInProgress(object sender, EventArgs args)
        {
            if (refreshPublishLdapplTimer == null)
            {
                var callback = new TimerCallback(RefreshPublishLdapplEvent);
                // This follows the same pattern as the compliance timer: a first refresh after 10
                // seconds, and a restart rather than a duplicate while one exists.
                refreshPublishLdapplTimer = new Timer(callback, null, 10000, 10000);
                return;
            }

            refreshPublishLdapplTimer.Change(10000, 10000);
        }

        /// <summary>
        /// PublishLdappl Refresh
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void PublishLdApplCompleted(object sender, EventArgs args)
        {
            DeletePublishLdapplTimer();
        }

        /// <summary>
        /// Refresh PublishLdappl Event
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        public void RefreshPublishLdapplEvent(object state)
        {
            // Stop the timer
            DeletePublishLdapplTimer();

            // The timer is deleted first, so each tick triggers at most one publish refresh.
            Globals.Instance.InvokeOnUiThread(() => ViewModel.PublishLdapplRefreshCommand.Execute(null));
        }

        /// <summary>
        /// Destroy the PublishLdappl Timer
        /// </summary>
        private void DeletePublishLdapplTimer()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                if (refreshPublishLdapplTimer != null)
                {
                    refreshPublishLdapplTimer.Dispose();
                    refreshPublishLdapplTimer = null;
                }
            });
        }

        /// <summary>
        /// Checks for errors in case the user switches pages while the Reclaim is busy (e.g. network not available)
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void RunReclamationInProgress(object sender, EventArgs args)
        {
            if (refreshRunReclamationTimer == null)
            {
                var callback = new TimerCallback(RefreshRunReclamationEvent);
                // This follows the same pattern as the compliance timer: a first refresh after 10
                // seconds, and a restart rather than a duplicate while one exists.
                refreshRunReclamationTimer = new Timer(callback, null, 10000, 10000);
                return;
            }

            refreshRunReclamationTimer.Change(10000, 10000);
        }

        /// <summary>
        /// Reclaim Refresh
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void RunReclamationCompleted(object sender, EventArgs args)
        {
            DeleteRunReclamationTimer();
        }

        /// <summary>
        /// Refresh Reclaim Event
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        public void RefreshRunReclamationEvent(object state)
        {
            // Stop the timer
            DeleteRunReclamationTimer();

            // The timer is deleted first, so each tick triggers at most one reclamation refresh.
            Globals.Instance.InvokeOnUiThread(() => ViewModel.RunReclamationRefreshCommand.Execute(null));
        }

        /// <summary>
        /// Destroy the Reclaim Timer
        /// </summary>
        private void DeleteRunReclamationTimer()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                if (refreshRunReclamationTimer != null)
                {
                    refreshRunReclamationTimer.Dispose();
                    refreshRunReclamationTimer = null;
                }
            });
        }

        /// <summary>
        /// Save Button Click
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The arguments</param>
        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            // An indeterminate checkbox (null) is saved as false. The global value is set before
            // the save call, so the view model sends the new setting.
            Globals.Instance.CalculateProductWhenSaving = cbCalculateProductWhenSaving.IsChecked.GetValueOrDefault(false);

            // Track the calculate product when saving settings
            var telemetryParams = new Dictionary<string, string>
            {
                {"Enabled", Globals.Instance.CalculateProductWhenSaving.ToString()}
            };
            // Telemetry records the value that was just stored, not the previous one.
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.CalculateProductWhenSaving, telemetryParams, false);

            ViewModel.SaveCalculateProductWhenSaving();
        }
    }
}
