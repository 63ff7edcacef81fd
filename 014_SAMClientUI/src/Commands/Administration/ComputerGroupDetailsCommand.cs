/*
 * Opens the details of the single selected computer group by delegating to
 * EditComputerGroupCommand, with the inherited run-after command as its parameter. The command is
 * enabled only when exactly one group is selected, and this is re-checked whenever SelectedGroups
 * changes.
 */
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.Commands.Administration
{
    public class ComputerGroupDetailsCommand : BaseCommandWithEditRights
    {
        public AddEditComputerGroupDialog Dialog;
        private readonly IComputerGroupsViewModel computerGroupsViewModel;

        public ComputerGroupDetailsCommand(IComputerGroupsViewModel iModel)
        {
            computerGroupsViewModel = iModel;
            computerGroupsViewModel.PropertyChanged += ModelPropertyChanged;
        }

        void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedGroups")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Zero selected groups, or two or more, disable the command. This guarantees that the
            // index 0 read in OnExecute has exactly one item to find.
            return computerGroupsViewModel != null && computerGroupsViewModel.SelectedGroups != null && computerGroupsViewModel.SelectedGroups.Count == 1;
        }

        public override void OnExecute(object parameter)
        {
            // The edit command is bound to the selected group when it is constructed and is then
            // gated by its own CanExecute.
            var cmd = new EditComputerGroupCommand(computerGroupsViewModel.SelectedGroups[0]);
            if (cmd.CanExecute(RunAfterCommand))
            {
                cmd.Execute(RunAfterCommand);
            }
        }
    }
}
