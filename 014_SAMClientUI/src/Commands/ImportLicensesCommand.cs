/*
 * Imports licenses from one CSV file that the user picks. The whole file is read as text and
 * passed to the view model's ImportLicenses. The result comes back through
 * OnImportLicenseCompleted or OnImportLicenseError, and each handler detaches both subscriptions.
 * A successful import ends with a dialog listing the import results.
 */
using System.IO;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using SAM.Client.UI.Exceptions;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class ImportLicensesCommand : BaseCommandWithEditRights
    {
        private readonly ILicensesViewModel model;

        public ImportLicensesCommand(ILicensesViewModel licensesViewModel)
        {           
            model = licensesViewModel;
        }

        public override void OnExecute(object parameter)
        {            
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Filter = "(*.csv)|*.csv",
                Multiselect = false
            };

            bool? result = fileDialog.ShowDialog();
            // If the dialog is cancelled, result is false or null, and nothing happens.
            if (result == true)
            {
                // Subscribing before the file is read lets the empty-file path go through
                // ImportLicenseError, which detaches these handlers again.
                model.OnImportLicenseCompleted += ImportLicenseCompleted;
                model.OnImportLicenseError += ImportLicenseError;
                using (var reader = new StreamReader(fileDialog.FileName))
                {
                    string licenseText = reader.ReadToEnd();
                    // A file that is empty or holds only whitespace is rejected with a
                    // MissingDataException, and the view model is never called.
                    if(string.IsNullOrWhiteSpace(licenseText))
                    {
                        ImportLicenseError(this, new ExceptionEventArgs(new MissingDataException("The selected import file has no data to import.")));
                        return;
                    }
                    model.ImportLicenses(licenseText);
                }
            }
        }

        private void ImportLicenseCompleted(object sender, LicenseImportResultsEventArgs args)
        {
            model.OnImportLicenseCompleted -= ImportLicenseCompleted;
            model.OnImportLicenseError -= ImportLicenseError;
            // The run-after command runs before the results view model is reset and filled and the
            // results dialog is resolved and shown.
            ExecuteRunAfterCommand();
            ViewModelLocator.ClearLicenseImportResultsViewModel();
            ViewModelLocator.LicenseImportResultsViewModelStatic.ImportResults = args.TheImportResults;
            ILicenseImportResultsView importResultsView =
                UnityContainer.Resolve<ILicenseImportResultsView>(); 
            importResultsView.ShowDialog();
        }

        public void ImportLicenseError(object sender, ExceptionEventArgs args)
        {
            model.OnImportLicenseCompleted -= ImportLicenseCompleted;
            model.OnImportLicenseError -= ImportLicenseError;
            Globals.Instance.ShowErrorDialog(args.TheException, SAM.Client.UI.Resources.StringResources.UnableToImportLicenses, SAM.Client.UI.Resources.StringResources.ErrorTitle);
        }       
    }
}
