/*
 * Edits and saves the default license reclamation settings: thresholds, schedule, delivery, reboot
 * and patch choices, email notice and the computer groups the task includes or excludes.
 * GetProductReclamationDefaults sets DefaultsLoadState to Loading, which disables RefreshCommand,
 * and starts an asynchronous read. Its callback copies the server's ProductReclamationSettings
 * into the bound properties on the UI thread. Because each setter marks IsDirty, the load ends by
 * clearing that flag after the completed event. SetProductReclamation builds the same structure
 * from the properties, ignores a second save while one runs, and on completion stores the id the
 * server returns.
 */
namespace SAM.Client.UI.ViewModel.Administration
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using CyviVia.ManagementSuite.Controls;

    using Microsoft.Practices.Unity;

    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Enumerations;
    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.Resources;
    using SAM.Client.UI.ViewModel.Administration.Interfaces;
    using SAM.Client.UI.ViewModel.DataModels;

    public class LicenseReclamationDefaultsViewModel : SlmViewModelBase, ILicenseReclamationDefaultsViewModel
    {
        #region Members
        /// <summary>
        /// Set through Container. While it is null, Container falls back to
        /// ViewModelLocator.Container on first use.
        /// </summary>
        IUnityContainer _container = null;
        /// <summary>
        /// Cached proxy. Both the Begin and the End calls go through AdminService, so it must not
        /// be replaced while a call is pending.
        /// </summary>
        IAdministrationService _adminService = null;
        /// <summary>
        /// Backing field only. Writes go through DefaultsLoadState so the refresh command's enabled
        /// state is re-evaluated.
        /// </summary>
        DataViewState defaultsLoadState;
        /// <summary>
        /// Starts as an empty collection, so ComputerGroups is not null before the first load.
        /// </summary>
        private ObservableCollection<SAMComputerGroup> computerGroups = new ObservableCollection<SAMComputerGroup>();

        public const string IsDirtyProperty = "IsDirty";
        private bool isDirty;

        public const string IsEnabledProperty = "IsEnabled";
        private bool isEnabled;

        public const string DeliveryMethodIdProperty = "DeliveryMethodId";
        private int deliveryMethodId;

        public const string DeliveryMethodNameProperty = "DeliveryMethodName";
        private string deliveryMethodName;

        public const string DistributionAndPatchSettingIdProperty = "DistributionAndPatchSettingId";
        private int distributionAndPatchSettingId;

        public const string DistributionAndPatchSettingNameProperty = "DistributionAndPatchSettingName";
        private string distributionAndPatchSettingName;

        public const string RebootSettingIdProperty = "RebootSettingId";
        private int rebootSettingId;

        public const string RebootSettingNameProperty = "RebootSettingName";
        private string rebootSettingName;

        public const string StartTaskImmediatelyProperty = "StartTaskImmediately";
        private bool startTaskImmediately;

        public const string NumberOfDaysSinceUsedProperty = "NumberOfDaysSinceUsed";
        private int numberOfDaysSinceUsed;

        public const string NumberOfDaysBetweenReclamationsProperty = "NumberOfDaysBetweenReclamations";
        private int numberOfDaysBetweenReclamations;

        public const string LimitReclamationProperty = "LimitReclamation";
        private bool limitReclamation;

        public const string AvailableLicensesProperty = "AvailableLicenses";
        private int availableLicenses;

        public const string MaxAvailableLicensesProperty = "MaxAvailableLicenses";
        private int maxAvailableLicenses;

        public const string EmailInformationProperty = "EmailInformation";
        private EmailInformationViewModel emailInformation;

        public const string ComputerGroupsProperty = "ComputerGroups";

        public const string IncludeComputerGroupsProperty = "IncludeComputerGroups";
        private bool includeComputerGroups;

        #endregion

        #region Properties
        public SAM.Client.UI.Enumerations.DataViewState DefaultsLoadState
        {
            get
            {
                return this.defaultsLoadState;
            }
            set
            {
                // Notifies RefreshCommand, whose CanExecute depends on this state. No
                // PropertyChanged is raised for this property.
                this.defaultsLoadState = value;
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Guards SetProductReclamation against overlapping saves. It moves to Saving, then to
        /// SaveSuccess or SaveError.
        /// </summary>
        public DataSaveState DefaultsSaveState { get; set; }

        public string PageHelpTopic { get; set; }

        /// <summary>
        /// Plain auto-property: setting it neither notifies nor marks the page dirty. Its value
        /// identifies the stored record when saving.
        /// </summary>
        public int ProductReclamationId { get; set; }
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
                this.RaisePropertyChanged(IsDirtyProperty);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
                this.RaisePropertyChanged(IsEnabledProperty);
                // Every setter from here down raises its notification and then sets IsDirty, even
                // for an unchanged value. Loading values through them therefore marks the page
                // dirty until the load clears the flag.
                this.IsDirty = true;
            }
        }

        public int DeliveryMethodId
        {
            get
            {
                return this.deliveryMethodId;
            }
            set
            {
                this.deliveryMethodId = value;
                this.RaisePropertyChanged(DeliveryMethodIdProperty);
                this.IsDirty = true;
            }
        }

        public string DeliveryMethodName
        {
            get
            {
                return this.deliveryMethodName;
            }
            set
            {
                this.deliveryMethodName = value;
                this.RaisePropertyChanged(DeliveryMethodNameProperty);
                this.IsDirty = true;
            }
        }

        public int DistributionAndPatchSettingId
        {
            get
            {
                return this.distributionAndPatchSettingId;
            }
            set
            {
                this.distributionAndPatchSettingId = value;
                this.RaisePropertyChanged(DistributionAndPatchSettingIdProperty);
                this.IsDirty = true;
            }
        }

        public string DistributionAndPatchSettingName
        {
            get
            {
                return this.distributionAndPatchSettingName;
            }
            set
            {
                this.distributionAndPatchSettingName = value;
                this.RaisePropertyChanged(DistributionAndPatchSettingNameProperty);
                this.IsDirty = true;
            }
        }

        public int RebootSettingId
        {
            get
            {
                return this.rebootSettingId;
            }
            set
            {
                this.rebootSettingId = value;
                this.RaisePropertyChanged(RebootSettingIdProperty);
                this.IsDirty = true;
            }
        }

        public string RebootSettingName
        {
            get
            {
                return this.rebootSettingName;
            }
            set
            {
                this.rebootSettingName = value;
                this.RaisePropertyChanged(RebootSettingNameProperty);
                this.IsDirty = true;
            }
        }

        public bool StartTaskImmediately
        {
            get
            {
                return this.startTaskImmediately;
            }
            set
            {
                this.startTaskImmediately = value;
                this.RaisePropertyChanged(StartTaskImmediatelyProperty);
                this.IsDirty = true;
            }
        }

        public int NumberOfDaysSinceUsed
        {
            get
            {
                return this.numberOfDaysSinceUsed;
            }
            set
            {
                this.numberOfDaysSinceUsed = value;
                this.RaisePropertyChanged(NumberOfDaysSinceUsedProperty);
                this.IsDirty = true;
            }
        }

        public int NumberOfDaysBetweenReclamations
        {
            get
            {
                return this.numberOfDaysBetweenReclamations;
            }
            set
            {
                this.numberOfDaysBetweenReclamations = value;
                this.RaisePropertyChanged(NumberOfDaysBetweenReclamationsProperty);
                this.IsDirty = true;
            }
        }

        public bool LimitReclamation
        {
            get
            {
                return this.limitReclamation;
            }
            set
            {
                this.limitReclamation = value;
                this.RaisePropertyChanged(LimitReclamationProperty);
                this.IsDirty = true;
            }
        }

        public int AvailableLicenses
        {
            get
            {
                return this.availableLicenses;
            }
            set
            {
                this.availableLicenses = value;
                this.RaisePropertyChanged(AvailableLicensesProperty);
                this.IsDirty = true;
            }
        }

        public int MaxAvailableLicenses
        {
            get
            {
                return this.maxAvailableLicenses;
            }
            set
            {
                this.maxAvailableLicenses = value;
                this.RaisePropertyChanged(MaxAvailableLicensesProperty);
                this.IsDirty = true;
            }
        }

        public EmailInformationViewModel EmailInformation
        {
            get
            {
                // Created lazily with the current AdminService, which on this first access may
                // resolve the service from the container.
                return this.emailInformation ?? (this.emailInformation = new EmailInformationViewModel { AdministrationService = this.AdminService });
            }
            set
            {
                this.emailInformation = value;
                this.RaisePropertyChanged(EmailInformationProperty);
                this.IsDirty = true;
            }
        }

        public ObservableCollection<SAMComputerGroup> ComputerGroups
        {
            get
            {
                return this.computerGroups;
            }
            set
            {
                // Replacing the whole collection marks the page dirty. Adding or removing items in
                // the existing collection does not touch IsDirty here.
                this.computerGroups = value;
                this.RaisePropertyChanged(ComputerGroupsProperty);
                this.IsDirty = true;
            }
        }

        public bool IncludeComputerGroups
        {
            get
            {
                return this.includeComputerGroups;
            }
            set
            {
                this.includeComputerGroups = value;
                this.RaisePropertyChanged(IncludeComputerGroupsProperty);
                this.IsDirty = true;
            }
        }

        public IUnityContainer Container
        {
            get
            {
                // Falls back to ViewModelLocator.Container when no container was injected.
                return this._container ?? (this._container = ViewModelLocator.Container);
            }
            set
            {
                this._container = value;
            }
        }

        public IAdministrationService AdminService
        {
            get
            {
                // Resolved once and then cached, so every call from this instance shares one
                // proxy.
                return this._adminService ?? (this._adminService = this.Container.Resolve<IAdministrationService>());
            }
            set
            {
                this._adminService = value;
            }
        }
        #endregion

        #region Events
        public event EventHandler OnGetProductReclamationDefaults;
        public event EventHandler OnGetProductReclamationDefaultsCompleted;
        public event ExceptionEventHandler OnGetProductReclamationDefaultsError;

        public event EventHandler OnSetProductReclamationDefaultsCompleted;
        public event ExceptionEventHandler OnSetProductReclamationDefaultsError;
        #endregion

        #region Controller Methods

        public void GetProductReclamationDefaults()
        {
            // Must come before the Begin call, so RefreshCommand is disabled before any callback
            // can change the state.
            DefaultsLoadState = SAM.Client.UI.Enumerations.DataViewState.Loading;

            // No async state is passed, so the callback reaches the proxy through AdminService
            // instead.
            AdminService.BeginGetReclamationTemplateOrAppDefaults(GetProductReclamationCompleted, null);

            // Raised on the calling thread right after the request starts, not when the data
            // arrives.
            CallOnGetProductReclamationDefaults();
        }

        private void CallOnGetProductReclamationDefaults()
        {
            if (OnGetProductReclamationDefaults != null)
            {
                OnGetProductReclamationDefaults(this, new EventArgs());
            }
        }

        public void GetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                // Runs on the service's completion thread. A failed request surfaces from the End
                // call as an exception, which is handled below.
                var reclamationDefaults = AdminService.EndGetReclamationTemplateOrAppDefaults(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // LoadFrom runs before the state change and the completed event, so handlers
                    // see the new values. IsDirty is cleared only inside
                    // CallOnGetProductReclamationDefaultsCompleted.
                    LoadFrom(reclamationDefaults);
                    
                    DefaultsLoadState = SAM.Client.UI.Enumerations.DataViewState.LoadedWithData;

                    CallOnGetProductReclamationDefaultsCompleted();
                });
            }
            catch (Exception ex)
            {
                // On failure DefaultsLoadState leaves Loading, so RefreshCommand is enabled again.
                // Nothing is logged here.
                CallOnGetProductReclamationDefaultsError(ex);
            }
        }

        private void CallOnGetProductReclamationDefaultsError(Exception exception)
        {
            // Switches to the UI thread itself, because its caller is the catch block running on
            // the completion thread.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // The properties are not cleared on failure, so values from an earlier load stay
                // visible while the state reads LoadedNoData.
                DefaultsLoadState = SAM.Client.UI.Enumerations.DataViewState.LoadedNoData;

                if (OnGetProductReclamationDefaultsError != null)
                {
                    OnGetProductReclamationDefaultsError(this, new ExceptionEventArgs(exception));
                }
            });
        }

        /// <summary>
        /// Called inside the UI-thread lambda of the load callback, so its handlers and the flag
        /// reset run on the UI thread.
        /// </summary>
        private void CallOnGetProductReclamationDefaultsCompleted()
        {
            if (OnGetProductReclamationDefaultsCompleted != null)
            {
                OnGetProductReclamationDefaultsCompleted(this, new EventArgs());
            }

            // Cleared after the event, so the changes made by LoadFrom, and any made by handlers
            // of the event, do not count as user edits.
            this.IsDirty = false;
        }

        private void LoadFrom(SAM.Client.UI.AdministrationService.SLM_ProductReclamation reclamationToLoadFrom)
        {
            // A null reclamation leaves every field as it was. The overload that takes the
            // settings still replaces the computer groups afterwards.
            if (reclamationToLoadFrom != null)
            {
                this.ProductReclamationId = reclamationToLoadFrom.SLM_ProductReclamation_idn;
                // GetValueOrDefault(0) turns a missing value into 0. For example, a null
                // AvailableLicenseThresh shows as 0 available licenses.
                this.AvailableLicenses = reclamationToLoadFrom.AvailableLicenseThresh.GetValueOrDefault(0);
                // Loads from IsEnabled, the same field ToSlmProductReclamation
                // writes this value to.
                this.IsEnabled = reclamationToLoadFrom.IsEnabled;
                this.LimitReclamation = reclamationToLoadFrom.LimitProductReclamation;
                this.MaxAvailableLicenses = reclamationToLoadFrom.MaxAvailableLicenses.GetValueOrDefault(0);
                this.NumberOfDaysBetweenReclamations = reclamationToLoadFrom.RunInterval.GetValueOrDefault(0);
                this.NumberOfDaysSinceUsed = reclamationToLoadFrom.DaysSinceUsed;
                // These two assignments go through EmailInformationViewModel, not through a setter
                // of this class, so they do not set IsDirty here.
                this.EmailInformation.DoSendEmail = reclamationToLoadFrom.SendAnEmail;
                this.EmailInformation.EmailDistributionList = reclamationToLoadFrom.DistributionList;
                this.StartTaskImmediately = reclamationToLoadFrom.StartCreatedTask;
                this.DeliveryMethodId = reclamationToLoadFrom.DeliveryMethod_Idn.GetValueOrDefault(0);
                this.DeliveryMethodName = reclamationToLoadFrom.DeliveryMethod;
                this.DistributionAndPatchSettingId = reclamationToLoadFrom.DistAgentBehavior_Idn.GetValueOrDefault(0);
                this.DistributionAndPatchSettingName = reclamationToLoadFrom.DistAgentBehavior;
                this.RebootSettingId = reclamationToLoadFrom.RebootAgentBehavior_Idn.GetValueOrDefault(0);
                this.RebootSettingName = reclamationToLoadFrom.RebootAgentBehavior;
                this.IncludeComputerGroups = reclamationToLoadFrom.ComputerGroupsAreInclusive;
            }
        }

        private void LoadFrom(SAM.Client.UI.AdministrationService.ProductReclamationSettings reclamationSettings)
        {
            // reclamationSettings and its ComputerGroups are dereferenced without a check. Each
            // group summary is converted with ToSAMComputerGroup, and the new collection replaces
            // the old one.
            LoadFrom(reclamationSettings.ProductReclamation);
            this.ComputerGroups = new ObservableCollection<SAM.Client.UI.ViewModel.DataModels.SAMComputerGroup>(reclamationSettings.ComputerGroups.Select(cgs => cgs.ToSAMComputerGroup()));
        }

        public void SetProductReclamation()
        {
            // A save request made while another is running is ignored. After SaveSuccess or
            // SaveError, a new save may start.
            if (this.DefaultsSaveState != DataSaveState.Saving)
            {
                this.DefaultsSaveState = DataSaveState.Saving;
                // Cleared again by both the success handler and the error handler of the save.
                this.IsBlockingActionInProgress = true;

                var reclamationSettings = ToProductReclamationSettings();
                // The console user id is added at save time and is not carried in any bound
                // property.
                reclamationSettings.ProductReclamation.ConsoleUser_Idn = SAM.Client.UI.Globals.Instance.ConsoleUserIdn;
                AdminService.BeginSaveReclamationTemplate(reclamationSettings, SetProductReclamationCompleted, null);
            }
        }

        /// <summary>
        /// Converts each SAMComputerGroup with ToComputerGroupSummary and pairs the list with the
        /// flat reclamation record, the reverse of the second LoadFrom overload.
        /// </summary>
        private SAM.Client.UI.AdministrationService.ProductReclamationSettings ToProductReclamationSettings()
        {
            return new AdministrationService.ProductReclamationSettings
            {
                ComputerGroups = new ObservableCollection<AdministrationService.ComputerGroupSummary>(this.ComputerGroups.Select(group => group.ToComputerGroupSummary())),
                ProductReclamation = ToSlmProductReclamation()
            };
        }

        /// <summary>
        /// Mirrors the first LoadFrom field by field, so a property added to one mapping needs the
        /// matching line in the other.
        /// </summary>
        private SAM.Client.UI.AdministrationService.SLM_ProductReclamation ToSlmProductReclamation()
        {
            // Nullable server fields receive plain ints here, so a value that arrived as null and
            // was shown as 0 is saved back as 0.
            return new AdministrationService.SLM_ProductReclamation
            {    
                SLM_ProductReclamation_idn = this.ProductReclamationId,
                AvailableLicenseThresh = this.AvailableLicenses,
                IsEnabled = this.IsEnabled,
                LimitProductReclamation = this.LimitReclamation,
                MaxAvailableLicenses = this.MaxAvailableLicenses,
                DaysSinceUsed = this.NumberOfDaysSinceUsed,
                RunInterval = this.NumberOfDaysBetweenReclamations,
                SendAnEmail = this.EmailInformation.DoSendEmail,
                DistributionList = this.EmailInformation.EmailDistributionList,
                StartCreatedTask = this.StartTaskImmediately,
                DeliveryMethod_Idn = this.DeliveryMethodId,
                DeliveryMethod = this.DeliveryMethodName,
                DistAgentBehavior_Idn = this.DistributionAndPatchSettingId,
                DistAgentBehavior = this.DistributionAndPatchSettingName,
                RebootAgentBehavior_Idn = this.RebootSettingId,
                RebootAgentBehavior = this.RebootSettingName,
                ComputerGroupsAreInclusive = this.IncludeComputerGroups
            };
        }

        /// <summary>
        /// Runs on the completion thread. A failed save surfaces from the End call and goes to the
        /// error path below.
        /// </summary>
        public void SetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                var savedReclamationDefaults = AdminService.EndSaveReclamationTemplate(result);

                //get the newly saved settings to determine if they are new and need the new reclamation id from the server
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The next save then carries the id the server assigned to the stored record.
                    this.ProductReclamationId = savedReclamationDefaults.ProductReclamation.SLM_ProductReclamation_idn;
                    CallOnSaveReclamationDefaultsCompleted();
                });
            }
            catch (Exception ex)
            {
                // Failures are not logged here. The handler only resets the save state and raises
                // the error event.
                this.CallOnSaveProductReclamationDefaultsError(ex);
            }
        }

        private void CallOnSaveProductReclamationDefaultsError(Exception theException)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // SaveError releases the guard in SetProductReclamation so the user can retry.
                // IsDirty keeps its value, so the unsaved edits stay flagged.
                this.DefaultsSaveState = DataSaveState.SaveError;
                this.IsBlockingActionInProgress = false;

                if (OnSetProductReclamationDefaultsError != null)
                {
                    OnSetProductReclamationDefaultsError(this, new ExceptionEventArgs(theException));
                }
            });
        }

        private void CallOnSaveReclamationDefaultsCompleted()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                this.DefaultsSaveState = DataSaveState.SaveSuccess;
                this.IsBlockingActionInProgress = false;
                // IsDirty is cleared only on success, together with releasing the save guard.
                this.IsDirty = false;

                if (OnSetProductReclamationDefaultsCompleted != null)
                {
                    OnSetProductReclamationDefaultsCompleted(this, new EventArgs());
                }
            });
        }
        #endregion

        #region Commands
        private RelayCommand refreshCommand;
        public RelayCommand RefreshCommand
        {
            get
            {
                // CanExecute ties the command to DefaultsLoadState, whose setter raises
                // CanExecuteChanged.
                return refreshCommand ?? (refreshCommand = new RelayCommand(RefreshReclamationDefaults, CanRefreshReclamationDefaults));
            }
        }

        private bool CanRefreshReclamationDefaults()
        {
            return this.DefaultsLoadState != DataViewState.Loading;
        }

        private void RefreshReclamationDefaults()
        {
            // Repeats the CanExecute check, because Execute can be called directly without going
            // through the binding's enabled state.
            if (this.DefaultsLoadState == DataViewState.Loading)
            {
                return;
            }

            GetProductReclamationDefaults();
        }


        private ICommand helpCommand;
        public ICommand HelpCommand
        {
            get
            {
                // PageHelpTopic is captured when the command is first created, so it must be set
                // before the view first binds the command.
                return helpCommand ?? (helpCommand = new HelpCommand { HelpBasePath = StringResources.HelpBasePath, HelpTopicText = this.PageHelpTopic });
            }
        }

        private RelayCommand saveLicenseReclamationDefaultsCommand;
        public RelayCommand SaveLicenseReclamationDefaultsCommand
        {
            get
            {
                // No CanExecute predicate. Overlapping saves are stopped inside
                // SetProductReclamation through DefaultsSaveState instead.
                return saveLicenseReclamationDefaultsCommand ?? (saveLicenseReclamationDefaultsCommand = new RelayCommand(SetProductReclamation));
            }
        } 
        #endregion
    }
}
