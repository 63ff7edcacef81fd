/*
 * Opens product details for the one selected reclamation when it is a product or normalized
 * product reclamation. The enabled state is re-evaluated on every change to SelectedReclamations.
 */
using System.ComponentModel;
using System.Windows.Input;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class EditReclamationCommand : BaseCommandWithEditRights
    {
        private readonly IReclamationsViewModel model;

        public EditReclamationCommand(IReclamationsViewModel reclamationsModel)
        {
            model = reclamationsModel;
            model.PropertyChanged += ModelPropertyChanged;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedReclamations")
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Both the edit right and the software distribution right are required, and they are
            // checked before the selection.
            if (!Globals.Instance.HasEditRight || !Globals.Instance.HasSoftwareDistributionRights)
            {
                return false;
            }
            return model.SelectedReclamations != null && model.SelectedReclamations.Count == 1 &&
                   (model.SelectedReclamations[0].ReclamationType == ReclamationType.Product || model.SelectedReclamations[0].ReclamationType==ReclamationType.NormalizedProduct);
        }

        public override void OnExecute(object parameter)
        {
            // The reclamation is converted to a product summary, and RunAfterCommand is handed to
            // ProductDetailsCommand as its parameter for both CanExecute and Execute.
            ICommand productDetailsCommand = new ProductDetailsCommand(model.SelectedReclamations[0].ToProductSummary());
            if(productDetailsCommand.CanExecute(RunAfterCommand))
            {
                productDetailsCommand.Execute(RunAfterCommand);
            }   
        }
    }
}
