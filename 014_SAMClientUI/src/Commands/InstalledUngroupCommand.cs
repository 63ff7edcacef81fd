/*
 * Removes an LDAnalytics product grouping by running DeleteProductGroupCommand for the one
 * selected product's Product_Idn. This is the same action InstalledDeleteCommand takes for
 * LDAnalytics entries, but here there is no ParentProduct check. Availability is re-checked
 * whenever the model reports a SelectedProducts change.
 */
namespace SAM.Client.UI.Commands
{
    using System.ComponentModel;

    using SAM.Client.UI.ViewModel;

    public class InstalledUngroupCommand : BaseCommandWithEditRights
    {
        private readonly IInstalledViewModel model;

        public InstalledUngroupCommand(IInstalledViewModel installedModel)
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
            if (model.SelectedProducts == null || model.SelectedProducts.Count != 1)
            {
                return false;
            }

            // With exactly one item selected, only an LDAnalytics source enables ungrouping; every
            // other source returns false.
            return model.SelectedProducts[0].DalsalorProduct == (int)DalsalorDataSource.LDAnalytics;
        }

        public override void OnExecute(object parameter)
        {
            var deleteProductCommand = new DeleteProductGroupCommand(model.SelectedProducts[0].Product_Idn);
            // RunAfterCommand is passed to both CanExecute and Execute of the inner command, so
            // the inner command can still refuse.
            if (deleteProductCommand.CanExecute(RunAfterCommand))
            {
                deleteProductCommand.Execute(RunAfterCommand);
            }
        }
    }
}
