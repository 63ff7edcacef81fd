/*
 * Opens a confirmation dialog for deleting a computer group, and calls ExecuteRunAfterCommand only
 * when the user confirms. The command is enabled only while exactly one group is selected. It
 * listens to the view model's property changes so that the enabled state follows the selection.
 */
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.ViewModel;
using System.ComponentModel;

namespace SAM.Client.UI.Commands.Administration
{
    public class DeleteComputerGroupCommand : BaseCommandWithEditRights
    {
        readonly IComputerGroupsViewModel viewModel;

        public DeleteComputerGroupCommand(IComputerGroupsViewModel iModel)
        {
            this.viewModel = iModel;

            this.viewModel.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // OnCanExecute depends only on SelectedGroups, so other property notifications do not
            // re-query the enabled state.
            if (e.PropertyName != "SelectedGroups")
                return;

            this.RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Zero groups or several groups disable the command, and so does a null collection.
            return this.viewModel != null && this.viewModel.SelectedGroups != null && this.viewModel.SelectedGroups.Count == 1;
        }

        public override void OnExecute(object parameter)
        {
            var dialog = new Views.Administration.ConfirmDeleteComputerGroupDialog();

            dialog.Closed += new System.EventHandler<Telerik.Windows.Controls.WindowClosedEventArgs>(this.ConfirmDeleteComputerGroupDialogClosed);

            dialog.ShowDialog();
        }

        void ConfirmDeleteComputerGroupDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs args)
        {
            // DialogResult is a nullable bool. A window closed without a choice gives null, which
            // counts as cancel.
            if (args.DialogResult == true)
            {
                this.ExecuteRunAfterCommand();
            }
        }
    }
}
