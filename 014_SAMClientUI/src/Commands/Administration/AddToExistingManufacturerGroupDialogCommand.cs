/*
 * Lets the user add the selected manufacturers to an existing manufacturer group through a dialog.
 * The command listens to the manufacturers view model and re-evaluates its availability whenever
 * SelectedManufacturers changes. It is enabled only when at least one manufacturer is selected and
 * none of them is merged. On execute, the current selection goes into a new dialog view model, and
 * the run-after command fires only if the dialog closes with a true DialogResult.
 */
using System;
using System.ComponentModel;
using System.Linq;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.Commands.Administration
{
    public class AddToExistingManufacturerGroupDialogCommand : BaseCommandWithEditRights
    {
        private readonly IManufacturersViewModel model;
        private AddToExistingManufacturerGroupDialog dialog;

        public AddToExistingManufacturerGroupDialogCommand(IManufacturersViewModel viewModel)
        {
            model = viewModel;
            // This handler keeps the command's enabled state in step with the selection.
            model.PropertyChanged += ModelPropertyChanged;
        }

        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change is ignored, and the string must match the view model's
            // property name exactly.
            if (e.PropertyName != "SelectedManufacturers")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Null and empty selections both disable the command.
            if (model.SelectedManufacturers == null || model.SelectedManufacturers.Count <= 0)
            {
                return false;
            }

            // Example: with three selected manufacturers and one of them merged, the result is
            // false. All returns true only when every item has IsMerged false.
            return model
                .SelectedManufacturers
                .All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            // ContainedManufacturers is read from the selection at the moment of execution.
            var viewModel = new AddToExistingManufacturerGroupViewModel(UnityContainer)
                                      {
                                          ContainedManufacturers = model.SelectedManufacturers
                                      };

            dialog = new AddToExistingManufacturerGroupDialog(viewModel);
            dialog.Closed += AddToExistingManufactureGroupDialogClosed;

            dialog.ShowDialog();
        }

        public void AddToExistingManufactureGroupDialogClosed(object sender, EventArgs e)
        {
            //If the "AddToExistingManufacturerGroupDialog" was closed and the DialogResult was TRUE,
            //then we need to execute the run-after command
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
