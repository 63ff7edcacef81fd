/*
 * Opens a dialog for combining the selected manufacturers into a group. The command watches the
 * manufacturers view model, so its enabled state follows the selection. It requires two or more
 * selected manufacturers, none of which may already be a group. The selection is handed to a new
 * GroupManufacturersViewModel built with the command's Unity container, and the follow-up command
 * runs only when the dialog closes with a true result.
 */
using System.Linq;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;
using System.ComponentModel;
using System;

namespace SAM.Client.UI.Commands.Administration
{
    /// <summary>
    /// Opens dialog to group selected manufacturers
    /// </summary>
    public class GroupManufacturersDialogCommand : BaseCommandWithEditRights
    {
        readonly IManufacturersViewModel model;
        GroupManufacturersDialog dialog;

        public GroupManufacturersDialogCommand(IManufacturersViewModel viewModel)
        {
            this.model = viewModel;
            this.model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedManufacturers affects OnCanExecute, so other property notifications are
            // ignored.
            if (e.PropertyName != "SelectedManufacturers")
                return;

            this.RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // A single manufacturer cannot form a group, so a count of 0 or 1 disables the
            // command, as does a null selection.
            if (this.model.SelectedManufacturers == null || this.model.SelectedManufacturers.Count <= 1)
                return false;

            return this.model.SelectedManufacturers.All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            var groupModel = new GroupManufacturersViewModel(this.UnityContainer) 
            {
                ContainedManufacturers = this.model.SelectedManufacturers
            };

            // Each execution replaces the dialog field. The Closed handler reads this field, so it
            // sees the most recently opened dialog.
            this.dialog = new GroupManufacturersDialog(groupModel);
            this.dialog.Closed += GroupManufacturersDialogClosed;
            this.dialog.ShowDialog();
        }

        public void GroupManufacturersDialogClosed(object sender, EventArgs e)
        {
            if (this.dialog.DialogResult == true)
            {
                this.ExecuteRunAfterCommand();
            }
        }
    }
}
