/*
 * Edits license reclamation defaults, including an email settings section that is bound to its own
 * nested object. The constructor takes the shared view model from the locator, subscribes to its
 * load and save events and starts the load. The load-start event opens a progress dialog and load
 * completion closes it. Errors and successful saves are reported through dialogs. When the page
 * unloads with unsaved changes, the user is asked whether to save, and Yes runs the same path as
 * the Save button.
 */
using System;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    public partial class LicenseReclamationDefaultsView 
    {
        private ILicenseReclamationDefaultsViewModel Model { get; set; }
        private MessageDialog saveDialog;
        public LicenseReclamationDefaultsView()
        {
            InitializeComponent();

            Model = ViewModelLocator.LicenseReclamationDefaultsViewModelStatic;

            DataContext = Model;
            // The email section gets its own DataContext, and SaveButtonClick checks that same
            // object's HasErrors before saving.
            reclamationEmailSettings.DataContext = Model.EmailInformation;

            if (!Model.IsInDesignMode)
            {

                // Handlers are attached before GetProductReclamationDefaults is called, so the
                // load-start event can show the progress dialog.
                Model.OnGetProductReclamationDefaults += ModelOnGetProductReclamationDefaults;
                Model.OnGetProductReclamationDefaultsCompleted += ModelOnGetProductReclamationCompleted;                
                Model.OnGetProductReclamationDefaultsError += ModelOnGetProductReclamationError;
                Model.OnSetProductReclamationDefaultsError += ModelOnSetProductReclamationError;
                Model.OnSetProductReclamationDefaultsCompleted += ModelOnSetProductReclamationCompleted;
                Model.GetProductReclamationDefaults();
            }
        }

        private void ModelOnGetProductReclamationDefaults(object sender, EventArgs eventArgs)
        {
            Globals.Instance.ShowProgressDialog(StringResources.LoadingLicenseReclamationDefaults);
        }
        private void ModelOnSetProductReclamationCompleted(object sender, EventArgs eventArgs)
        {
            Globals.Instance.ShowSuccessDialog(StringResources.SaveLicenseReclamationDefaultsSuccess, StringResources.SuccessTitle, null);
        }

        private void ModelOnSetProductReclamationError(object sender, ExceptionEventArgs exceptionEventArgs)
        {
            Globals.Instance.ShowErrorDialog(exceptionEventArgs.TheException, StringResources.LicenseReclamationDefaultsSaveError, StringResources.ErrorTitle);
        }

        private void ModelOnGetProductReclamationError(object sender, ExceptionEventArgs exceptionEventArgs)
        {
            Globals.Instance.ShowErrorDialog(exceptionEventArgs.TheException, StringResources.LicenseReclamationDefaultsLoadError, StringResources.ErrorTitle);
        }

        private void ModelOnGetProductReclamationCompleted(object sender, EventArgs eventArgs)
        {
            Globals.Instance.CloseProgressDialog();
        }

        private void SaveButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // While the email settings hold validation errors, clicking Save does nothing and no
            // message is shown.
            if (!Model.EmailInformation.HasErrors)
            {
                Model.SaveLicenseReclamationDefaultsCommand.Execute(null);
            }
        }

        public void OnPageUnload()
        {
            // The prompt appears only when the model reports unsaved changes. Its answer arrives
            // later through SaveDialogClosed.
            if(Model.IsDirty)
                saveDialog = MessageDialog.ShowDialog(StringResources.DefaultReclamationSettingsTitle, null, StringResources.SaveDefaultReclamationSettingsMessage, null,
                                                  MessageDialog.MessageDialogButton.YesNo,
                                                  MessageDialog.MessageDialogIcon.Question,
                                                  MessageDialog.MessageDialogDefaultButton.Button1, SaveDialogClosed);

        }

        private void SaveDialogClosed(object sender, EventArgs e)
        {
            // Only WindowClosedEventArgs carries a DialogResult, so other argument types are
            // ignored.
            var windowClose = e as WindowClosedEventArgs;
            if (windowClose != null)
            {
                // DialogResult is a nullable bool. Both No (false) and a close without an answer
                // (null) skip the save.
                if (windowClose.DialogResult == true)
                {
                    // Going through the click handler keeps the same HasErrors gate as the Save
                    // button.
                    SaveButtonClick(sender, new System.Windows.RoutedEventArgs());
                }
            }
        }
    }
}
