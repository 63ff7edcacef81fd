/*
 * Opens a DevicesWithProductDialog for the ProductSummaryDetail passed as the command parameter,
 * following the same flow as OverviewNeverUsedDetailsCommand. The view model comes from the shared
 * container with a name-ascending sort, and its computer summaries are requested before ShowDialog
 * is called. CommandCompleted is raised when the dialog closes.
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

    public class OverviewTotalInstalledDetailsCommand : ICommand
    {
        private DevicesWithProductDialog dialog;

        public OverviewTotalInstalledDetailsCommand()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // Only null is rejected; a parameter of another type passes here but Execute returns
            // without doing anything.
            return parameter != null;
        }

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            // A parameter that is not a ProductSummaryDetail becomes null here and ends execution.
            var productSummaryDetail = parameter as ProductSummaryDetail;
            if (productSummaryDetail == null)
            {
                return;
            }

            var model = new DevicesWithProductDialogViewModel(ViewModel.ViewModelLocator.Container)
                            {
                                SelectedProduct = productSummaryDetail.ToProductSummary(),
                                DetailsSelectedDevice = productSummaryDetail,
                                DetailSortColumn = InstalledComputerDetailsColumn.Name,
                                DetailSortDirection = ListSortDirection.Ascending
                            };
            // The Closed subscription is made before ShowDialog, so the close of this dialog
            // raises CommandCompleted.
            this.dialog = new DevicesWithProductDialog(model);
            this.dialog.Closed += this.OnDialogClosed;
            model.GetProductComputerSummaries();
            this.dialog.ShowDialog();
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            // This handler raises CommandCompleted without inspecting the sender or the event
            // arguments.
            if (this.CommandCompleted != null)
            {
                this.CommandCompleted(this, new EventArgs());
            }
        }

        public event EventHandler CanExecuteChanged;
        public event EventHandler CommandCompleted;
    }
}
