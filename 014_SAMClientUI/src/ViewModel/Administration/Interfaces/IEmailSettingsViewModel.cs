/*
 * Declares the contract for a view model that reads and writes the SMTP configuration.
 * GetEmailSettings and SaveEmailSettings return nothing, so callers learn each outcome through the
 * matching completed or error event.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface IEmailSettingsViewModel : IViewModelBase, INotifyPropertyChanged
    {
        event System.EventHandler OnGetEmailSettingsCompleted;
        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetEmailSettingsError;
        event System.EventHandler OnSaveEmailSettingsCompleted;
        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnSaveEmailSettingsError;

        SAM.Client.UI.AdministrationService.SmtpConfig SmtpConfigSettings { get; set; }
        /// <summary>
        /// Tracks unsaved edits to SmtpConfigSettings, separate from the configuration object
        /// itself.
        /// </summary>
        bool IsDirty { get; set; }

        RelayCommand SaveEmailSettingsCommand { get; }

        void GetEmailSettings();
        void SaveEmailSettings();

    }
}
