/*
 * Code-behind for the email settings page. It binds to the shared email settings view model,
 * routes the model's load and save events to error and success dialogs, and requests the current
 * settings on creation. Saving first checks that the server name and sender email are filled in,
 * then runs the model's save command. If the page is left with unsaved changes, a Yes/No dialog
 * offers to save, and Yes goes through the same validated save path.
 */
using System;
using System.Windows;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.Views.Administration
{
    public partial class EmailSettingsView : LDUserControl
    {
        private MessageDialog saveDialog;
        private IEmailSettingsViewModel Model { get; set; }

        public EmailSettingsView()
        {
            InitializeComponent();

            Model = ViewModelLocator.EmailSettingsViewModelStatic;
            DataContext = Model;

            // Design mode skips the event hooks and the settings request.
            if (!Model.IsInDesignMode)
            {
                Model.OnGetEmailSettingsError += OnGetEmailSettingsError;
                Model.OnSaveEmailSettingsCompleted += OnSaveEmailSettingsCompleted;
                Model.OnSaveEmailSettingsError += OnSaveEmailSettingsError;

                Model.GetEmailSettings();
            }
        }

        private void OnGetEmailSettingsError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToGetEmailSettings, StringResources.EmailSettingsPageTitle);
        }

        private void OnSaveEmailSettingsCompleted(object sender, EventArgs e)
        {
            Globals.Instance.ShowSuccessDialog(StringResources.SavedEmailSettingsSuccess, StringResources.EmailSettingsPageTitle, null);
        }

        private void OnSaveEmailSettingsError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToSaveEmailSettings, StringResources.EmailSettingsPageTitle);
        }

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            // Both checks run even when the first fails, so each empty field shows its own error
            // at once.
            var validationResult = true;
            if (!ValidateServerName())
            {
                validationResult = false;
            }
            if (!ValidateSenderEmail())
            {
                validationResult = false;
            }
            if (validationResult && Model.SaveEmailSettingsCommand.CanExecute(null))
            {
                Model.SaveEmailSettingsCommand.Execute(null);
            }
        }

        private bool ValidateServerName()
        {
            tbServerName.ClearValidationError();
            // A hidden or disabled field is not validated and counts as valid.
            if (tbServerName.Visibility == Visibility.Collapsed || !tbServerName.IsEnabled)
            {
                return true;
            }

            bool valid = true;
            // Whitespace-only text counts as missing; the error is set on the box and then raised
            // so it shows.
            if (String.IsNullOrWhiteSpace(tbServerName.Text))
            {
                tbServerName.SetValidation(StringResources.ServerNameRequiredError);
                tbServerName.RaiseValidationError();
                valid = false;
            }
            return valid;
        }

        private bool ValidateSenderEmail()
        {
            tbSenderEmail.ClearValidationError();
            if (tbSenderEmail.Visibility == Visibility.Collapsed || !tbSenderEmail.IsEnabled)
            {
                return true;
            }

            bool valid = true;
            if (String.IsNullOrWhiteSpace(tbSenderEmail.Text))
            {
                tbSenderEmail.SetValidation(StringResources.SenderEmailRequiredError);
                tbSenderEmail.RaiseValidationError();
                valid = false;
            }
            return valid;
        }

        public void OnPageUnload()
        {
            //If Data on form is dirty, save changes
            if (Model.IsDirty)
            {
                // The dialog is kept in saveDialog so SaveDialogClosed can read its result.
                this.saveDialog = MessageDialog.ShowDialog(StringResources.EmailSettingsPageTitle, null, StringResources.SaveEmailSettingsMessage, null,
                                                           MessageDialog.MessageDialogButton.YesNo,
                                                           MessageDialog.MessageDialogIcon.Question,
                                                           MessageDialog.MessageDialogDefaultButton.Button1,
                                                           this.SaveDialogClosed);
            }
        }

        private void SaveDialogClosed(object sender, EventArgs e)
        {
            // Yes reuses SaveButtonClick, so failed validation means nothing is saved; the field
            // is reset afterwards for the next prompt.
            if (saveDialog.DialogResult == true)
            {
                SaveButtonClick(sender, new RoutedEventArgs());
            }
            saveDialog = null;
        }
    }
}
