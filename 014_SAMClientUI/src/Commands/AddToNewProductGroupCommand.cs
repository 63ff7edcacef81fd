/*
 * Opens the product group panel to create a new group from the currently selected products.
 * Availability is re-checked on each SelectedProducts change and needs every selected product to
 * pass CanNormalize. Execution resets the shared product group view model, seeds a new group from
 * the first selected product and loads the selection as its members. It then shows the panel
 * resolved from the Unity container, and only an accepted panel runs the follow-up command.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    public class AddToNewProductGroupCommand : BaseCommandWithEditRights
    {
        private readonly IInstalledViewModel model;
        private IProductGroupPanelManager dialog;
        
        public AddToNewProductGroupCommand(IInstalledViewModel installedViewModel)
        {
            model = installedViewModel;
            model.PropertyChanged += ModelPropertyChanged;
        }
        
        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedProducts")
            {
                return;
            }
            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            if (model.SelectedProducts == null || model.SelectedProducts.Count <= 0)
            {
                return false;
            }
            // One selected product that fails CanNormalize is enough to disable the command.
            return model.SelectedProducts.All(productSummaryDetail => productSummaryDetail.CanNormalize());
        }

        public override void OnExecute(object parameter)
        {
            // clear any old dialog
            ViewModelLocator.ClearProductGroupViewModel();

            // set new Product Group.
            ViewModelLocator.ProductGroupViewModelStatic.NewProductGroup = true;
            // Name and manufacturer come from the first selected product only, even when several
            // products are selected.
            ViewModelLocator.ProductGroupViewModelStatic.SelectedGroup = new ProductGroup
            {
                ConsoleUserIdn = Globals.Instance.ConsoleUserIdn,
                ManufacturerIdn = model.SelectedProducts[0].Manufacturer_Idn,
                ManufacturerName = model.SelectedProducts[0].ManufacturerName,                                                                                                                       
                Name = model.SelectedProducts[0].ProductName,
                Action = UserAction.Create,
            };

            var group = new Telerik.Windows.Data.RadObservableCollection<InventoryService.ProductSummary>(model.SelectedProducts);

            ViewModelLocator.ProductGroupViewModelStatic.ContainedProducts = group;
            // This is called after ContainedProducts is assigned, so it works on the new member
            // list.
            ViewModelLocator.ProductGroupViewModelStatic.GetProductReclamation();

            // The panel manager is resolved anew on each execution. It is kept in a field so the
            // close handler can read its DialogResult.
            dialog = UnityContainer.Resolve<IProductGroupPanelManager>();
            dialog.ClosedHandler = ProductGroupPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void ProductGroupPanelManagerClosed(object sender, EventArgs e)
        {
            // DialogResult is a nullable bool. Only true runs the follow-up; false and null do
            // not.
            if (dialog.DialogResult == true)
                ExecuteRunAfterCommand();
        }

    }
}
