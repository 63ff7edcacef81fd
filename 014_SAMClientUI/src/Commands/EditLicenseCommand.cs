/*
 * Opens the license panel for the one selected license and runs the run-after command when the
 * panel closes with a positive result. The enabled state follows changes to SelectedLicenses on
 * the view model.
 */
using System;
using System.ComponentModel;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class EditLicenseCommand : BaseCommandWithEditRights
    {
        private readonly ILicensesViewModel model;
        /// <summary>
        /// Kept in a field so the close callback can read its DialogResult.
        /// </summary>
        public LicensesPanelManager Dialog;

        public EditLicenseCommand(ILicensesViewModel licensesViewModel)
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
            return model.SelectedLicenses != null && model.SelectedLicenses.Count == 1;
        }

        public override void OnExecute(object parameter)
        {
            // Passes the license id, null, the close callback and the IsLinked flag of the single
            // selected license.
            Dialog = new LicensesPanelManager(model.SelectedLicenses[0].License.SLM_SoftwareLicense_Idn, null, LicensePanelManagerDialogClosed,
                                              model.SelectedLicenses[0].License.IsLinked);
            Dialog.ShowDialog();
        }

        public void LicensePanelManagerDialogClosed(object sender, EventArgs e)
        {
            // Only a DialogResult of true triggers the run-after command; false or null does not.
            if (Dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
