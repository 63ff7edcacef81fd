using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the details dialog for a new web product. There is no OnCanExecute override, so only
    /// edit rights decide whether it is enabled.
    /// </summary>
    public class AddWebProductCommand : BaseCommandWithEditRights
    {
       
        private IWebProductDetailsPanelManager dialog;

        public override void OnExecute(object parameter)
        {
            // clear any old dialog
            ViewModelLocator.ClearWebProductDetailsViewModel();

            // set new Add Web Product.
            ViewModelLocator.WebProductDetailsViewModelStatic.NewProduct = true;
            
            // Preset for creation as a defined web product matched on part of the path.
            // DALSALORProduct 21 is one of the types DeleteProductCommand allows to be deleted.
            ViewModelLocator.WebProductDetailsViewModelStatic.SelectedProduct = new SAM.Client.UI.AdministrationService.Product()
                {
                    Action = UserAction.Create,
                    DALSALORProduct = 21,
                    DataSourceType  = (int)ProductSource.DefinedWebProduct,
                    FileMatching = (int)FileMatchingType.PartOfPath
                };

            ViewModelLocator.WebProductDetailsViewModelStatic.SetupWebProduct();

            dialog = UnityContainer.Resolve<IWebProductDetailsPanelManager>();
            dialog.ClosedHandler = WebProductDetailsPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void WebProductDetailsPanelManagerClosed(object sender, EventArgs e)
        {
            // The follow-up runs only on a true dialog result.
            if (dialog.DialogResult == true)
                ExecuteRunAfterCommand();
        }
    }
}
