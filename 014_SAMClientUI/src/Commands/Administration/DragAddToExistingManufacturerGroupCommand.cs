/*
 * Adds dragged manufacturers to an existing group in two stages. First,
 * DragRemoveManufacturersFromParentManufacturerGroupsCommand detaches them from their current
 * parent groups. Then the view model is asked to add their ids to the chosen group. The outcome of
 * the add arrives through view model events, which are subscribed in the constructor and detached
 * in Cleanup. A progress dialog opens at the start and closes when the add completes, when it
 * fails, or when the removal stage fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Commands.Administration
{
    public class DragAddToExistingManufacturerGroupCommand : BaseCommandWithEditRights
    {
        readonly IEnumerable<IManufacturerInfoViewModel> manufacturersToAdd;
        readonly IManufacturerInfoViewModel selectedManufacturerGroup;
        /// <summary>
        /// Kept in a field so that the completion and failure handlers can unsubscribe from the
        /// same removal instance they subscribed to.
        /// </summary>
        DragRemoveManufacturersFromParentManufacturerGroupsCommand removeManufacturersCommand;
        readonly IAddToExistingManufacturerGroupViewModel model;

        public DragAddToExistingManufacturerGroupCommand(IEnumerable<IManufacturerInfoViewModel> manufacturers, IManufacturerInfoViewModel manufacturerGroup, IAddToExistingManufacturerGroupViewModel viewModel)
        {
            this.manufacturersToAdd = manufacturers;
            this.selectedManufacturerGroup = manufacturerGroup;

            this.model = viewModel;
            // These subscriptions are made at construction, not at execution. Cleanup removes them
            // once the add completes or reports an error.
            this.model.OnAddMergedManufacturersCompleted += this.OnAddMergedManufacturersCompleted;
            this.model.OnAddMergedManufacturersError += this.OnAddMergedManufacturersError;
        }

        protected override void Cleanup()
        {
            base.Cleanup();

            this.model.OnAddMergedManufacturersCompleted -= this.OnAddMergedManufacturersCompleted;
            this.model.OnAddMergedManufacturersError -= this.OnAddMergedManufacturersError;
        }

        public override bool OnCanExecute(object parameter)
        {
            // At least one manufacturer and a target group are required. An empty sequence
            // disables the command.
            if (this.manufacturersToAdd == null || this.manufacturersToAdd.Count() <= 0 || this.selectedManufacturerGroup == null)
                return false;

            // Manufacturers that are groups themselves (IsMerged) cannot be added. One merged item
            // in the drag disables the whole command.
            return this.manufacturersToAdd.All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            Globals.Instance.ShowProgressDialog(StringResources.AddingManufacturerGroupMembersStatus);

            removeManufacturersCommand = new DragRemoveManufacturersFromParentManufacturerGroupsCommand(manufacturersToAdd);

            removeManufacturersCommand.CommandCompleted += this.RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed += this.RemoveManufacturersCommandFailed;
            // If the removal command reports that it cannot run, its handlers are detached and the
            // add step goes ahead directly, without waiting for any event.
            if (removeManufacturersCommand.CanExecute(null))
            {
                removeManufacturersCommand.Execute(null);
            }
            else
            {
                RemoveManufacturersCommandClearEventHandlers();
                AddProductsToParent();
            }
        }

        /// <summary>
        /// When removal fails, the progress dialog closes and the add step is skipped.
        /// </summary>
        void RemoveManufacturersCommandFailed(object sender, EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();
            RemoveManufacturersCommandClearEventHandlers();
        }

        /// <summary>
        /// The add starts only after every parent group removal has finished, so each manufacturer
        /// has left its old group before it joins the new one.
        /// </summary>
        void RemoveManufacturersCommandCompleted(object sender, EventArgs e)
        {
            RemoveManufacturersCommandClearEventHandlers();
            AddProductsToParent();
        }

        /// <summary>
        /// Detaching both handlers means later events from this removal instance no longer reach
        /// this command.
        /// </summary>
        void RemoveManufacturersCommandClearEventHandlers()
        {
            removeManufacturersCommand.CommandCompleted -= this.RemoveManufacturersCommandCompleted;
            removeManufacturersCommand.CommandFailed -= this.RemoveManufacturersCommandFailed;
        }

        void AddProductsToParent()
        {
            // Only manufacturer ids are sent to the view model. The target group is identified by
            // its own ManufacturerId.
            var manufacturerIdsToAdd = new ObservableCollection<int>(manufacturersToAdd.Select(m => m.ManufacturerId));
            this.model.AddMergedManufacturers(selectedManufacturerGroup.ManufacturerId, manufacturerIdsToAdd);
        }

        /// <summary>
        /// Cleanup runs before the dialogs, so the view model events are detached before the user
        /// sees the error.
        /// </summary>
        void HandleError(Exception e, string errorMessage)
        {
            this.Cleanup();
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);
        }
        
        /// <summary>
        /// Success closes the progress dialog opened in OnExecute, then runs the follow-up command.
        /// </summary>
        private void OnAddMergedManufacturersCompleted(object sender, EventArgs e)
        {
            this.Cleanup();
            Globals.Instance.CloseProgressDialog();

            this.ExecuteRunAfterCommand();
        }

        public void OnAddMergedManufacturersError(object sender, ExceptionEventArgs args)
        {
            HandleError(args.TheException, StringResources.UnableToAddManufacturerGroupMembers);
        }
    }
}
