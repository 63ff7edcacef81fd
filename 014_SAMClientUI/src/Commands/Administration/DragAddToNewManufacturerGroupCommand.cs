/*
 * Starts creating a new manufacturer group from dragged manufacturers. It prepares the shared
 * group view model from ViewModelLocator: clears it, flags it as new, fills it with the
 * manufacturers, and gives it a provisional group built from the first one. It then opens a panel
 * resolved from the Unity container. When the panel closes with a true result, the follow-up
 * command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Unity;
using Telerik.Windows.Controls;
using SAM.Client.UI.Views.Administration;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands.Administration
{
    public class DragAddToNewManufacturerGroupCommand : BaseCommandWithEditRights
    {
        readonly IEnumerable<IManufacturerInfoViewModel> manufacturersToAdd;
        IManufacturerGroupPanelManager dialog;

        public DragAddToNewManufacturerGroupCommand(IEnumerable<IManufacturerInfoViewModel> manufacturers)
        {
            this.manufacturersToAdd = manufacturers;
        }

        public override bool OnCanExecute(object parameter)
        {
            // At least one manufacturer is required, and none of them may already be a group.
            if (this.manufacturersToAdd == null || this.manufacturersToAdd.Count() <= 0)
                return false;

            return this.manufacturersToAdd.All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            // The view model is static and shared, so clearing it first drops any state left over
            // from an earlier group edit.
            ViewModelLocator.ClearManufacturerGroupViewModel();
            ViewModelLocator.ManufacturerGroupViewModelStatic.NewManufacturerGroup = true;

            var manufacturers = new ObservableCollection<IManufacturerInfoViewModel>(this.manufacturersToAdd);
            ViewModelLocator.ManufacturerGroupViewModelStatic.ContainedManufacturers = manufacturers;
            // Indexing [0] relies on OnCanExecute having required at least one item. The
            // provisional group copies the first manufacturer's id and name, and it is marked
            // IsMerged.
            ViewModelLocator.ManufacturerGroupViewModelStatic.SelectedManufacturerGroup = new ManufacturerInfoViewModel{ManufacturerId = manufacturers[0].ManufacturerId, ManufacturerName = manufacturers[0].ManufacturerName, IsMerged = true};

            this.dialog = UnityContainer.Resolve<IManufacturerGroupPanelManager>();
            this.dialog.ClosedHandler = ManufacturerGroupPanelManagerClosed;
            this.dialog.ShowDialog();
        }

        public void ManufacturerGroupPanelManagerClosed(object sender, EventArgs e)
        {
            // The panel's DialogResult is read from the field, so the field must still hold this
            // panel when it closes.
            if (this.dialog.DialogResult == true)
            {
                this.ExecuteRunAfterCommand();
            }
        }
    }
}
