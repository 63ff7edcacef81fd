using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the product group property sheet on a new, empty product group owned by the console
    /// user; the run-after command runs when the sheet is saved.
    /// </summary>
    public class AddProductGroupCommand : BaseCommandWithEditRights
    {
        private IProductGroupPanelManager dialog;

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearProductGroupViewModel();

            ViewModelLocator.ProductGroupViewModelStatic.NewProductGroup = true;
            ViewModelLocator.ProductGroupViewModelStatic.SelectedGroup = new ProductGroup
            {
                ConsoleUserIdn = Globals.Instance.ConsoleUserIdn,
                Action = UserAction.Create,
            };
            ViewModelLocator.ProductGroupViewModelStatic.GetProductReclamation();

            dialog = UnityContainer.Resolve<IProductGroupPanelManager>();
            dialog.ClosedHandler = ProductGroupPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void ProductGroupPanelManagerClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult == true)
                ExecuteRunAfterCommand();
        }
    }
}
