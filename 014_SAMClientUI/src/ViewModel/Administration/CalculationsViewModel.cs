/*
 * Drives an administration page that shows and starts three server-side jobs (product usage and
 * compliance calculation, LDAppl publishing and reclamation) and reads and saves the
 * calculate-product-when-saving setting. Starting a job follows one path: a start method disables
 * its button and shows a loading text, asks the administration service for the job's
 * LastUpdateResult, and the worker-thread callback goes back through
 * Globals.Instance.InvokeOnUiThread to either show the running state or begin the job. Refresh
 * methods fetch the same LastUpdateResult and store it through a result property whose setter
 * picks the running, finished or not-allowed display. Display state lives in text, error-text and
 * IsOk flag properties that raise change notifications; the Show methods set them together and
 * then raise the matching public event.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Converters;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using System.Windows.Controls;


namespace SAM.Client.UI.ViewModel.Administration
{
    /// <summary>
    /// Every service call uses the Begin/End asynchronous pattern, so each starting method returns
    /// before any status is known, and End calls and their exceptions surface only in the
    /// callbacks, which run off the UI thread.
    /// </summary>
    public class CalculationsViewModel: ViewModelBase, ICalculationsViewModel
    {

        /// <summary>
        /// Each constant is the name passed to RaisePropertyChanged by the matching setter; a
        /// constant whose value differs from its property's name would leave bindings on that
        /// property without updates.
        /// </summary>
        public class PropertyNames
        {
            public const string LastProductUsageAndComplianceCalculationText = "LastProductUsageAndComplianceCalculationText";
            public const string HasLastErrorProductUsageAndComplianceCalculation = "HasLastErrorProductUsageAndComplianceCalculation";
            public const string LastErrorProductUsageAndComplianceCalculationText = "LastErrorProductUsageAndComplianceCalculationText";
            public const string LastPublishLdApplText = "LastPublishLdApplText";
            public const string HasLastErrorPublishLdAppl = "HasLastErrorPublishLdAppl";
            public const string LastErrorPublishLdApplText = "LastErrorPublishLdApplText";
            public const string ProductUsageAndComplianceIsOkToCalculate = "ProductUsageAndComplianceIsOkToCalculate";
            public const string ResetProductUsageText = "ResetProductUsage";
            public const string ProductUsageIsOkToReset = "ProductUsageIsOkToReset";
            public const string OkToPublishLdappl = "OkToPublishLdappl";
            public const string RunReclamationIsOkToCalculate = "RunReclamationIsOkToCalculate";
            public const string LastRunReclamationText = "LastRunReclamationText";
            public const string HasLastErrorRunReclamation = "HasLastErrorRunReclamation";
            public const string LastErrorRunReclamationText = "LastErrorRunReclamationText";
        }

        /// <summary>
        /// Command fields stay null until their property is first read, then hold the one instance
        /// for the life of the view model.
        /// </summary>
        RelayCommand calculationsRefreshCommand;
        RelayCommand publishLdapplRefreshCommand;
        RelayCommand runReclamationRefreshCommand;
        RelayCommand refreshAllCommand;
        ICommand helpCommand;
        /// <summary>
        /// Filled on first read of AdminService or LicensingService from the Unity container, or
        /// earlier by those properties' setters.
        /// </summary>
        IAdministrationService administrationService;
        ILicensingService licensingService;

        /// <summary>
        /// Latest status of each job as returned by the service; null until a refresh stores one,
        /// and the result properties hand out a new empty LastUpdateResult when read while the
        /// field is null.
        /// </summary>
        LastUpdateResult lastProductUsageAndComplianceCalculationResult;
        LastUpdateResult lastPublishLdApplResult;
        LastUpdateResult lastRunReclamationResult;

        /// <summary>
        /// event for error when calculating product usage
        /// </summary>
        public event ExceptionEventHandler ProductUsageAndComplianceCalculationError;

        /// <summary>
        /// Event for when publish LDAppl gets called
        /// </summary>
        public event EventHandler PublishLdApplInProgress;

        /// <summary>
        /// Event for when ldappl has been published successfully
        /// </summary>
        public event EventHandler PublishLdApplCompleted;

        /// <summary>
        /// Event for error when publishing
        /// </summary>
        public event ExceptionEventHandler PublishLdapplError;

        /// <summary>
        /// Event for when product usage contains license and compliance is called
        /// </summary>
        public event EventHandler ProductUsageAndComplianceInProgress;

        /// <summary>
        /// Event for when product usage, license and compliance calculation is completed successfully
        /// </summary>
        public event EventHandler ProductUsageAndComplianceCompleted;

        /// <summary>
        /// Event for when the run reclamation is called
        /// </summary>
        public event EventHandler RunReclamationInProgress;


        /// <summary>
        /// Event for when the run reclamation is completed successfully
        /// </summary>
        public event EventHandler RunReclamationCompleted;

        /// <summary>
        /// Event for error when doing run reclamation
        /// </summary>
        public event ExceptionEventHandler RunReclamationError;

        /// <summary>
        /// Event when get calcualte product when saving has completed
        /// </summary>
        public event EventHandler GetCalculateProductWhenSavingCompleted;

        /// <summary>
        /// Event when get calculate product when saving has returned with error
        /// </summary>
        public event ExceptionEventHandler GetCalculateProductWhenSavingError;

        /// <summary>
        /// event when set calculate product when saving has completed
        /// </summary>
        public event EventHandler SetCalculateProductWhenSavingCompleted;

        /// <summary>
        /// event when set calcualte product when saving has returned with error
        /// </summary>
        public event ExceptionEventHandler SetCalculateProductWhenSavingError;

        /// <summary>
        /// All four flags start true, so every action is enabled before the first status read comes
        /// back; the refresh and start methods clear them again as needed.
        /// </summary>
        public CalculationsViewModel()
        {
            this.ProductUsageAndComplianceIsOkToCalculate = true;
            this.ProductUsageIsOkToReset = true;
            this.OkToPublishLdappl = true;
            this.RunReclamationIsOkToCalculate = true;
        }

        /// <summary>
        /// Created once on first read; no CanExecute predicate is passed, so the command itself
        /// never reports as disabled and the IsOk flags are the only gate shown here.
        /// </summary>
        public RelayCommand CalculationsRefreshCommand
        {
            get
            {
                return calculationsRefreshCommand ??
                       (calculationsRefreshCommand =
                        new RelayCommand(
                            RefreshCalculations));
            }
        }

        /// <summary>
        /// Refreshes only the publish status; it does not start a publish.
        /// </summary>
        public RelayCommand PublishLdapplRefreshCommand
        {
            get
            {
                return publishLdapplRefreshCommand ??
                       (publishLdapplRefreshCommand =
                        new RelayCommand(GetPublishLdApplLastUpdate));
            }
        }

        /// <summary>
        /// Refreshes only the reclamation status; it does not start a reclamation.
        /// </summary>
        public RelayCommand RunReclamationRefreshCommand
        {
            get
            {
                return runReclamationRefreshCommand ??
                       (runReclamationRefreshCommand =
                        new RelayCommand(UpdateLastRunReclamationInfo));
            }
        }

        public RelayCommand RefreshAllCommand
        {
            get
            {
                return refreshAllCommand ??
                       (refreshAllCommand =
                        new RelayCommand(RefreshAll));
            }
        }

        /// <summary>
        /// Issues two independent service calls, one for the setting and one for the calculation
        /// status; their callbacks can finish in either order and neither waits on the other.
        /// </summary>
        public void RefreshCalculations()
        {
            ReadCalculateProductWhenSaving();
            UpdateLastProductUsageAndComplianceCalculationInfo();
        }

        /// <summary>
        /// Starts four independent service requests in total; each section updates on its own as
        /// its callback returns, so partial refreshes are visible and one failure does not stop the
        /// others.
        /// </summary>
        public void RefreshAll()
        {
            RefreshCalculations();
            GetPublishLdApplLastUpdate();
            UpdateLastRunReclamationInfo();
        }

   
        /// <summary>
        /// PageHelpTopic is copied into the HelpCommand when the command is first built, so
        /// assigning PageHelpTopic after the first read of HelpCommand does not change the topic it
        /// opens.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                return helpCommand ??
                       (helpCommand =
                        new HelpCommand
                        {
                            HelpBasePath = StringResources.HelpBasePath,
                            HelpTopicText = this.PageHelpTopic
                        });
            }
        }


        /// <summary>
        /// Resolved from ViewModelLocator.Container on first read and cached; a value assigned
        /// through the setter before that read replaces the container lookup for every later call.
        /// </summary>
        public IAdministrationService AdminService
        {
            get
            {
                return this.administrationService ??
                       (this.administrationService =
                        ViewModelLocator.Container.Resolve<IAdministrationService>());
            }
            set
            {
                this.administrationService = value;
            }
        }

        /// <summary>
        /// Same lazy resolution and caching as AdminService, for the licensing service.
        /// </summary>
        public ILicensingService LicensingService
        {
            get
            {
                return this.licensingService ??
                       (this.licensingService =
                        ViewModelLocator.Container.Resolve<ILicensingService>());
            }
            set
            {
                this.licensingService = value;
            }
        }


        /// <summary>
        /// Last Product usage and compliance result
        /// </summary>
        public LastUpdateResult LastProductUsageAndComplianceCalculationResult
        {
            get
            {
                return this.lastProductUsageAndComplianceCalculationResult ??
                       (this.lastProductUsageAndComplianceCalculationResult =
                        new LastUpdateResult());
            }
            // Storing a result drives the display: a running result shows the calculating state
            // and disables the button, while anything else, including null, shows the finished
            // state and enables it.
            set
            {
                this.lastProductUsageAndComplianceCalculationResult = value;

                // With a null value the field becomes null, and ShowProductUsageCompleted then
                // reads the getter, which stores and uses a new empty LastUpdateResult.
                if (value != null &&
                    value.IsCalculating)
                {
                    ShowProductUsageCalculating();
                }
                else
                {
                    ShowProductUsageCompleted();
                }
            }
        }

        /// <summary>
        /// String for when last product usage and compliance calculation was done
        /// </summary>
        public string LastProductUsageAndComplianceCalculation
        {
            get
            {
                // Recomputed on each read from the stored result, so it reflects whatever result
                // was last assigned.
                return GetLastDateFormat(LastProductUsageAndComplianceCalculationResult);
            }
        }
        

        /// <summary>
        /// Last publish LDAppl
        /// </summary>
        public LastUpdateResult LastPublishLdApplResult
        {
            get
            {
                return this.lastPublishLdApplResult ??
                       (this.lastPublishLdApplResult =
                        new LastUpdateResult());
            }
            // Unlike the product usage setter, this one checks CanUpdate first, so a result that
            // is both not permitted and running is shown as not allowed rather than as publishing.
            set
            {
                this.lastPublishLdApplResult = value;

                if (!value.CanUpdate)
                {
                    Globals.Instance.LogDebug("Publish Ldappl: CanUpdate is false");

                    // Disables publishing and replaces the date text with the not-allowed message;
                    // the error text is cleared so HasLastErrorPublishLdAppl also turns false.
                    this.OkToPublishLdappl = false;

                    this.LastPublishLdApplText = StringResources.NotAllowedToPublish;
                    this.LastErrorPublishLdApplText = null;
                }
                else if (value.IsCalculating)
                {
                    ShowPublishLdapplCalculating();
                }
                else
                {
                    ShowPublishLdapplCompleted();
                }
            }
        }


        /// <summary>
        /// Last time we published ldappl
        /// </summary>
        public string LastPublishLdAppl
        {
            get
            {
                return GetLastDateFormat(LastPublishLdApplResult);
            }

        }

        /// <summary>
        /// Last error with the run reclamation calculation
        /// </summary>
        public string LastErrorRunReclamationCalculation { get; set; }


        /// <summary>
        /// Latest reclamation status; the setter follows the same CanUpdate-then-IsCalculating
        /// order as the publish result.
        /// </summary>
        public LastUpdateResult LastRunReclamationResult
        {
            get
            {
                return this.lastRunReclamationResult ??
                       (this.lastRunReclamationResult =
                        new LastUpdateResult());
            }
            set
            {
                this.lastRunReclamationResult = value;

                if (!value.CanUpdate)
                {
                    Globals.Instance.LogDebug("Relclaim: CanUpdate is false");

                    // Disables reclamation and shows the not-allowed message; clearing the error
                    // text also resets HasLastErrorRunReclamation.
                    this.RunReclamationIsOkToCalculate = false;
                    this.LastRunReclamationText = StringResources.NotAllowedToReclaim;
                    this.LastErrorRunReclamationText = null;
                }
                else if (value.IsCalculating)
                {
                    ShowRunReclamationCalculating();
                }
                else
                {
                    ShowRunReclamationCompleted();
                }
            }
        }

        /// <summary>
        /// Last time reclamation ran
        /// </summary>
        public string LastRunReclamationCalculation
        {
            get
            {
                return GetLastDateFormat(LastRunReclamationResult);
            }
        }

        /// <summary>
        /// Builds the status line for a result: the DateConverter's text for LastUpdate, plus the
        /// local short date and time, placed into the success or the error template depending on
        /// LastError.
        /// </summary>
        private string GetLastDateFormat(LastUpdateResult result)
        {
            DateConverter dateConverter = new DateConverter();
            // The converter is given CurrentUICulture, while ToShortDateString and
            // ToShortTimeString below use the thread's current culture, so the two parts can
            // follow different cultures.
            var lastUpdateString = dateConverter.Convert(result.LastUpdate, null, null, CultureInfo.CurrentUICulture).ToString();
            // When the converter's text matches the never string (compared case-insensitively),
            // the job is reported as never started and no date or time is shown.
            if (lastUpdateString.Equals(StringResources.NeverDateString, StringComparison.OrdinalIgnoreCase))
            {
                return string.Format(StringResources.NeverStartedString);
            }

            // Only a Utc value is shifted; Local and Unspecified values are shown as stored. For
            // example 14:30 Utc on a machine at UTC+2 shows as 16:30, while 14:30 Unspecified
            // stays 14:30.
            var localTime = result.LastUpdate.Kind == DateTimeKind.Utc ? result.LastUpdate.ToLocalTime() : result.LastUpdate;

            var displayTime = localTime.ToShortTimeString();
            var displayDate = localTime.ToShortDateString();


            // The template receives the converter text as {0}, the date as {1} and the time as
            // {2}; a LastError of only spaces counts as no error and picks the success template.
            if (string.IsNullOrWhiteSpace(result.LastError))
            {
                return String.Format(StringResources.CompletedSuccessfullyDateTemplate, lastUpdateString, displayDate, displayTime);
            }
            else
            {
                return String.Format(StringResources.CompletedWithErrorDateTemplate, lastUpdateString, displayDate, displayTime);
            }
        }

        /// <summary>
        /// Topic to pass to the Help command
        /// </summary>
        public string PageHelpTopic { get; set; }

        /// <summary>
        /// Null means the text is not yet set; the getter then builds it from the stored result.
        /// </summary>
        private string lastProductUsageAndComplianceCalculationText;

        /// <summary>
        /// Last time license and compliance was calculated
        /// </summary>
        public string LastProductUsageAndComplianceCalculationText
        {
            get
            {
                // The first read, or any read after the text was set to null, fills the field from
                // the formatted result without raising PropertyChanged.
                return this.lastProductUsageAndComplianceCalculationText ??
                       (this.lastProductUsageAndComplianceCalculationText =
                        this.LastProductUsageAndComplianceCalculation);

            }
            set
            {
                this.lastProductUsageAndComplianceCalculationText = value;
                // Every assignment notifies, even when the value is unchanged.
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastProductUsageAndComplianceCalculationText);
            }
        }

        /// <summary>
        /// Determine if the have an error with product usage and compliance calculation
        /// </summary>
        public bool HasLastErrorProductUsageAndComplianceCalculation
        {
            get
            {
                return this.hasLastErrorProductUsageAndComplianceCalculation;
            }
            set
            {
                this.hasLastErrorProductUsageAndComplianceCalculation = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.HasLastErrorProductUsageAndComplianceCalculation);
            }
        }

        private bool hasLastErrorProductUsageAndComplianceCalculation;


        /// <summary>
        /// the Error we got when doing the last product usage and compliance calculation
        /// </summary>
        public string LastErrorProductUsageAndComplianceCalculationText
        {
            get
            {
                return this.lastErrorProductUsageAndComplianceCalculationText;
            }
            set
            {
                this.lastErrorProductUsageAndComplianceCalculationText = value;
                // The error flag is derived here, so setting the error text is the only way the
                // Has flag changes in this class; null, empty or whitespace give false.
                this.HasLastErrorProductUsageAndComplianceCalculation = !string.IsNullOrWhiteSpace(value);
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastErrorProductUsageAndComplianceCalculationText);
            }
        }

        private string lastErrorProductUsageAndComplianceCalculationText;

        private string lastPublishLdApplText;

        /// <summary>
        /// Last time publish LDAppl was done
        /// </summary>
        public string LastPublishLdApplText
        {
            get
            {
                // Falls back to the formatted publish result when the field is null, and keeps
                // that text until it is assigned again.
                return this.lastPublishLdApplText ??
                       (this.lastPublishLdApplText = this.LastPublishLdAppl);

            }
            set
            {
                this.lastPublishLdApplText = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastPublishLdApplText);
            }
        }

        /// <summary>
        /// Determine if the have an error with publish LDAppl
        /// </summary>
        public bool HasLastErrorPublishLdAppl
        {
            get
            {
                return this.hasLastErrorPublishLdAppl;
            }
            set
            {
                this.hasLastErrorPublishLdAppl = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.HasLastErrorPublishLdAppl);
            }
        }

        private bool hasLastErrorPublishLdAppl;



        /// <summary>
        /// Last Error with publishing LDAppl
        /// </summary>
        public string LastErrorPublishLdApplText
        {
            get
            {
                return this.lastErrorPublishLdApplText;
            }
            set
            {
                this.lastErrorPublishLdApplText = value;
                // Keeps HasLastErrorPublishLdAppl in step with the text: any non-whitespace error
                // shows the error state.
                this.HasLastErrorPublishLdAppl = !string.IsNullOrWhiteSpace(value);
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastErrorPublishLdApplText);
            }
        }

        private string lastErrorPublishLdApplText;

        private string lastRunReclamationText;

        /// <summary>
        /// Last time reclamation was run
        /// </summary>
        public string LastRunReclamationText
        {
            get
            {
                // Falls back to the formatted reclamation result when the field is null.
                return this.lastRunReclamationText ??
                       (this.lastRunReclamationText = this.LastRunReclamationCalculation);

            }
            set
            {
                this.lastRunReclamationText = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastRunReclamationText);
            }
        }

        /// <summary>
        /// Determine if the have an error with run reclamation
        /// </summary>
        public bool HasLastErrorRunReclamation
        {
            get
            {
                return this.hasLastErrorRunReclamation;
            }
            set
            {
                this.hasLastErrorRunReclamation = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.HasLastErrorRunReclamation);
            }
        }

        private bool hasLastErrorRunReclamation;

        /// <summary>
        /// Last Error with run reclamation
        /// </summary>
        public string LastErrorRunReclamationText
        {
            get
            {
                return this.lastErrorRunReclamationText;
            }
            set
            {
                this.lastErrorRunReclamationText = value;
                // Keeps HasLastErrorRunReclamation in step with the text, with the same whitespace
                // rule as the other error texts.
                this.HasLastErrorRunReclamation = !string.IsNullOrWhiteSpace(value);
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.LastErrorRunReclamationText);
            }
        }

        private string lastErrorRunReclamationText;

        private bool productUsageAndComplianceIsOkToCalculate;

        /// <summary>
        /// Set to true if it is ok to calculate product usage and compliance
        /// </summary>
        public bool ProductUsageAndComplianceIsOkToCalculate
        {
            get
            {
                return this.productUsageAndComplianceIsOkToCalculate;
            }
            set
            {
                this.productUsageAndComplianceIsOkToCalculate = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.ProductUsageAndComplianceIsOkToCalculate);
            }
        }

        
        
        
        private bool productUsageIsOkToReset;

        /// <summary>
        /// Determine if it is ok to reset product usage
        /// </summary>
        public bool ProductUsageIsOkToReset
        {
            get
            {
                return this.productUsageIsOkToReset;
            }
            set
            {
                this.productUsageIsOkToReset = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.ProductUsageIsOkToReset);
            }
        }

        /// <summary>
        /// Determine if it is ok to publish LDAppl
        /// </summary>
        public bool OkToPublishLdappl
        {
            get
            {
                return this.okToPublishLdappl;
            }
            set
            {
                this.okToPublishLdappl = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.OkToPublishLdappl);
            }
        }

        private bool okToPublishLdappl;

        private bool runReclamationIsOkToCalculate;

        /// <summary>
        /// Determine if it is ok to calculate run reclamation
        /// </summary>
        public bool RunReclamationIsOkToCalculate
        {
            get
            {
                return this.runReclamationIsOkToCalculate;
            }
            set
            {
                this.runReclamationIsOkToCalculate = value;
                this.RaisePropertyChanged(
                    CalculationsViewModel.PropertyNames.RunReclamationIsOkToCalculate);
            }
        }

        /// <summary>
        /// Give feedback in the ui that the calculation is running and block starting another one
        /// </summary>
        public void ShowProductUsageCalculating()
        {
            // All work is passed to Globals.Instance.InvokeOnUiThread, so this can be called from
            // a service callback thread as well as from the UI; the event is raised inside the
            // same delegate.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                LastProductUsageAndComplianceCalculationText = StringResources.CalculatingLicenseAndComplianceStatus;
                LastErrorProductUsageAndComplianceCalculationText = null;
                // Disables the calculate action while the job runs; ShowProductUsageCompleted and
                // the error method are the places in this class that set it back to true.
                ProductUsageAndComplianceIsOkToCalculate = false;

                // The null check skips raising the event when no handler is attached.
                if (this.ProductUsageAndComplianceInProgress != null)
                {
                    this.ProductUsageAndComplianceInProgress(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Show the last calculation result and allow calculating again
        /// </summary>
        public void ShowProductUsageCompleted()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Shows the formatted date of the stored result and that result's LastError, so a
                // finished run with an error shows the error template and the error text together.
                LastProductUsageAndComplianceCalculationText = LastProductUsageAndComplianceCalculation;
                LastErrorProductUsageAndComplianceCalculationText =
                    LastProductUsageAndComplianceCalculationResult.LastError;

                ProductUsageAndComplianceIsOkToCalculate = true;
                if (this.ProductUsageAndComplianceCompleted != null)
                {
                    this.ProductUsageAndComplianceCompleted(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// When there was an error calculating product usage and compliance event we raise the error...
        /// </summary>
        public void ShowProductUsageAndComplianceCalculationError(Exception e)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // The text says the calculation could not run, but the error text comes from the
                // stored result's LastError, not from the exception; the exception goes only to
                // the event handlers.
                LastProductUsageAndComplianceCalculationText = StringResources.UnableToCalculateLicenseAndCompliance;
                LastErrorProductUsageAndComplianceCalculationText = LastProductUsageAndComplianceCalculationResult.LastError;

                // The button is enabled again so the user can retry after a failure.
                ProductUsageAndComplianceIsOkToCalculate = true;
                if (this.ProductUsageAndComplianceCalculationError != null)
                {
                    this.ProductUsageAndComplianceCalculationError(this, new ExceptionEventArgs(e));
                }
            });
        }

        /// <summary>
        /// Show we are calculating publish ldappl
        /// </summary>
        public void ShowPublishLdapplCalculating()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Same pattern as the product usage calculating state: the running text, a cleared
                // error and a disabled publish action.
                LastPublishLdApplText = StringResources.PublishingLDAppl;
                LastErrorPublishLdApplText = null;
                OkToPublishLdappl = false;

                if (this.PublishLdApplInProgress != null)
                {
                    this.PublishLdApplInProgress(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Show we are completed with publishing Ldappl
        /// </summary>
        public void ShowPublishLdapplCompleted()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Shows the stored publish result's date line and its LastError, then enables
                // publishing again.
                LastPublishLdApplText = this.LastPublishLdAppl;
                LastErrorPublishLdApplText = LastPublishLdApplResult.LastError;
                OkToPublishLdappl = true;

                if (this.PublishLdApplCompleted != null)
                {
                    this.PublishLdApplCompleted(this, new EventArgs());
                }
            });
        }


        /// <summary>
        /// Show we got an error when publishing ldappl
        /// </summary>
        /// <param name="e"></param>
        public void ShowPublishLdapplError(Exception e)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // As with the product usage error, the error text shown is the stored result's
                // LastError and the exception is passed only to PublishLdapplError handlers.
                LastPublishLdApplText = StringResources.UnableToPublishLdappl;
                LastErrorPublishLdApplText = LastPublishLdApplResult.LastError;
                OkToPublishLdappl = true;

                if (this.PublishLdapplError != null)
                {
                    this.PublishLdapplError(this, new ExceptionEventArgs(e));
                }
            });
        }

        /// <summary>
        /// Give feedback in the ui that reclamation is running 
        /// </summary>
        public void ShowRunReclamationCalculating()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Running text, cleared error and a disabled action, then RunReclamationInProgress
                // is raised.
                LastRunReclamationText = StringResources.RunReclamationStatus;
                LastErrorRunReclamationText = null;
                RunReclamationIsOkToCalculate = false;

                if (this.RunReclamationInProgress != null)
                {
                    this.RunReclamationInProgress(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Show the last reclamation result and allow running it again
        /// </summary>
        public void ShowRunReclamationCompleted()
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Shows the stored reclamation result's date line and LastError, then enables
                // reclamation again.
                LastRunReclamationText = LastRunReclamationCalculation;
                LastErrorRunReclamationText = LastRunReclamationResult.LastError;

                RunReclamationIsOkToCalculate = true;
                if (this.RunReclamationCompleted != null)
                {
                    this.RunReclamationCompleted(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// When there was an error doing reclamation we raise the error
        /// </summary>
        public void ShowRunReclamationError(Exception e)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // The stored result's LastError is shown, the exception goes to
                // RunReclamationError handlers, and the action is enabled for a retry.
                LastRunReclamationText = StringResources.UnableToRunReclamation;
                LastErrorRunReclamationText = LastRunReclamationResult.LastError;

                RunReclamationIsOkToCalculate = true;
                if (this.RunReclamationError != null)
                {
                    this.RunReclamationError(this, new ExceptionEventArgs(e));
                }
            });
        }

        /// <summary>
        /// Start the product usage and compliance calculation
        /// </summary>
        public void RunProductUsageAndComplianceCalculation()
        {
            // The button is disabled at once, before the service answers, so a second click cannot
            // start another status check while this one is pending.
            ProductUsageAndComplianceIsOkToCalculate = false;
            LastProductUsageAndComplianceCalculationText = StringResources.LoadingStatus;
            LastErrorProductUsageAndComplianceCalculationText = null;

            // first we check that no product usage and compliance calculation is currently running

            this.AdminService.BeginGetUsageAndComplianceLastUpdate(RunProductUsageAndComplianceCalculationCallback, null);
        }

        /// <summary>
        /// Runs on a service worker thread. A failure reading the status shows the error state
        /// and re-enables the button.
        /// </summary>
        private void RunProductUsageAndComplianceCalculationCallback(IAsyncResult asyncResult)
        {
            try
            {
                Globals.Instance.LogDebug("Product Usage and Compliance Calculations: Calling Admin Service to get last calculation date time");
                // End rethrows any failure of the status call, which the catch below turns into
                // the error display.
                var lastComplianceUpdate = this.AdminService.EndGetUsageAndComplianceLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // If the server reports a run already in progress, no new calculation is
                    // started; the page only shows the running state.
                    if (lastComplianceUpdate.IsCalculating)
                    {
                        Globals.Instance.LogDebug("Product Usage and Compliance Calculations: Calculation already running");
                        ShowProductUsageCalculating();
                    }
                    else
                    {
                        // Runs inside the UI-thread delegate, so the calculation is started from
                        // there and its own Show call marshals again.
                        CalculateAllProductsUsageAndCompliance();
                    }
                });
            }
            catch (Exception e)
            {
                // The error display is called directly from the worker thread;
                // ShowProductUsageAndComplianceCalculationError does its own marshalling.
                Globals.Instance.LogError("Product Usage and Compliance Calculations: Error while reading last calculation date time", e);
                ShowProductUsageAndComplianceCalculationError(e);
            }
        }

        /// <summary>
        /// Start the process of product usage and compliance calculation when we know that it
        /// is save to start the process
        /// </summary>
        public void CalculateAllProductsUsageAndCompliance()
        {
            try
            {
                Globals.Instance.LogDebug("Product Usage and Compliance Calculations: Starting calculations");
                // Clears the global flag that marks data as changed and needing recalculation,
                // before the service call is even made, so it is already false if the Begin call
                // then fails.
                Globals.Instance.DataChangedMustRecalculate = false;
                ProductUsageAndComplianceIsOkToCalculate = false;

                // show we are starting
                ShowProductUsageCalculating();

                // start the calculation
                this.AdminService.BeginCalculateAllProductsUsageAndCompliance(CalculateAllProductsUsageAndComplianceCallback, null);
            }
            catch (Exception e)
            {
                // we got an error calculating product usage, show error and continue
                Globals.Instance.LogError("Product Usage and Compliance Calculations: Error while running product usage calculation", e);
                ShowProductUsageAndComplianceCalculationError(e);
            }
        }


        /// <summary>
        /// After the service call ends without an exception the page keeps showing the running
        /// state; the finished state appears only when a later status refresh stores a result whose
        /// IsCalculating is false.
        /// </summary>
        private void CalculateAllProductsUsageAndComplianceCallback(IAsyncResult asyncResult)
        {
            try
            {
                this.AdminService.EndCalculateAllProductsUsageAndCompliance(asyncResult);

                // Called from the callback thread; the method marshals itself to the UI.
                ShowProductUsageCalculating();
            }
            catch (Exception e)
            {
                // we got an error calculating product usage, show error and continue
                Globals.Instance.LogError("Product Usage and Compliance Calculations: Error while trying to run product calculation or updating after the calculation", e);
                ShowProductUsageAndComplianceCalculationError(e);
            }
        }

        /// <summary>
        /// Start the process of updating calculation date
        /// </summary>
        public void UpdateLastProductUsageAndComplianceCalculationInfo()
        {
            // start of update LastProductUsageAndComplianceCalculationText and
            // see if a the product usage and compliance calculation is calculting 
            // while we are updating
            LastProductUsageAndComplianceCalculationText = StringResources.LoadingStatus;
            // Clearing the error text also clears the error flag, so the page shows only the
            // loading text until the result arrives.
            LastErrorProductUsageAndComplianceCalculationText = null;

            // Unlike RunProductUsageAndComplianceCalculation, this does not disable the calculate
            // button while the status is loading.
            this.AdminService.BeginGetUsageAndComplianceLastUpdate(GetUsageAndComplianceLastUpdateDateTimeCallback, null);
        }

        /// <summary>
        /// Get the update, then see if we are calculating when we update
        /// </summary>
        /// <param name="asyncResult"></param>
        public void GetUsageAndComplianceLastUpdateDateTimeCallback(IAsyncResult asyncResult)
        {
            try
            {
                var result = this.AdminService.EndGetUsageAndComplianceLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Storing the result through the property lets its setter choose the running
                    // or finished display; this assignment is the only place a refresh changes the
                    // stored result.
                    LastProductUsageAndComplianceCalculationResult = result;
                });
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Product Usage and Compliance Calculations: Error while reading last calculation date time", e);
                ShowProductUsageAndComplianceCalculationError(e);
            }
        }

        /// <summary>
        /// Publish LDAppl file
        /// </summary>
        public void PublishLdappl()
        {
            // Publishing is disabled before the status check so repeated clicks do not queue more
            // checks.
            OkToPublishLdappl = false;
            LastPublishLdApplText = StringResources.LoadingStatus;
            LastErrorPublishLdApplText = null;

            this.AdminService.BeginGetPublishLdApplLastUpdate(PublishLdapplCallback, null);
        }

        private void PublishLdapplCallback(IAsyncResult asyncResult)
        {
            try
            {
                Globals.Instance.LogDebug("PublishLdappl: Calling admin service to get last publish date time");
                var result = this.AdminService.EndGetPublishLdApplLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Checks CanUpdate before IsCalculating, matching the result setter; when not
                    // allowed, publishing stays disabled and no publish is started.
                    if (!result.CanUpdate)
                    {
                        Globals.Instance.LogDebug("PublishLdappl: CanUpdate is false");
                        OkToPublishLdappl = false;
                        // Only the text is set here; the stored LastPublishLdApplResult is not
                        // replaced by this status.
                        LastPublishLdApplText = StringResources.NotAllowedToPublish;
                    }
                    else if (result.IsCalculating)
                    {
                        Globals.Instance.LogDebug("PublishLdappl: Publish already running");
                        ShowPublishLdapplCalculating();
                    }
                    else
                    {
                        // Starts the publish only when the server allows it and none is running.
                        RunPublishLdAppl();
                    }
                });
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Publish Ldappl: Error while reading last time ldappl was published", e);
                ShowPublishLdapplError(e);
            }
            
        }

        /// <summary>
        /// Start the process of publishing LDAppl
        /// </summary>
        public void RunPublishLdAppl()
        {
            try
            {
                Globals.Instance.LogDebug("Publishing Ldappl");
                // start publish of ldappl and show the user we are doing that
                ShowPublishLdapplCalculating();
                Globals.Instance.LogDebug("Publishing Ldappl: Calling AministrationService to publish ldappl");

                // The publish runs on the server; RunPublishLdApplCallback receives its
                // completion.
                this.AdminService.BeginPublishLdappl(RunPublishLdApplCallback, null);
            }
            catch (Exception e)
            {
                // we got an error publishing ldappl, show error and continue
                Globals.Instance.LogError("Publish Ldappl: Error while running publish", e);
                ShowPublishLdapplError(e);
            }
        }

        public void RunPublishLdApplCallback(IAsyncResult asyncResult)
        {
            try
            {
                Globals.Instance.LogDebug("Publish Ldappl: End publish Ldappl");
                // End rethrows a failed publish, which the catch shows as the publish error.
                this.AdminService.EndPublishLdappl(asyncResult);
                // After a publish returns, the status is read again on the UI thread, so the
                // finished state comes from a fresh result rather than from this callback.
                Globals.Instance.InvokeOnUiThread(GetPublishLdApplLastUpdate);
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Publish Ldappl: Error while publishing ldappl after the service call", e);
                // we got an error publishing ldappl, show error and continue
                ShowPublishLdapplError(e);
            }
        }

        /// <summary>
        /// Start the process of updating LDAppl publish date
        /// </summary>
        public void GetPublishLdApplLastUpdate()
        {
            // start of update LastPublishLdApplText
            LastPublishLdApplText = StringResources.LoadingStatus;
            LastErrorPublishLdApplText = null;

            // Does not touch OkToPublishLdappl; the result setter sets it once the status arrives.
            this.AdminService.BeginGetPublishLdApplLastUpdate(GetPublishLdApplLastUpdateCallback, null);
        }

        /// <summary>
        /// Get the update, then see if we are calculating when we update
        /// </summary>
        /// <param name="asyncResult"></param>
        public void GetPublishLdApplLastUpdateCallback(IAsyncResult asyncResult)
        {
            try
            {
                var result = this.AdminService.EndGetPublishLdApplLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The setter applies the CanUpdate, running or finished display for the new
                    // result.
                    LastPublishLdApplResult = result;
                });
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Publish Ldappl: Error while reading last time ldappl was published", e);
                ShowPublishLdapplError(e);
            }
        }

        public void StartReclamation()
        {
            // Reclamation is disabled while its status is checked, so a second click cannot begin
            // a second check.
            RunReclamationIsOkToCalculate = false;
            LastRunReclamationText = StringResources.LoadingStatus;
            LastErrorRunReclamationText = null;

            this.AdminService.BeginGetRunReclamationLastUpdate(StartReclamationCompleted, null);
        }

        private void StartReclamationCompleted(IAsyncResult asyncResult)
        {
            try
            {
                Globals.Instance.LogDebug("Run Reclamation: Calling Admin Service to get last reclamation date time");
                // Runs on a worker thread; a failure shows the error state and re-enables the button.
                var lastReclamationUpdate = this.AdminService.EndGetRunReclamationLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // A reclamation already running on the server is only shown, not started
                    // again.
                    if (lastReclamationUpdate.IsCalculating)
                    {
                        Globals.Instance.LogDebug("Run Reclamation: reclamation already running");
                        ShowRunReclamationCalculating();
                    }
                    else
                    {
                        // Starts reclamation from inside the UI-thread delegate;
                        // RunReclamationProcess shows the running state before the Begin call.
                        RunReclamationProcess();
                    }
                });
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Run Reclamation: Error while reading last reclamation date time", e);
                ShowRunReclamationError(e);
            }
        }

        /// <summary>
        /// Start the process of run reclamation when we know it is safe to start
        /// </summary>
        public void RunReclamationProcess()
        {
            try
            {
                Globals.Instance.LogDebug("Run Reclamation: starting reclamation");
                // Redundant with the Show call below only in effect: both leave the flag false
                // before the service call starts.
                RunReclamationIsOkToCalculate = false;

                // show we are starting
                ShowRunReclamationCalculating();

                // start the calculation
                this.AdminService.BeginRunReclamation(RunReclamationProcessCompleted, null);
            }
            catch (Exception e)
            {
                // we got an error running reclamation, show error and continue
                Globals.Instance.LogError("Run Reclamation: Error while running reclamation", e);
                ShowRunReclamationError(e);
            }
        }

        private void RunReclamationProcessCompleted(IAsyncResult asyncResult)
        {
            try
            {
                this.AdminService.EndRunReclamation(asyncResult);

                // As with the product usage calculation, the end of the service call keeps the
                // running state; the finished state waits for a status refresh whose result is no
                // longer calculating.
                ShowRunReclamationCalculating();
            }
            catch (Exception e)
            {
                // we got an error doing reclamation, show error and continue
                Globals.Instance.LogError("Run Reclamation: Error while running reclamation", e);
                ShowRunReclamationError(e);
            }
        }

        /// <summary>
        /// Update the last reclamation date time
        /// </summary>
        public void UpdateLastRunReclamationInfo()
        {
            // start of update LastRunReclamationText and
            // see if a the run reclamation is calculating while we are updating
            LastRunReclamationText = StringResources.LoadingStatus;
            LastErrorRunReclamationText = null;

            // Refreshes the reclamation status without disabling the action; the result setter
            // decides the flag once the status arrives.
            this.AdminService.BeginGetRunReclamationLastUpdate(UpdateLastRunReclamationInfoCompleted, null);
        }

        /// <summary>
        /// Get the result and check if we can calculate
        /// </summary>
        /// <param name="asyncResult"></param>
        public void UpdateLastRunReclamationInfoCompleted(IAsyncResult asyncResult)
        {
            try
            {
                var result = this.AdminService.EndGetRunReclamationLastUpdate(asyncResult);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Storing through LastRunReclamationResult applies its CanUpdate, running or
                    // finished display.
                    LastRunReclamationResult = result;
                });
            }
            catch (Exception e)
            {
                Globals.Instance.LogError("Run Reclamation: Error while reading last reclamation date time", e);
                ShowRunReclamationError(e);
            }
        }

      
       
        /// <summary>
        /// Reads the server setting; the value reaches the app only through
        /// Globals.Instance.CalculateProductWhenSaving in the callback.
        /// </summary>
        public void ReadCalculateProductWhenSaving()
        {

            this.AdminService.BeginGetCalculateProductWhenSaving(ReadCalculateProductWhenSavingCompleted, null);
        }

        public void ReadCalculateProductWhenSavingCompleted(IAsyncResult result)
        {
            try
            {
                var calculateProductWhenSaving = this.AdminService.EndGetCalculateProductWhenSaving(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The global value is replaced on the UI thread before the completed event is
                    // raised, so handlers read the new value.
                    Globals.Instance.CalculateProductWhenSaving = calculateProductWhenSaving;
                    if (this.GetCalculateProductWhenSavingCompleted != null)
                    {
                        this.GetCalculateProductWhenSavingCompleted(this, new EventArgs());
                    }
                });
            }
            catch (Exception e)
            {
                // Both the log call and the error event run inside the UI-thread delegate, unlike
                // the job callbacks, which log on the worker thread.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.LogError("GetCalculateProductWhenSaving: Error while trying to read CalculateProductWhenSaving setting", e);
                    if (this.GetCalculateProductWhenSavingError != null)
                    {
                        this.GetCalculateProductWhenSavingError(this, new ExceptionEventArgs(e));
                    }
                });
            }
        }

        public void SaveCalculateProductWhenSaving()
        {
            // Sends the global value as it stands when this is called; a change made after this
            // call is not included in this save.
            this.AdminService.BeginSetCalculateProductWhenSaving(Globals.Instance.CalculateProductWhenSaving, SaveCalculateProductWhenSavingCompleted, null);
        }

        public void SaveCalculateProductWhenSavingCompleted(IAsyncResult result)
        {
            try
            {
                this.AdminService.EndSetCalculateProductWhenSaving(result);
                // The completed event is raised only after End returns without an exception, and
                // it carries no value.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (this.SetCalculateProductWhenSavingCompleted != null)
                    {
                        this.SetCalculateProductWhenSavingCompleted(this, new EventArgs());
                    }
                });
               

            }
            catch (Exception e)
            {
                // Save failures are logged and passed to SetCalculateProductWhenSavingError
                // handlers; the global value is not rolled back.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.LogError("SetCalculateProductWhenSaving: Error while trying to save CalculateProductWhenSaving setting", e);
                    if (this.SetCalculateProductWhenSavingError != null)
                    {
                        this.SetCalculateProductWhenSavingError(this, new ExceptionEventArgs(e));
                    }
                });
            }
        }
    }
}
