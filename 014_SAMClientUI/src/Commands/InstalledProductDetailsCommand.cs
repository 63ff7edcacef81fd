/*
 * Opens the product details editor for the one selected installed product by handing it to
 * ProductDetailsCommand. That command chooses the right editor from the product's data source.
 * Availability is re-evaluated each time the model reports a SelectedProducts change.
 */
using System.ComponentModel;

using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    using SAM.Client.UI.InventoryService;

    public class InstalledProductDetailsCommand : BaseCommandWithEditRights
    {
        private readonly IInstalledViewModel model;

        public InstalledProductDetailsCommand(IInstalledViewModel installedModel)
        {
            model = installedModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedProducts")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // A null selection or any count other than one disables the command.
            return model.SelectedProducts != null && model.SelectedProducts.Count == 1;
        }

        public override void OnExecute(object parameter)
        {
            // A new ProductDetailsCommand is built on every execution, and its constructor
            // registers it for "GetProductError" messages.
            var productDetailsCommand = new ProductDetailsCommand(model.SelectedProducts[0]);
            if (productDetailsCommand.CanExecute(RunAfterCommand))
            {
                productDetailsCommand.Execute(RunAfterCommand);
            }
        }
    }
}
