/*
 * Creates a new manufacturer group from the selected manufacturers by handing them to
 * DragAddToNewManufacturerGroupCommand. It uses the same availability rule as the add-to-existing
 * command: at least one selected manufacturer and none of them merged, re-checked whenever
 * SelectedManufacturers changes. The inherited run-after command is passed to the drag command as
 * its parameter.
 */
using System.ComponentModel;
using System.Linq;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.Commands.Administration
{
    public class AddToNewManufacturerGroupCommand : BaseCommandWithEditRights
    {
        private readonly IManufacturersViewModel model;
        private DragAddToNewManufacturerGroupCommand dragCommand;

        public AddToNewManufacturerGroupCommand(IManufacturersViewModel viewModel)
        {
            model = viewModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedManufacturers")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            if (model.SelectedManufacturers == null || model.SelectedManufacturers.Count <= 0)
            {
                return false;
            }

            return model
                .SelectedManufacturers
                .All(manufacturer => !manufacturer.IsMerged);
        }

        public override void OnExecute(object parameter)
        {
            // A fresh drag command is built on each execution, so it works on the selection as it
            // is now. It runs only if its own CanExecute accepts the run-after command.
            dragCommand = new DragAddToNewManufacturerGroupCommand(model.SelectedManufacturers);

            if (dragCommand.CanExecute(RunAfterCommand))
            {
                dragCommand.Execute(RunAfterCommand);
            }
        }
    }
}
