using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    /// <summary>
    /// The add to existing manufacturer group dialog.
    /// </summary>
    public partial class AddToExistingManufacturerGroupDialog
    {
        /// <summary>
        /// The model.
        /// </summary>
        private readonly IAddToExistingManufacturerGroupViewModel model;

        /// <summary>
        /// The remove manufacturers from parent manufacturer groups command.
        /// </summary>
        private DragRemoveManufacturersFromParentManufacturerGroupsCommand removeManufacturersCommand;

        /// <summary>
        /// The typed name
        /// </summary>
        private readonly StringBuilder sbTypedName = new StringBuilder();

        /// <summary>
        /// The Typing Timer
        /// </summary>
        private Timer typingTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddToExistingManufacturerGroupDialog"/> class.
        /// </summary>
        public AddToExistingManufacturerGroupDialog(IAddToExistingManufacturerGroupViewModel viewModel)
        {
            // Required to initialize variables
            this.InitializeComponent();

            // Set the data context
            model = viewModel;
            DataContext = model;

            // Don't execute in designer
            if (!model.IsInDesignMode)
            {
                lbManufacturerGroups.KeyUp += ListBoxKeyUp;

                // Hookup to the closed event
                this.Closed += this.OnDialogClosed;

                // Hookup to the completed and error events
                model.OnAddMergedManufacturersCompleted += AddManufacturerGroupMembersCompleted;
                model.OnAddMergedManufacturersError += AddManufacturerGroupMembersError;
                model.OnGetManufacturersError += GetManufacturersError;

                // Load the manufacturer data
                model.GetManufacturers();
            }
        }

        /// <summary>
        /// Called when the dialog is closed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Prevent a memory leak
            this.Closed -= this.OnDialogClosed;

            // Remove the hookup to the completed and error events
            model.OnAddMergedManufacturersCompleted -= AddManufacturerGroupMembersCompleted;
            // These must match the subscriptions in the constructor. Otherwise the view model
            // keeps this closed dialog alive and its handlers still fire.
            model.OnAddMergedManufacturersError -= AddManufacturerGroupMembersError;
            model.OnGetManufacturersError -= GetManufacturersError;
        }

        /// <summary>
        /// Handles the event when the user clicks the ok button.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Clear validation error
            lbManufacturerGroups.ClearValidationError();

            // Validate the manufacturer group is selected
            if (lbManufacturerGroups.SelectedItem == null)
            {
                // This should be a combo box but it's a list box to fix the font size issue
                lbManufacturerGroups.SetValidation(StringResources.ManufacturerGroupRequiredError);
                lbManufacturerGroups.RaiseValidationError();
                return;
            }

            // Show the progress dialog
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);

            // Remove any manufacturers from their current manufacturer group
            removeManufacturersCommand = new DragRemoveManufacturersFromParentManufacturerGroupsCommand(model.ContainedManufacturers);

            // Hookup to the command completed and command failed events
            removeManufacturersCommand.CommandCompleted += RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed += RemoveManufacturersCommandFailed;

            // Check if the command can execute
            if (removeManufacturersCommand.CanExecute(null))
            {
                // Execute the remove manufacturer command
                removeManufacturersCommand.Execute(null);
                return;
            }

            // This direct add only runs when no removal is needed, that is when the command
            // reports it cannot execute.
            try
            {
                // Add the merged manufacturers
                model.AddMergedManufacturers(((IManufacturerInfoViewModel)lbManufacturerGroups.SelectedItem).ManufacturerId, new ObservableCollection<int>(model.ContainedManufacturers.Select(m => m.ManufacturerId)));
            }
            catch (Exception ex)
            {
                Globals.Instance.CloseProgressDialog();
                Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToAddProductsToProductGroup, StringResources.DeleteCustomProductTitle);
            }
        }

        /// <summary>
        /// Handles the event when the user clicks the cancel button.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The arguments.
        /// </param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Close the dialog
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Handles the exception.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        private static void HandleError(Exception e, string errorMessage)
        {
            // Hide the progress dialog
            Globals.Instance.CloseProgressDialog();

            // Show the error dialog
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);
        }

        /// <summary>
        /// Removes the manufacturers command failed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RemoveManufacturersCommandFailed(object sender, EventArgs e)
        {
            // Hide the progress dialog
            Globals.Instance.CloseProgressDialog();

            // Remove the hookup to the command completed and command failed events
            removeManufacturersCommand.CommandCompleted -= RemoveManufacturersCommandCompleted;
            // On failure, the progress dialog is closed but this dialog stays open, so the user
            // can retry or cancel.
            removeManufacturersCommand.CommandFailed -= RemoveManufacturersCommandFailed;
        }

        /// <summary>
        /// Removes the manufacturer group members command completed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void RemoveManufacturersCommandCompleted(object sender, EventArgs e)
        {
            // Remove the hookup to the command completed and command failed events
            removeManufacturersCommand.CommandCompleted -= RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed -= RemoveManufacturersCommandFailed;

            // The selected group is read again here, after the asynchronous removal, and it was
            // non-null when OK was validated.
            try
            {
                // Add the merged manufacturers
                model.AddMergedManufacturers(((IManufacturerInfoViewModel)lbManufacturerGroups.SelectedItem).ManufacturerId, new ObservableCollection<int>(model.ContainedManufacturers.Select(m => m.ManufacturerId)));
            }
            catch (Exception ex)
            {
                Globals.Instance.CloseProgressDialog();
                Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToAddProductsToProductGroup, StringResources.DeleteCustomProductTitle);
            }
        }

        /// <summary>
        /// The event handler for the add product group members completed event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private void AddManufacturerGroupMembersCompleted(object sender, EventArgs args)
        {
            // Hide the progress dialog
            Globals.Instance.CloseProgressDialog();

            // Close the dialog
            DialogResult = true;
            // The dialog closes with success only when the view model reports the add as
            // completed. Errors keep it open.
            Close();
        }

        /// <summary>
        /// The event handler for the add product group members error event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The arguments.
        /// </param>
        private static void AddManufacturerGroupMembersError(object sender, ExceptionEventArgs args)
        {
            // Handle the error event
            HandleError(args.TheException, StringResources.UnableToAddProductsToProductGroup);
        }

        /// <summary>
        /// Method called when reading the manufacturers fails.
        /// </summary>
        /// <param name="sender">
        /// The sender of this event.
        /// </param>
        /// <param name="args">
        /// The arguments of this event.
        /// </param>
        private static void GetManufacturersError(object sender, ExceptionEventArgs args)
        {
            // Handle the error
            HandleError(args.TheException, StringResources.UnableToReadManufacturers);
        }

        /// <summary>
        /// Find the matching type in list of group names
        /// </summary>
        /// <param name="sender">The typed name</param>
        /// <param name="e">keyup details</param>
        private void ListBoxKeyUp(object sender, KeyEventArgs e)
        {
            var stringKey = Utils.PressedKey(e.Key);

            //key is unusable 
            if (string.IsNullOrEmpty(stringKey))
            {
                return;
            }

            // Ctrl or Alt combinations are shortcuts, not search text, so they must not extend the
            // typed prefix.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control || (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                return;
            }

            // Keys accumulate into a prefix, so typing "ab" quickly matches "Abc" rather than
            // jumping to the first entry starting with "b".
            sbTypedName.Append(stringKey);
            HighlightMatchingEntry(sbTypedName.ToString());

            // Reset and restart timer to clear typedName after 1 second
            if (typingTimer == null)
            {
                var callback = new TimerCallback(ClearTypedName);
                // The timer fires on a thread-pool thread one second after the last key.
                // ClearTypedName disposes it on the first tick, so it acts as a one-shot delay.
                typingTimer = new Timer(callback, null, 1000, 1000);
                return;
            }

            // Each further key pushes the clear back to one second after that key.
            typingTimer.Change(1000, 1000);
        }

        /// <summary>
        /// Find first matching manufacturer group
        /// </summary>
        /// <param name="key">typed key</param>
        private void HighlightMatchingEntry(string key)
        {
            if (model.ManufacturerGroups != null && model.ManufacturerGroups.Count > 0)
            {
                try
                {
                    // First throws when no name starts with the typed prefix. The empty catch then
                    // leaves the current selection unchanged, so a non-matching key is silently
                    // ignored.
                    var manufacturerInfoViewModel = model.ManufacturerGroups.First(mivm => mivm.ManufacturerName.StartsWith(key, StringComparison.CurrentCultureIgnoreCase));

                    // Selection is cleared before reselecting, so the same item is applied again
                    // even if arrow keys had already moved the selection.
                    if (manufacturerInfoViewModel != null)
                    {
                        // Clear selection in case down key was used
                        lbManufacturerGroups.SelectedItem = null;
                        // Move to selected entry and focus
                        lbManufacturerGroups.ScrollIntoView(manufacturerInfoViewModel);
                        lbManufacturerGroups.SelectedItem = manufacturerInfoViewModel;
                        lbManufacturerGroups.Focus();
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Clears the type name buffer
        /// </summary>
        /// <param name="state">The System Timer Object</param>
        public void ClearTypedName(object state)
        {
            // Call method in the UI thread dispatcher 
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // This runs on the UI thread through the dispatcher, so it cannot race with the
                // KeyUp handler that reads and recreates the timer.
                if (typingTimer != null)
                {
                    typingTimer.Dispose();
                    typingTimer = null;
                }

                sbTypedName.Clear();
            }));

        }
    }
}
