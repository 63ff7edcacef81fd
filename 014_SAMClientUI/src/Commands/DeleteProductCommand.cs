/*
 * Deletes one given product after confirmation. Availability depends on the product's type and
 * action as well as on the edit right. Execution loads the product into the shared confirm-delete
 * view model and opens its dialog. The follow-up command runs only when the dialog closes with a
 * true result.
 */
using System;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    public class DeleteProductCommand : BaseCommandWithEditRights
    {
        #region Public Variables
        public LicensesPanelManager Dialog;

        #endregion

        #region Private Variables
        private readonly Product product;

        #endregion
        #region Constructor
        public DeleteProductCommand(Product productToDelete)
        {
            product = productToDelete;
        }
        #endregion

        public override bool OnCanExecute(object parameter)
        {
            // Only products of the types 0, 21, 3 and 2 can be deleted, and not while the action is 10.
            if (product == null
                || (product.DALSALORProduct != 0
                    && product.DALSALORProduct != 21
                    && product.DALSALORProduct != 3
                    && product.DALSALORProduct != 2)
                || product.Action == 10)
            {
                return false;
            }

            return true;
        }

        public override void OnExecute(object parameter)
        {
            // Resets the shared confirm-delete view model, then hands it this product before the
            // new dialog is created.
            ViewModelLocator.ClearConfirmDeleteProductDialogViewModel();
            ViewModelLocator.ConfirmDeleteProductDialogViewModelStatic.SelectedProduct = product;
            var dialog = new ConfirmDeleteProductDialog();
            dialog.Closed += DialogClosed;
            dialog.ShowDialog();
        }

        private void DialogClosed(object sender, WindowClosedEventArgs args)
        {
            // A false or null result skips the follow-up.
            if (args.DialogResult == true)
                ExecuteRunAfterCommand();
        }
    }
}
