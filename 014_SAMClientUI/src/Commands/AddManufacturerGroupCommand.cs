/*
 * Starts the creation of a manufacturer group. The shared group view model is reset, marked new
 * and given an empty merged group before the sheet is shown. The run-after command fires only if
 * the sheet closes with a true result.
 */
using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the manufacturer group property sheet on a new, empty manufacturer group; the
    /// run-after command runs when the sheet is saved.
    /// </summary>
    public class AddManufacturerGroupCommand : BaseCommandWithEditRights
    {
        private IManufacturerGroupPanelManager dialog;

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearManufacturerGroupViewModel();
            ViewModelLocator.ManufacturerGroupViewModelStatic.NewManufacturerGroup = true;
            ViewModelLocator.ManufacturerGroupViewModelStatic.SelectedManufacturerGroup = new ManufacturerInfoViewModel { IsMerged = true };
            ViewModelLocator.ManufacturerGroupViewModelStatic.SetupManufacturerGroup();

            dialog = UnityContainer.Resolve<IManufacturerGroupPanelManager>();
            // The handler is assigned, not added, so each execution replaces the earlier handler.
            dialog.ClosedHandler = ManufacturerGroupPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void ManufacturerGroupPanelManagerClosed(object sender, EventArgs e)
        {
            // A false or null result, as when the sheet is cancelled, runs nothing.
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
