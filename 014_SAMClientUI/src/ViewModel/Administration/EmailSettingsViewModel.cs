/*
 * Loads and saves the mail server settings through the administration service, and tracks whether
 * the user has edited them since the last load or save. GetEmailSettings blanks the current values
 * and starts an asynchronous read. Its callback then, on the UI thread, swaps in the returned
 * SmtpConfig, hooks that object's PropertyChanged so later edits set IsDirty, raises the completed
 * event and finally clears IsDirty. SaveEmailSettings sends the current SmtpConfigSettings, and
 * its callback clears IsDirty. Each callback reports failure through its error event, but first
 * lets the authentication prompt take the exception.
 */
namespace SAM.Client.UI.ViewModel.Administration
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using CyviVia.ManagementSuite.Controls;
    using Microsoft.Practices.Unity;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.Logging;
    using SAM.Client.UI.Resources;
    using SAM.Client.UI.ViewModel.Administration.Interfaces;

    public class EmailSettingsViewModel : SlmViewModelBase, IEmailSettingsViewModel
    {
        /// <summary>
        /// Source of a freshly resolved IAdministrationService for each load and save, and of the
        /// logger used when a call fails.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="SmtpConfigSettings" /> property's name.
        /// </summary>
        public const string SmtpConfigSettingsPropertyName = "SmtpConfigSettings";

        private SmtpConfig smtpConfigSettings;

        /// <summary>
        /// The <see cref="IsDirty" /> property's name.
        /// </summary>
        public const string IsDirtyProperty = "IsDirty";

        private bool isDirty;

        public event EventHandler OnGetEmailSettingsCompleted;
        public event ExceptionEventHandler OnGetEmailSettingsError;
        public event EventHandler OnSaveEmailSettingsCompleted;
        public event ExceptionEventHandler OnSaveEmailSettingsError;

        public EmailSettingsViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        /// <summary>
        /// Hooked to each SmtpConfig returned by the service. A change to any of that object's
        /// properties marks the page as edited, whichever property it was.
        /// </summary>
        private void SmtpConfigSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true; 
        }

        public SmtpConfig SmtpConfigSettings
        {
            get
            {
                // Never returns null. Before any load completes, an empty SmtpConfig is created
                // here, so bindings and ClearSmtpConfigSettings always have an object to write to.
                return this.smtpConfigSettings ?? (this.smtpConfigSettings = new SmtpConfig());
            }
            set
            {
                // The comparison is by reference, so assigning the same instance raises no
                // notification, while a different instance replaces the old one and notifies.
                if (this.smtpConfigSettings == value)
                {
                    return;
                }
                this.smtpConfigSettings = value;
                this.RaisePropertyChanged(SmtpConfigSettingsPropertyName);
            }
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                // Raises a notification on every set, even when the value is unchanged.
                this.isDirty = value;
                this.RaisePropertyChanged(IsDirtyProperty);
            }
        }

        public string PageHelpTopic { get; set; }


        private RelayCommand refreshAllCommand;
        public RelayCommand RefreshAllCommand
        {
            get
            {
                // Refresh simply reruns GetEmailSettings. The command has no CanExecute predicate,
                // so it stays enabled at all times.
                return (this.refreshAllCommand ?? (this.refreshAllCommand = new RelayCommand(this.GetEmailSettings)));
            }
        }

        private RelayCommand saveEmailSettingsCommand;
        public RelayCommand SaveEmailSettingsCommand
        {
            get
            {
                return (this.saveEmailSettingsCommand ?? (this.saveEmailSettingsCommand = new RelayCommand(SaveEmailSettings)));
            }
        }

        private ICommand helpCommand;
        public ICommand HelpCommand
        {
            get
            {
                // PageHelpTopic is read once, when the command is first requested, so it must be
                // set before the view first binds HelpCommand. Later changes do not reach the
                // command.
                return this.helpCommand ?? (this.helpCommand = new HelpCommand { HelpBasePath = StringResources.HelpBasePath, HelpTopicText = this.PageHelpTopic }); ;
            }
        }


        public void GetEmailSettings()
        {
            // Blanks server and sender on whichever SmtpConfig is current, creating one if needed,
            // before the read starts, so earlier values are not shown while it runs.
            ClearSmtpConfigSettings();

            IAdministrationService service = this.unityContainer.Resolve<IAdministrationService>();

            // The service proxy is passed as the async state, so the callback can call
            // EndGetEmailSettings on the same instance that began the call.
            service.BeginGetEmailSettings(this.GetEmailSettingsCompleted, service);
        }

        private void ClearSmtpConfigSettings()
        {
            SmtpConfigSettings.SmtpServer = string.Empty;
            SmtpConfigSettings.SenderEmail = string.Empty;
        }

        public void GetEmailSettingsCompleted(IAsyncResult result)
        {
            try
            {
                // Runs on the service's completion thread, not the UI thread. A failed request
                // surfaces from the End call as an exception and goes to the catch below.
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;

                SmtpConfig emailSettingsData = administrationService.EndGetEmailSettings(result);

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // Order matters here. The new object is assigned and hooked first, and
                        // IsDirty is reset last, so the load itself leaves the page clean and only
                        // later edits set it.
                        SmtpConfigSettings = emailSettingsData;
                        emailSettingsData.PropertyChanged += SmtpConfigSettings_PropertyChanged;

                        if (OnGetEmailSettingsCompleted != null)
                        {
                            OnGetEmailSettingsCompleted(this, new EventArgs());
                        }

                        IsDirty = false;
                    });
            }
            catch (Exception ex)
            {
                // When the authentication prompt handles the exception, the method returns at
                // once, so nothing is logged and no error event is raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                                unityContainer.Resolve<ILogger>().Error("GetEmailSettingsErrorEvent", ex);

                        if (OnGetEmailSettingsError != null)
                        {
                            OnGetEmailSettingsError(this, new ExceptionEventArgs(ex));
                        }
                    });
            }
        }

        public void SaveEmailSettings()
        {
            IAdministrationService service = this.unityContainer.Resolve<IAdministrationService>();

            // Sends the current object, including edits made through bindings. The proxy again
            // travels as the async state for the matching End call.
            service.BeginSetEmailSettings(SmtpConfigSettings, this.SaveEmailSettingsCompleted, service);
        }

        public void SaveEmailSettingsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;

                administrationService.EndSetEmailSettings(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // IsDirty is cleared before the completed event is raised, so handlers already
                    // see the saved state.
                    IsDirty = false;

                    if (OnSaveEmailSettingsCompleted != null)
                    {
                        OnSaveEmailSettingsCompleted(this, new EventArgs());
                    }
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        unityContainer.Resolve<ILogger>().Error("SaveEmailSettingsErrorEvent", ex);

                        if (OnSaveEmailSettingsError != null)
                        {
                            OnSaveEmailSettingsError(this, new ExceptionEventArgs(ex));
                        }
                    });
            }
        }
    }
}
