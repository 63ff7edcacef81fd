/*
 * Opens a dialog listing devices that have a given product, restricted by an inventory filter.
 * Both inputs are fixed at construction. CanExecute only checks that they are non-null and ignores
 * its parameter. The command is not gated by edit rights.
 */
using System;
using System.Windows.Input;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{

    public class DevicesWithProductCommand : ICommand
    {

        private DevicesWithProductDialog dialog;
        private readonly ProductSummary selected;
        private readonly InventoryFilter selectedInventoryFilter;

        public DevicesWithProductCommand(ProductSummary productSummary, InventoryFilter inventoryFilter)
        {
            this.selected = productSummary;
            this.selectedInventoryFilter = inventoryFilter;
            if (CanExecuteChanged != null) CanExecuteChanged(this, new EventArgs());
        }

        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return this.selected != null && this.selectedInventoryFilter != null;
        }

        public void Execute(object parameter)
        {
            // Each execution builds a new view model and dialog and replaces the dialog held in
            // the field. The product is also converted to a detail object for
            // DetailsSelectedDevice.
            DevicesWithProductDialogViewModel dialogViewModel = new DevicesWithProductDialogViewModel(ViewModelLocator.Container)
                {
                    SelectedProduct = selected,
                    DetailsSelectedDevice = selected.ToProductSummaryDetail(),
                    SelectedInventoryFilter = selectedInventoryFilter
                };

            // The dialog is bound to the view model before GetProductComputerSummaries is called
            // on it, and only then shown.
            dialog = new DevicesWithProductDialog(dialogViewModel);

            // load data
            dialogViewModel.GetProductComputerSummaries();

            dialog.ShowDialog();
        }

        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
