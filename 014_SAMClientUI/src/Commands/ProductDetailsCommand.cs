/*
 * Opens the right editor for one ProductSummary. It first copies the summary into a Product, then
 * branches on DalsalorProduct. LDAnalytics entries fill the shared product group view model and
 * run EditProductGroupCommand. ProductDetailsCatalog entries fill the web product details view
 * model and run EditWebProductDetailsCommand. All other sources fill the product details view
 * model and run EditProductDetailsCommand. Each branch clears its shared static view model, sets
 * the selection, and only then starts loading by Product_Idn. The constructor also registers the
 * instance for messenger exceptions under the "GetProductError" token.
 */
using System;
using System.Windows.Input;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Practices.Unity;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class ProductDetailsCommand : BaseCommandWithEditRights
    {
        private readonly ProductSummary selected;

        public ProductDetailsCommand(ProductSummary productSummary)
        {
            selected = productSummary;
            Messenger.Default.Register<Exception>(this, "GetProductError", GetProductError);
        }

        public override bool OnCanExecute(object parameter)
        {
            // A null summary disables the command; the source type is not checked here.
            return selected != null;
        }

        public override void OnExecute(object parameter)
        {
            ICommand editProductCommand;
            // The field names differ between the two types: Name receives ManufacturerName, Title
            // receives ProductName, Version receives ProductVersion, and Action receives
            // ProductStatus.
            var product = new Product
                              {
                                  DALSALORProduct = selected.DalsalorProduct,
                                  Manufacturer_Idn = selected.Manufacturer_Idn,
                                  Name = selected.ManufacturerName,
                                  Product_Idn = selected.Product_Idn,
                                  ProductGUID = selected.ProductGUID,
                                  Title = selected.ProductName,
                                  Version = selected.ProductVersion,
                                  Action = selected.ProductStatus,
                                  DADefined = selected.DADefined
                              };
            if (selected.DalsalorProduct == (int)DalsalorDataSource.LDAnalytics)
            {
                ViewModelLocator.ClearProductGroupViewModel();
                // SelectedGroup is assigned before GetProductGroup runs, and the group's Name is
                // taken from product.Title, which holds the product name.
                ViewModelLocator.ProductGroupViewModelStatic.SelectedGroup = new ProductGroup
                                                                                 {
                                                                                     ManufacturerIdn = product.Manufacturer_Idn,
                                                                                     Name = product.Title,
                                                                                     ProductIdn = product.Product_Idn,
                                                                                     Version = product.Version
                                                                                 };
                // Action is nullable, so it is copied only when it has a value; otherwise
                // SelectedGroup.Action keeps whatever the new ProductGroup holds.
                if (product.Action != null)
                {
                    ViewModelLocator.ProductGroupViewModelStatic.SelectedGroup.Action = product.Action.Value;
                }

                
                ViewModelLocator.ProductGroupViewModelStatic.GetProductGroup(selected.Product_Idn);
                
                editProductCommand = new EditProductGroupCommand();
            }
            else
            {
                // Within the non-LDAnalytics path, only ProductDetailsCatalog entries use the web
                // details view model.
                if (selected.DalsalorProduct == (int)DalsalorDataSource.ProductDetailsCatalog)
                {
                    ViewModelLocator.ClearWebProductDetailsViewModel();
                    ViewModelLocator.WebProductDetailsViewModelStatic.SelectedProduct = product;
                    ViewModelLocator.WebProductDetailsViewModelStatic.GetProduct(selected.Product_Idn);
                    editProductCommand = new EditWebProductDetailsCommand();
                }
                else
                {
                    ViewModelLocator.ClearProductDetailsViewModel();
                    ViewModelLocator.ProductDetailsViewModelStatic.SelectedProduct = product;
                    ViewModelLocator.ProductDetailsViewModelStatic.GetProduct(selected.Product_Idn);
                    editProductCommand = new EditProductDetailsCommand();    
                }
                
            }

            // RunAfterCommand is passed to both the check and the execution of the chosen edit
            // command.
            if (editProductCommand.CanExecute(RunAfterCommand))
            {
                editProductCommand.Execute(RunAfterCommand);
            }
        }

        /// <summary>
        /// This method is static and uses no instance state; it shows the product-details read
        /// error for any exception received under the token.
        /// </summary>
        private static void GetProductError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToReadProductDetailsError, StringResources.ErrorTitle);
        }
    }
}
