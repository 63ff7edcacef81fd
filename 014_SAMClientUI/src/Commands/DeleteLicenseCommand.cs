/*
 * Deletes the selected licenses after confirmation, but refuses when any of them is upgraded.
 * Availability follows SelectedLicenses. On execution, an upgraded license in the selection brings
 * up an explanatory dialog instead. Otherwise a confirmation dialog is shown, and its completion
 * event triggers the follow-up command. The closed handler always detaches itself, and the
 * completion handler is removed once it runs or when the dialog is declined.
 */
using System;
using System.ComponentModel;
using System.Linq;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Command to delete a License
    /// </summary>
    public class DeleteLicenseCommand : BaseCommandWithEditRights
    {
        #region private fields
        private readonly ILicensesViewModel model;

        public ConfirmDeleteLicenseDialog DeleteLicenseDialog;

        public CannotDeleteUpgradedLicensesDialog UpgradedLicensesDialog;
        #endregion

        public DeleteLicenseCommand(ILicensesViewModel licensesViewModel)
        {
            model = licensesViewModel;
            model.PropertyChanged += ModelPropertyChanged;
        }


        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedLicenses")
            {
                return;
            }
            RaiseCanExecuteChanged();
        }

        public override bool OnCanExecute(object parameter)
        {
            // Any non-empty selection is accepted here; the upgraded-license rule is applied only
            // at execution.
            return model.SelectedLicenses != null && model.SelectedLicenses.Count > 0;
        }

        public override void OnExecute(object parameter)
        {
            // This check runs before the confirmation dialog, so nothing is deleted when even one
            // upgraded license is selected.
            if (!CanDeleteLicenses())
            {
                UpgradedLicensesDialog = new CannotDeleteUpgradedLicensesDialog(model);
                UpgradedLicensesDialog.ShowDialog();
                return; 
            }
            DeleteLicenseDialog = new ConfirmDeleteLicenseDialog(model);
            // Completion and closing are separate events. The follow-up runs on completion, while
            // closing only removes subscriptions.
            DeleteLicenseDialog.ConfirmedDeleteLicenseCompleted += ConfirmedDeleteLicenseCompleted;
            DeleteLicenseDialog.Closed += DialogClosed;
            DeleteLicenseDialog.ShowDialog();
        }

        private void ConfirmedDeleteLicenseCompleted(object sender, EventArgs e)
        {
            DeleteLicenseDialog.ConfirmedDeleteLicenseCompleted -= ConfirmedDeleteLicenseCompleted;
            ExecuteRunAfterCommand();
        }

        private void DialogClosed(object sender, WindowClosedEventArgs e)
        {
            // A declined dialog never completes a deletion, so its completion handler is detached
            // here.
            if (DeleteLicenseDialog.DialogResult == false)
            {
                DeleteLicenseDialog.ConfirmedDeleteLicenseCompleted -= ConfirmedDeleteLicenseCompleted;
            }
            DeleteLicenseDialog.Closed -= DialogClosed;
        }


        public bool CanDeleteLicenses()
        {
            // IsUpgraded is compared with 1. All returns true for an empty selection.
            return model.SelectedLicenses.All(l => l.License.IsUpgraded != 1);
        }
    }
}
