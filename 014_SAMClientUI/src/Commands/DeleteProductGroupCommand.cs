/*
 * Deletes a product group by id through the same confirmation dialog used for products. It has no
 * availability rule of its own, so only the edit right decides whether it can run.
 */
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    public class DeleteProductGroupCommand : BaseCommandWithEditRights
    {
        #region Private Variables
        private readonly int productGroupIdn;

        #endregion

        #region Constructor
        public DeleteProductGroupCommand(int productToDelete)
        {
            productGroupIdn = productToDelete;
        }
        #endregion


        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearConfirmDeleteProductDialogViewModel();
            // The confirm view model takes a Product, so a minimal one is built holding only the
            // group id and the ProductGroup type.
            ViewModelLocator.ConfirmDeleteProductDialogViewModelStatic.SelectedProduct = new AdministrationService.Product() 
                { 
                    Product_Idn = productGroupIdn,
                    DALSALORProduct = DalsalorProductType.ProductGroup
                };
            var dialog = new ConfirmDeleteProductDialog();
            dialog.Closed += DialogClosed;
            dialog.ShowDialog();
        }

        private void DialogClosed(object sender, WindowClosedEventArgs args)
        {
            // Only a true dialog result runs the follow-up.
            if (args.DialogResult == true)
                ExecuteRunAfterCommand();
        }
    }
}
