/*
 * Opens the editor for the license view model's ProductToEdit. An LDAnalytics product goes to the
 * shared product group view model and EditProductGroupCommand. Any other product goes to the
 * shared product details view model and EditProductDetailsCommand. Availability follows
 * ProductToEdit changes. Exceptions sent through the default messenger under the "GetProductError"
 * token are shown as an error dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Practices.Unity;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class LicenseEditProductDetailsCommand : BaseCommandWithEditRights
    {
        private readonly ILicensesViewModel model;

        public LicenseEditProductDetailsCommand(ILicensesViewModel viewModel)
        {
            model = viewModel;
            model.PropertyChanged += ModelPropertyChanged;
            // This uses the same token that ProductDetailsCommand registers for, so both kinds of
            // command react to messages sent with it.
            Messenger.Default.Register<Exception>(this, "GetProductError", GetProductError);
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ProductToEdit")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Any non-null ProductToEdit enables the command; its data source is not checked here.
            return model.ProductToEdit != null;
        }

        public override void OnExecute(object parameter)
        {
            ICommand editProductCommand;
            var selectedProduct = model.ProductToEdit;
            if (selectedProduct.DALSALORProduct == (int)DalsalorDataSource.LDAnalytics)
            {
                // The shared static group view model is cleared, then loaded by Product_Idn,
                // before the edit command is created and run.
                ViewModelLocator.ClearProductGroupViewModel();
                ViewModelLocator.ProductGroupViewModelStatic.GetProductGroup(selectedProduct.Product_Idn);

                editProductCommand = new EditProductGroupCommand();
            }
            else
            {
                // The details view model is cleared first, then SelectedProduct is assigned, then
                // GetProduct loads by id. SelectedProduct is set before GetProduct is called.
                ViewModelLocator.ClearProductDetailsViewModel();
                ViewModelLocator.ProductDetailsViewModelStatic.SelectedProduct = selectedProduct;
                ViewModelLocator.ProductDetailsViewModelStatic.GetProduct(model.ProductToEdit.Product_Idn);
                editProductCommand = new EditProductDetailsCommand();
            }

            // The chosen edit command receives RunAfterCommand for both its check and its
            // execution.
            if (editProductCommand.CanExecute(RunAfterCommand))
            {
                editProductCommand.Execute(RunAfterCommand);
            }
        }

        /// <summary>
        /// This method is static and uses no instance state; it shows the reported exception with
        /// the product-details read error text.
        /// </summary>
        private static void GetProductError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToReadProductDetailsError, StringResources.ErrorTitle);
        }
    }
}
