/*
 * Lets the user delete one selected installed product, but only when that product comes from an
 * accepted data source and has no parent product. The command listens to the view model's
 * SelectedProducts changes, so its availability is re-checked whenever the selection changes. On
 * execute, LDAnalytics entries go to a group delete by Product_Idn, and every other source goes to
 * a product delete built from ToProduct(). In both cases the inner command receives
 * RunAfterCommand as its parameter.
 */
namespace SAM.Client.UI.Commands
{
    using System.ComponentModel;
    using System.Windows.Input;

    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.ViewModel;

    public class InstalledDeleteCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// Source of both the selection that decides availability and the product that gets
        /// deleted.
        /// </summary>
        private readonly IInstalledViewModel model;

        public InstalledDeleteCommand(IInstalledViewModel installedModel)
        {
            model = installedModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // OnCanExecute reads only SelectedProducts, so other property notifications need no
            // re-check.
            if (e.PropertyName != "SelectedProducts")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // An empty selection and a multi-selection are both refused, because exactly one item
            // is required.
            if (model.SelectedProducts == null || model.SelectedProducts.Count != 1)
            {
                return false;
            }

            // Accepted sources are Manual, SCCM, LDCMDB and LDAnalytics, plus Agent only when
            // DataSourceType is 1. For example, an Agent entry with DataSourceType 0 falls through
            // to the final false.
            if (model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.Manual
                || model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.SCCM
                || (model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.Agent
                    && model.SelectedProducts[0].DataSourceType == 1)
                || model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.LDCMDB
                || model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.LDAnalytics)
            {
                // A product with a parent is refused even when its source qualifies.
                if (model.SelectedProducts[0].ParentProduct != null)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public override void OnExecute(object parameter)
        {
            ICommand deleteProductCommand;
            // Only LDAnalytics differs here. Manual, LDCMDB and the default branch build the same
            // DeleteProductCommand, and SCCM and Agent entries reach that default.
            switch (model.SelectedProducts[0].DalsalorProduct)
            {
                case (int)DalsalorDataSource.LDAnalytics:
                    deleteProductCommand = new DeleteProductGroupCommand(model.SelectedProducts[0].Product_Idn);
                    break;
                case (int)DalsalorDataSource.Manual:
                    deleteProductCommand = new DeleteProductCommand(model.SelectedProducts[0].ToProduct());
                    break;
                case (int)DalsalorDataSource.LDCMDB:
                    deleteProductCommand = new DeleteProductCommand(model.SelectedProducts[0].ToProduct());
                    break;
                default:
                    deleteProductCommand = new DeleteProductCommand(model.SelectedProducts[0].ToProduct());
                    break;
            }

            // The inner command's own CanExecute can still refuse, and in that case nothing is
            // deleted.
            if (deleteProductCommand.CanExecute(RunAfterCommand))
            {
                deleteProductCommand.Execute(RunAfterCommand);
            }
        }
    }
}
