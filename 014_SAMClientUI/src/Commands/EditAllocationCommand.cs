/*
 * Opens the editor that matches the single selected allocation. The command listens to the view
 * model's PropertyChanged, so its enabled state is re-evaluated whenever SelectedAllocations
 * changes. OnExecute delegates to ProductDetailsCommand or EditComputerGroupCommand and hands on
 * RunAfterCommand.
 */
using System.ComponentModel;
using System.Windows.Input;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class EditAllocationCommand : BaseCommandWithEditRights
    {
        private readonly IAllocationsViewModel model;

        public EditAllocationCommand(IAllocationsViewModel allocationsModel)
        {
            model = allocationsModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedAllocations")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Enabled only when exactly one allocation is selected, which lets OnExecute read
            // index 0.
            return model.SelectedAllocations != null && model.SelectedAllocations.Count == 1;
        }

        public override void OnExecute(object parameter)
        {
            ICommand commandToExecute = null;
            AllocationStatusViewModel selectedAllocation = model.SelectedAllocations[0];
            
            // Product and normalized product allocations open as product details. Any other type
            // except a computer group leaves commandToExecute null, and nothing happens.
            if (selectedAllocation.AllocationType == AllocationType.NormalizedProduct || selectedAllocation.AllocationType == AllocationType.Product)
            {
                 commandToExecute = new ProductDetailsCommand(selectedAllocation.ToProductSummary());
            }
            else if(selectedAllocation.AllocationType == AllocationType.ComputerGroup)
            {
                 commandToExecute = new EditComputerGroupCommand(new MyComputerGroupSummary(selectedAllocation.ComputerGroupSummary));
            }
            // RunAfterCommand is passed as the parameter to both CanExecute and Execute of the
            // inner command.
            if (commandToExecute != null && commandToExecute.CanExecute(RunAfterCommand))
            {
                commandToExecute.Execute(RunAfterCommand);
            }            
        }
    }
}
