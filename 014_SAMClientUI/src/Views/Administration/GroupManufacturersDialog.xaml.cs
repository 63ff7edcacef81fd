/*
 * Merges the manufacturers already listed in the model under a parent manufacturer chosen in the
 * combo box. OK checks that a parent is selected and shows a progress dialog. It then runs a
 * one-shot removal command over the contained manufacturers, or skips straight to the add step
 * when that command cannot execute. The add step sends the parent id and the other members' ids to
 * the model. The model's completed or error event then closes the progress dialog. Model
 * subscriptions are made in the constructor and removed when the window closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    public partial class GroupManufacturersDialog
    {
        private readonly GroupManufacturersViewModel model;
        /// <summary>
        /// Recreated on every OK click and kept in a field so the callbacks can detach their
        /// handlers from that same instance.
        /// </summary>
        private DragRemoveManufacturersFromParentManufacturerGroupsCommand removeManufacturersCommand;

        public GroupManufacturersDialog(GroupManufacturersViewModel viewModel)
        {
            InitializeComponent();

            model = viewModel;

            DataContext = model;
            
            // In design mode nothing is wired, so the designer never subscribes to model events or
            // touches the combo box selection.
            if (!model.IsInDesignMode)
            {
                Closed += OnDialogClosed;

                // Both handlers are removed again in OnDialogClosed, so a closed dialog stops
                // reacting to later model events.
                model.OnAddMergedManufacturersCompleted += AddManufacturerGroupMembersCompleted;
                model.OnAddMergedManufacturersError += AddManufacturerGroupMembersError;

                cbParentManufacturer.SelectedIndex = 0;
            }
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            Closed -= OnDialogClosed;

            model.OnAddMergedManufacturersCompleted -= AddManufacturerGroupMembersCompleted;
            model.OnAddMergedManufacturersError -= AddManufacturerGroupMembersError;
        }

        private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clearing first stops an earlier error from staying on the combo box once a parent
            // has been chosen.
            cbParentManufacturer.ClearValidationError();
            if (cbParentManufacturer.SelectedItem == null)
            {
                cbParentManufacturer.SetValidation(StringResources.ManufacturerGroupRequiredError);
                cbParentManufacturer.RaiseValidationError();

                return;
            }
            
            // The progress dialog stays open until the model's completed or error handler, or one
            // of the catch blocks, closes it.
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);

            removeManufacturersCommand = new DragRemoveManufacturersFromParentManufacturerGroupsCommand(model.ContainedManufacturers);
            removeManufacturersCommand.CommandCompleted += RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed += RemoveManufacturersCommandFailed;

            // The removal command must finish before members are added. When it cannot run, the
            // add step runs right away in the else branch.
            if (removeManufacturersCommand.CanExecute(null))
            {
                removeManufacturersCommand.Execute(null);
            }
            else
            {
                // The command will not raise events on this path, so its handlers are detached
                // before they can linger.
                RemoveManufacturersCommandClearEventHandlers();

                try
                {
                    var parentManufactuerId = ((IManufacturerInfoViewModel) cbParentManufacturer.SelectedItem).ManufacturerId;
                    // The parent is left out of its own member list. For example, contained ids
                    // {3, 7, 9} with parent 7 send {3, 9}.
                    model.AddMergedManufacturers(parentManufactuerId, new ObservableCollection<int>(model.ContainedManufacturers.Select(m => m.ManufacturerId).Where(id => id != parentManufactuerId)));
                }
                catch (Exception ex)
                {
                    // The model's completed or error events will not fire on this path, so the
                    // progress dialog is closed here.
                    Globals.Instance.CloseProgressDialog();
                    Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToAddProductsToProductGroup, StringResources.DeleteCustomProductTitle);
                }
            }
        }

        private void CancelButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private static void HandleError(Exception e, string errorMessage)
        {
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);
        }

        private void RemoveManufacturersCommandClearEventHandlers()
        {
            removeManufacturersCommand.CommandCompleted -= RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed -= RemoveManufacturersCommandFailed;
        }

        /// <summary>
        /// On failure the add step never runs and the dialog stays open. Only the progress
        /// indicator is closed.
        /// </summary>
        private void RemoveManufacturersCommandFailed(object sender, EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();
            RemoveManufacturersCommandClearEventHandlers();
        }

        /// <summary>
        /// The add step is the same as in OkButtonClick's else branch; here it runs only after the
        /// removal succeeds.
        /// </summary>
        private void RemoveManufacturersCommandCompleted(object sender, EventArgs e)
        {
            RemoveManufacturersCommandClearEventHandlers();

            try
            {
                var parentManufactuerId = ((IManufacturerInfoViewModel) cbParentManufacturer.SelectedItem).ManufacturerId;
                model.AddMergedManufacturers(parentManufactuerId, new ObservableCollection<int>(model.ContainedManufacturers.Select(m => m.ManufacturerId).Where(id => id != parentManufactuerId)));
            }
            catch (Exception ex)
            {
                Globals.Instance.CloseProgressDialog();
                Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToAddProductsToProductGroup, StringResources.DeleteCustomProductTitle);
            }
        }

        /// <summary>
        /// Success closes the dialog with a true DialogResult, so the caller can tell it apart from
        /// Cancel's false.
        /// </summary>
        private void AddManufacturerGroupMembersCompleted(object sender, EventArgs args)
        {
            Globals.Instance.CloseProgressDialog();
            DialogResult = true;
            Close();
        }

        private static void AddManufacturerGroupMembersError(object sender, ExceptionEventArgs args)
        {
            HandleError(args.TheException, StringResources.UnableToAddProductsToProductGroup);
        }
    }
}
