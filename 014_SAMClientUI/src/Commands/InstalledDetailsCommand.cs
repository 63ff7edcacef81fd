/*
 * Opens the devices-with-product view for the one selected installed product and passes the
 * model's current inventory filter along with it. The command implements ICommand directly rather
 * than deriving from BaseCommandWithEditRights. It raises its own CanExecuteChanged whenever
 * SelectedProducts changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class InstalledDetailsCommand : ICommand
    {
        private readonly IInstalledViewModel model;

        public InstalledDetailsCommand(IInstalledViewModel installedViewModel)
        {
            model = installedViewModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedProducts")
            {
                return;
            }

            // The event is raised only if something has subscribed.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // Exactly one selected product is required; a null list or a list with any other count
            // disables the command.
            return model.SelectedProducts != null && model.SelectedProducts.Count == 1;
        }

        public void Execute(object parameter)
        {
            // This relies on the one-item precondition from CanExecute, because it reads
            // SelectedProducts[0] and SelectedInventoryFilter at execution time.
            ICommand devicesWithProductCommand =
                new DevicesWithProductCommand(model.SelectedProducts[0], model.SelectedInventoryFilter);
            if (devicesWithProductCommand.CanExecute(null))
            {
                devicesWithProductCommand.Execute(null);
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
