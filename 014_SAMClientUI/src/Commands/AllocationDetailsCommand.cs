/*
 * Opens the devices-with-product dialog for a single selected allocation. It implements ICommand
 * directly, so unlike the edit-rights commands it is not gated by the user's edit right.
 * Availability is re-announced whenever SelectedAllocations changes. Execution turns the
 * allocation into a product summary plus an inventory filter limited to the allocation's computer
 * group, then delegates to DevicesWithProductCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using SAM.Client.UI.Common;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class AllocationDetailsCommand : ICommand
    {
        private readonly IAllocationsViewModel model;

        public AllocationDetailsCommand(IAllocationsViewModel allocationsModel)
        {
            model = allocationsModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedAllocations")
            {
                return;
            }
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // True only for exactly one selected allocation whose type is Product or
            // NormalizedProduct. Zero or several selections, or any other allocation type, give
            // false.
            return model.SelectedAllocations != null && model.SelectedAllocations.Count == 1 && (model.SelectedAllocations[0].AllocationType == AllocationType.NormalizedProduct || model.SelectedAllocations[0].AllocationType == AllocationType.Product);
        }

        public void Execute(object parameter)
        {
            var selectedAllocation = model.SelectedAllocations[0];
            // Copies the allocation's product id, type, name, version and DADefined flag into a
            // new product summary.
            InventoryService.ProductSummary productSummaryToUse = new InventoryService.ProductSummary()
                {
                    Product_Idn = selectedAllocation.Product_Idn,
                    DalsalorProduct = selectedAllocation.DalsalorProduct,
                    ProductName = selectedAllocation.ProductName,
                    ProductVersion = selectedAllocation.ProductVersion,
                    DADefined = selectedAllocation.DADefined
                };

            // Restricts the device list to the one computer group taken from the allocation's
            // ComputerGroupSummary.
            InventoryService.InventoryFilter inventoryFilter = new InventoryService.InventoryFilter
                {
                    ComputerGroupFilter = new InventoryService.ComputerGroupFilter()
                        {
                            ComputerGroupIds = new System.Collections.ObjectModel.ObservableCollection<int>() { selectedAllocation.ComputerGroupSummary.SLM_ComputerGroup_Idn }
                        }
                };

            var launchDialogCommand = new DevicesWithProductCommand(productSummaryToUse, inventoryFilter);
            // Both constructor arguments were just built and are non-null, so this check passes
            // and the dialog opens.
            if (launchDialogCommand.CanExecute(null))
            {
                launchDialogCommand.Execute(null);
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
