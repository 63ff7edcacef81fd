using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the product property sheet on a new custom product (DALSALORProduct 0), created as
    /// monitored; the run-after command runs when the sheet is saved.
    /// </summary>
    public class AddCustomProductCommand : BaseCommandWithEditRights
    {
        private IProductDetailsPanelManager dialog;

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearProductDetailsViewModel();

            var model = ViewModelLocator.ProductDetailsViewModelStatic;
            model.NewProduct = true;
            model.SelectedProduct = new AdministrationService.Product
                {
                    Action = UserAction.Create,
                    DALSALORProduct = DalsalorProductType.HARDSOFTWARE
                };
            model.SetupProductDetails();

            dialog = UnityContainer.Resolve<IProductDetailsPanelManager>();
            dialog.ClosedHandler = ProductDetailsDialogClosed;
            dialog.ShowDialog();
        }

        public void ProductDetailsDialogClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
