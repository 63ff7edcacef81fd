/*
 * Enables license creation only when exactly one top-level product is selected. The command
 * re-checks its availability whenever the view model reports a change to SelectedProducts. On
 * execution it hands the stored follow-up command to an inner AddLicenseCommand seeded with that
 * product.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Command to launch the license creation method.
    /// </summary>
    public class AddProductLicenseCommand : BaseCommandWithEditRights
    {
        private readonly IInstalledViewModel model;
        private ICommand licenseCommand;

        public AddProductLicenseCommand(IInstalledViewModel installedViewModel)
        {
            model = installedViewModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        public ICommand LicenseCommand
        {
            // The inner command is built on first access from the first selected product.
            // OnExecute resets it to null, so each run builds a new inner command for the
            // selection at that moment.
            get { return licenseCommand ?? (licenseCommand = new AddLicenseCommand {StartingProduct = model.SelectedProducts[0]}); }
            set { licenseCommand = value; }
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
            // Rejects a missing, empty or multiple selection. For example, two selected products
            // give false.
            if (model.SelectedProducts == null || model.SelectedProducts.Count <= 0 || model.SelectedProducts.Count > 1)
            {
                return false;
            }
            // A product that has a ParentProduct cannot start a license.
            return model.SelectedProducts[0].ParentProduct == null;
        }

        public override void OnExecute(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }
            LicenseCommand.Execute(RunAfterCommand);
            // Clearing the field here makes the next execution rebuild the inner command from the
            // then-current selection.
            LicenseCommand = null;
        }
    }
}
