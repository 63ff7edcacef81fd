/*
 * Removes a set of manufacturer ids from one manufacturer group, using a view model resolved from
 * a Unity container. It reports the outcome through its own CommandCompleted and CommandFailed
 * events. The model is resolved, and its events wired, only when the UnityContainer setter runs. A
 * caller must therefore assign the container before executing: reading the lazy getter alone
 * leaves the model null and the command disabled. Success raises CommandCompleted and then runs
 * the follow-up command. An error closes the progress dialog, shows an error dialog and raises
 * CommandFailed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Unity;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Commands.Administration
{
    public class DragRemoveFromExistingManufacturerGroupCommand : BaseCommandWithEditRights
    {
        readonly IEnumerable<int> manufacturersToRemove;
        readonly int selectedManufacturerGroupId;
        IRemoveFromExistingManufacturerGroupViewModel model;
        IUnityContainer unityContainer;

        /// <summary>
        /// These events let a parent command chain work on this one. The parent-group removal
        /// command listens to both.
        /// </summary>
        public event EventHandler CommandCompleted;
        public event EventHandler CommandFailed;

        public DragRemoveFromExistingManufacturerGroupCommand(IEnumerable<int> manufacturers, int manufacturerGroupId)
        {
            this.manufacturersToRemove = manufacturers;
            this.selectedManufacturerGroupId = manufacturerGroupId;
        }

        protected override void Cleanup()
        {
            base.Cleanup();

            // The model stays null when no container was assigned, and then there are no handlers
            // to detach.
            if (this.model == null)
                return;

            this.model.OnDeleteMergedManufacturersCompleted -= this.DeleteManufacturerGroupMembersCompleted;
            this.model.OnDeleteMergedManufacturersError -= this.DeleteManufacturerGroupMembersError;
        }

        public IUnityContainer UnityContainer
        {
            // On first read, falls back to ViewModelLocator.Container and caches it. Unlike the
            // setter, this path does not resolve the model.
            get { return this.unityContainer ?? (this.unityContainer = ViewModelLocator.Container); }
            set
            {
                this.unityContainer = value;
                // Each assignment resolves a model and subscribes to it again.
                this.model = unityContainer.Resolve<IRemoveFromExistingManufacturerGroupViewModel>();
                if (this.model == null)
                    return;

                this.model.OnDeleteMergedManufacturersCompleted += this.DeleteManufacturerGroupMembersCompleted;
                this.model.OnDeleteMergedManufacturersError += this.DeleteManufacturerGroupMembersError;
            }
        }

        public override bool OnCanExecute(object parameter)
        {
            // Requires a resolved model and at least one id. An empty id list disables the
            // command.
            if (this.model == null || this.manufacturersToRemove == null || this.manufacturersToRemove.Count() <= 0)
                return false;

            return true;
        }

        public override void OnExecute(object parameter)
        {
            // A direct Execute call without a model cleans up and raises CommandFailed instead of
            // failing on the null model.
            if (this.model == null)
            {
                this.Cleanup();
                if (this.CommandFailed != null)
                {
                    this.CommandFailed(this, new EventArgs());
                }
                return;
            }

            // The outcome is reported later through the model's completed or error events, which
            // are handled below.
            this.model.DeleteMergedManufacturers(this.selectedManufacturerGroupId, new ObservableCollection<int>(manufacturersToRemove));
        }

        void HandleError(Exception e, string errorMessage)
        {
            this.Cleanup();
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);

            // CommandFailed is raised after the error dialog has been shown, so a parent command
            // reacts only once the user has been told of the failure.
            if (this.CommandFailed != null)
            {
                this.CommandFailed(this, new EventArgs());
            }
        }

        private void DeleteManufacturerGroupMembersCompleted(object sender, EventArgs args)
        {
            // Cleanup runs first, so the model events are detached before any listener reacts to
            // CommandCompleted.
            this.Cleanup();

            if (this.CommandCompleted != null)
            {
                this.CommandCompleted(this, new EventArgs());
            }

            this.ExecuteRunAfterCommand();
        }

        private void DeleteManufacturerGroupMembersError(object sender, ExceptionEventArgs args)
        {
            HandleError(args.TheException, StringResources.UnableToAddManufacturerGroupMembers);
        }
    }
}
