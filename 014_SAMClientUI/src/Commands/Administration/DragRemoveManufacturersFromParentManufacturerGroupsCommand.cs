/*
 * Detaches manufacturers from the groups they currently belong to, one parent group at a time.
 * OnExecute collects the distinct positive parent ids. RemoveManufacturersFromNextParent then
 * takes the first id and runs a DragRemoveFromExistingManufacturerGroupCommand for the
 * manufacturers under that parent. Each completion drops that id and starts the next one, so the
 * removals run strictly in sequence. When the list empties, or was empty from the start, the
 * command closes the progress dialog, raises CommandCompleted and runs the follow-up command. Any
 * failure stops the chain and raises CommandFailed.
 */
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAM.Client.UI.Commands.Administration
{
    public class DragRemoveManufacturersFromParentManufacturerGroupsCommand : BaseCommandWithEditRights
    {
        readonly IEnumerable<IManufacturerInfoViewModel> manufacturersToRemove;
        /// <summary>
        /// Holds the parent group ids still to process. The first entry is the one currently in
        /// progress.
        /// </summary>
        readonly List<int> parentManufacturersIds = new List<int>();
        /// <summary>
        /// Remembered so that the completion handler knows which id to drop from the pending list.
        /// </summary>
        int parentManufacturerIdToRemove;
        DragRemoveFromExistingManufacturerGroupCommand removeManufacturerCommand;

        public event EventHandler CommandCompleted;
        public event EventHandler CommandFailed;

        public DragRemoveManufacturersFromParentManufacturerGroupsCommand(IEnumerable<IManufacturerInfoViewModel> manfacturers)
        {
            this.manufacturersToRemove = manfacturers;
        }

        public override bool OnCanExecute(object parameter)
        {
            if (this.manufacturersToRemove == null || this.manufacturersToRemove.Count() <= 0)
                return false;
            
            // A merged manufacturer is a group, not a member, so any merged item disables the
            // command.
            return this.manufacturersToRemove.All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            Globals.Instance.ShowProgressDialog(StringResources.RemovingManufacturerGroupMembersStatus);

            // The foreach casts each item to the concrete ManufacturerInfoViewModel. Any other
            // implementation of the interface throws InvalidCastException here.
            foreach (ManufacturerInfoViewModel manufacturer in manufacturersToRemove)
	        {
                if (manufacturer.ParentManufacturerId > 0)
		        {
                    // Keeps the ids distinct. For example, parents 7, 7, 0 and 9 give [7, 9]. Ids
                    // of zero or less mean the manufacturer is in no group, so it is skipped.
                    if (!this.parentManufacturersIds.Any(parentManufacturerId => parentManufacturerId == manufacturer.ParentManufacturerId))
                    {
                        this.parentManufacturersIds.Add(manufacturer.ParentManufacturerId);
                    }
		        }
	        }

            // With no grouped manufacturers there is nothing to remove, so completion is reported
            // at once and CommandCompleted is raised synchronously.
            if (parentManufacturersIds.Count > 0)
            {
                RemoveManufacturersFromNextParent();
            }
            else
            {
                Globals.Instance.CloseProgressDialog();
                if (this.CommandCompleted != null)
                {
                    this.CommandCompleted(this, new EventArgs());
                }
                this.ExecuteRunAfterCommand();
            }
        }

        /// <summary>
        /// This handler covers both an inner failure and an inner CanExecute refusal. Parent ids
        /// still pending are left unprocessed.
        /// </summary>
        private void RemoveManufacturersCommandFailed(object sender, EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();

            this.removeManufacturerCommand.CommandCompleted -= this.RemoveManufacturersCommandCompleted;
            this.removeManufacturerCommand.CommandFailed -= this.RemoveManufacturersCommandFailed;

            if (this.CommandFailed != null)
            {
                this.CommandFailed(this, new EventArgs());
            }
        }

        private void RemoveManufacturersCommandCompleted(object sender, EventArgs e)
        {
            this.removeManufacturerCommand.CommandCompleted -= this.RemoveManufacturersCommandCompleted;
            this.removeManufacturerCommand.CommandFailed -= this.RemoveManufacturersCommandFailed;

            // Example: pending [7, 9]. After 7 completes the list is [9] and the next call handles
            // 9. After 9 completes the list is empty and the command completes.
            this.parentManufacturersIds.Remove(this.parentManufacturerIdToRemove);
            if (parentManufacturersIds.Count > 0)
            {
                RemoveManufacturersFromNextParent();
            }
            else
            {
                Globals.Instance.CloseProgressDialog();
                if (this.CommandCompleted != null)
                {
                    this.CommandCompleted(this, new EventArgs());
                }
                this.ExecuteRunAfterCommand();
            }
        }

        private void RemoveManufacturersFromNextParent()
        {
            var manufacturersToReallyDelete = new List<IManufacturerInfoViewModel>();
            // Always the first pending id. The list shrinks only in the completion handler, so
            // this advances one parent per completed removal.
            this.parentManufacturerIdToRemove = this.parentManufacturersIds[0];

            // Selects only the manufacturers whose parent is the current group. Each removal call
            // therefore targets exactly one group.
            manufacturersToReallyDelete.AddRange(this.manufacturersToRemove.Where(manufacturer => manufacturer.ParentManufacturerId > 0 && manufacturer.ParentManufacturerId == this.parentManufacturerIdToRemove));
            // Assigning UnityContainer in the initializer runs the child command's setter, which
            // resolves its view model. Without that assignment the child reports that it cannot
            // execute.
            this.removeManufacturerCommand = new DragRemoveFromExistingManufacturerGroupCommand(manufacturersToReallyDelete.Select(manufacturer => manufacturer.ManufacturerId), this.parentManufacturerIdToRemove)
            {
                UnityContainer = this.UnityContainer 
            };

            this.removeManufacturerCommand.CommandCompleted += this.RemoveManufacturersCommandCompleted;
            this.removeManufacturerCommand.CommandFailed += this.RemoveManufacturersCommandFailed;
            if (removeManufacturerCommand.CanExecute(null))
            {
                removeManufacturerCommand.Execute(null);
            }
            else
            {
                // A refusal is handled as a failure, so the chain stops and the progress dialog
                // closes.
                this.RemoveManufacturersCommandFailed(this, new EventArgs());
            }
        }
    }
}
