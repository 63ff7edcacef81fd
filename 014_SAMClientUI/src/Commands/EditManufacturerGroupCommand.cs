/*
 * Edits the one selected manufacturer as a manufacturer group. OnExecute prepares the shared
 * manufacturer group view model first, and only then resolves the panel from the Unity container
 * and shows it. The run-after command runs only when the panel closes with a positive result.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Views.Administration;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.Commands
{
    public class EditManufacturerGroupCommand : BaseCommandWithEditRights
    {        
        private IManufacturerGroupPanelManager dialog;
        private readonly IManufacturersViewModel model;

        public EditManufacturerGroupCommand(IManufacturersViewModel iModel)
        {
            model = iModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedManufacturers")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Requires exactly one selected manufacturer whose ParentManufacturerId is 0; any
            // other value disables the command.
            if (model == null || model.SelectedManufacturers == null || model.SelectedManufacturers.Count != 1)
            {
                return false;
            }

            return model.SelectedManufacturers[0].ParentManufacturerId == 0;
        }

        public override void OnExecute(object parameter)
        {
            // Resets the shared view model, points it at the selected manufacturer and calls
            // SetupManufacturerGroup, all before the panel is resolved.
            ViewModelLocator.ClearManufacturerGroupViewModel();
            IManufacturerGroupViewModel manufacturerGroupViewModel = ViewModelLocator.ManufacturerGroupViewModelStatic; 
            manufacturerGroupViewModel.SelectedManufacturerGroup = model.SelectedManufacturers[0];
            manufacturerGroupViewModel.SetupManufacturerGroup();

            dialog = UnityContainer.Resolve<IManufacturerGroupPanelManager>();
            dialog.ClosedHandler = PanelManagerClosed;
            dialog.ShowDialog();
        }

        public void PanelManagerClosed(object sender, System.EventArgs e)
        {
            // Only a DialogResult of true triggers ExecuteRunAfterCommand.
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
