/*
 * Opens the product group panel to create a new group from dragged products. The products are
 * fixed at construction, must be non-empty and must all pass CanNormalize. Execution resets the
 * shared product group view model, loads the products as members and seeds the group from the
 * first one. It then shows the panel resolved from the Unity container and runs the follow-up only
 * when the panel is accepted.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using Telerik.Windows.Data;

namespace SAM.Client.UI.Commands
{
    public class DragAddToNewProductGroupCommand : BaseCommandWithEditRights
    {
        #region private fields

        private readonly IEnumerable<ProductSummary> productsToAdd;
        private IProductGroupPanelManager dialog;

        #endregion

        public DragAddToNewProductGroupCommand(IEnumerable<ProductSummary> products)
        {
            productsToAdd = products;
        }

        public override bool OnCanExecute(object parameter)
        {
            if (productsToAdd == null || !productsToAdd.Any())
            {
                return false;
            }

            // One product that fails CanNormalize is enough to disable the whole drop.
            return productsToAdd.All(productSummary => productSummary.CanNormalize());
        }

        public override void OnExecute(object parameter)
        {
            // clear any old dialog
            ViewModelLocator.ClearProductGroupViewModel();

            // set new Product Group.
            ViewModelLocator.ProductGroupViewModelStatic.NewProductGroup = true;

            // The members are placed in the view model before SelectedGroup is set. group[0] below
            // relies on the non-empty list that OnCanExecute requires.
            var group = new RadObservableCollection<ProductSummary>(productsToAdd);
            ViewModelLocator.ProductGroupViewModelStatic.ContainedProducts = group;
            
            ViewModelLocator.ProductGroupViewModelStatic.SelectedGroup = new ProductGroup
                {
                    ConsoleUserIdn = Globals.Instance.ConsoleUserIdn,
                    ManufacturerIdn = group[0].Manufacturer_Idn,
                    ManufacturerName = group[0].ManufacturerName,
                    Name = group[0].ProductName,
                    Action = UserAction.Create,
                };
            // Kept in a field because the close handler reads DialogResult from it.
            dialog = UnityContainer.Resolve<IProductGroupPanelManager>();
            dialog.ClosedHandler = ProductGroupPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void ProductGroupPanelManagerClosed(object sender, System.EventArgs e)
        {
            // A false or null result leaves the follow-up unrun.
            if (dialog.DialogResult == true)
                ExecuteRunAfterCommand();
        }
    }
}
