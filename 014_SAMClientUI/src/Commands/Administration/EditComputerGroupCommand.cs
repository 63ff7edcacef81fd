/*
 * Opens the computer group editor for an existing group. It resets the shared add/edit view model
 * from ViewModelLocator and marks it as an edit, not a new group. It derives the allocation flag
 * from the summary and gives the model a deep copy of the selected summary, so edits do not reach
 * the shown list until saved. A dialog closed with a true result triggers the follow-up command.
 */
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;
using System;

namespace SAM.Client.UI.Commands.Administration
{
    public class EditComputerGroupCommand : BaseCommandWithEditRights
    {
        public AddEditComputerGroupDialog Dialog;
        private readonly MyComputerGroupSummary selected;

        public EditComputerGroupCommand(MyComputerGroupSummary computerGroupSummary)
        {
            this.selected = computerGroupSummary;
        }

        public override bool OnCanExecute(object parameter)
        {
            // Only a summary is required. The summary is fixed at construction, so the command
            // does not watch any selection.
            return this.selected != null ;
        }

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearAddEditComputerGroupViewModel();
            IAddEditComputerGroupViewModel model = ViewModelLocator.AddEditComputerGroupViewModelStatic;
            
            model.NewComputerGroup = false;

            // default usage allocation data
            var converter = new Converters.BoolToYesNoConverter();
            // The Allocation value goes through BoolToYesNoConverter with a bool target type. The
            // result is unboxed to bool, so the converter must return a bool for this value.
            model.UseAsAllocation = (bool)converter.Convert(this.selected.ServiceGroupSummary.Allocation, typeof(bool), null, null);

            // Deep Clone to prevent editing source during edit and propagating to View
            model.ComputerGroup = Utility.Utils.DeepClone(this.selected);

            this.Dialog = new AddEditComputerGroupDialog();

            this.Dialog.Closed += new EventHandler<Telerik.Windows.Controls.WindowClosedEventArgs>(this.AddEditComputerGroupDialogClosed);
            
            this.Dialog.ShowDialog();
        }

        // event handler to determine if task succeeded or failed   
        public void AddEditComputerGroupDialogClosed(object sender, EventArgs e)
        {
            // Reads the public Dialog field rather than the sender, so the field must still hold
            // this dialog when it closes.
            if (Dialog.DialogResult == true)
            {
                this.ExecuteRunAfterCommand();
            }
        }
    }
}
