/*
 * Opens a DevicesWithProductDialog for the ProductSummaryDetail passed as the command parameter.
 * The dialog's view model is created from the shared container and sorted by computer name
 * ascending. Its computer summaries are requested right after the dialog is created, and then the
 * dialog is shown. When the dialog closes, the handler detaches itself and raises
 * CommandCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    using static SAM.Client.UI.Common.Constants;
    using SAM.Client.UI.Extensions;

    public class OverviewNeverUsedDetailsCommand : ICommand
    {
        private DevicesWithProductDialog dialog;

        public OverviewNeverUsedDetailsCommand()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // Only null is rejected here. A parameter of another type passes this check, but
            // Execute then returns without doing anything.
            return parameter != null;
        }

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            // The as-cast yields null for any other type, which ends execution quietly.
            var productSummaryDetail = parameter as ProductSummaryDetail;
            if (productSummaryDetail == null)
            {
                return;
            }

            // SelectedProduct is converted with ToProductSummary, and DetailsSelectedDevice keeps
            // the original detail object.
            var model = new DevicesWithProductDialogViewModel(ViewModel.ViewModelLocator.Container)
                            {
                                SelectedProduct = productSummaryDetail.ToProductSummary(),
                                DetailsSelectedDevice = productSummaryDetail,
                                DetailSortColumn = InstalledComputerDetailsColumn.Name,
                                DetailSortDirection = ListSortDirection.Ascending
                            };
            // The dialog is kept in a field, and Closed is subscribed before ShowDialog so that
            // the close is observed.
            this.dialog = new DevicesWithProductDialog(model);
            this.dialog.Closed += this.OnDialogClosed;
            model.GetProductComputerSummaries();
            this.dialog.ShowDialog();
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            var dialog = sender as DevicesWithProductDialog;
            if (dialog != null)
            {
                // Removing the handler drops the dialog's reference to this command.
                dialog.Closed -= this.OnDialogClosed;
            }

            // Raised on every close, whatever way the dialog was closed.
            if (this.CommandCompleted != null)
            {
                this.CommandCompleted(this, new EventArgs());
            }
        }

        public event EventHandler CanExecuteChanged;
        public event EventHandler CommandCompleted;
    }
}
