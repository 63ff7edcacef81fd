/*
 * Opens the add/edit computer group dialog in create mode and, if the user confirms, runs the
 * inherited run-after command. The shared view model is cleared first and then given a blank group
 * summary with an empty name and zero ids, so the dialog does not start out showing a group edited
 * earlier.
 */
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;
using System;

namespace SAM.Client.UI.Commands.Administration
{
    public class AddComputerGroupCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// Kept as a field so DialogClosed can read the DialogResult of the dialog this command
        /// opened.
        /// </summary>
        private AddEditComputerGroupDialog dialog;

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearAddEditComputerGroupViewModel();

            IAddEditComputerGroupViewModel viewModel = ViewModelLocator.AddEditComputerGroupViewModelStatic;

            viewModel.NewComputerGroup = true;
            // Zero ids and an empty name, together with NewComputerGroup set just above, describe
            // a group with no stored identity yet.
            viewModel.ComputerGroup = new MyComputerGroupSummary(new SAM.Client.UI.AdministrationService.ComputerGroupSummary { GroupName = string.Empty, DeviceGroupId = 0, SLM_ComputerGroup_Idn = 0 });
            
            dialog = new AddEditComputerGroupDialog();
            // The handler is attached before the dialog is shown, so its close is observed.
            dialog.Closed += DialogClosed;

            dialog.ShowDialog();
        }

        public void DialogClosed(object sender, EventArgs e)
        {
            //If the "AddEditComputerGroupDialog" was closed and the DialogResult was TRUE,
            //then we need to execute the run-after command
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
