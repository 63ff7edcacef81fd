/*
 * Shows two advisor figures, the never-used installation count and the estimated savings. Each is
 * fetched asynchronously from the advisor service with its own loading flag. GetData starts only
 * the never-used count request; GetEstimatedUnusedSavings is public and must be called separately.
 * Each callback stores the value and clears its flag on the UI thread. On failure, it logs the
 * error and shows an error dialog, unless the authentication check handles the exception, in which
 * case it returns and leaves the flag set. Export is disabled and DoesChartHaveData is false;
 * reporting is enabled under a fixed report name.
 */
using System;

using System.ComponentModel.Composition;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.Resources;
using GalaSoft.MvvmLight.Messaging;
using System.ServiceModel;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel.Charts
{
    [Export(typeof(LicenseOptimizationAdvisorViewModel))]
    public class LicenseOptimizationAdvisorViewModel : ChartViewModel
    {
        /// <summary>
        /// Created on first read of SavingsRefreshCommand. It has no CanExecute check, so it is
        /// always enabled.
        /// </summary>
        RelayCommand savingsRefreshCommand = null;
        #region Properties

        /// <summary>
        /// The <see cref="LoadingEstimatedUnusedOpportunity" /> property's name.
        /// </summary>
        public const string LoadingEstimatedUnusedOpportunityPropertyName = "LoadingEstimatedUnusedOpportunity";

        /// <summary>
        /// True while the never-used count request is in flight.
        /// </summary>
        private bool loadingEstimatedUnusedOpportunity = false;

        /// <summary>
        /// Sets and gets the LoadingEstimatedUnusedOpportunity property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool LoadingEstimatedUnusedOpportunity
        {
            get
            {
                return loadingEstimatedUnusedOpportunity;
            }

            set
            {
                if (loadingEstimatedUnusedOpportunity != value)
                {
                    loadingEstimatedUnusedOpportunity = value;
                    RaisePropertyChanged(LoadingEstimatedUnusedOpportunityPropertyName);
                }
            }
        }

        /// <summary>
        ///  The <see cref="EstimatedNeverUsedInstallations" /> property's name.
        /// </summary>
        public const string EstimatedNeverUsedInstallationsPropertyName = "EstimatedNeverUsedInstallations";

        /// <summary>
        /// Zeroed at the start of each request and filled by the callback.
        /// </summary>
        private int estimatedNeverUsedInstallations = 0;

        /// <summary>
        /// Sets and gets the EstimatedNeverUsedInstallations property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int EstimatedNeverUsedInstallations
        {
            get
            {
                return estimatedNeverUsedInstallations;
            }

            set
            {
                if (estimatedNeverUsedInstallations != value)
                {
                    estimatedNeverUsedInstallations = value;
                    RaisePropertyChanged(EstimatedNeverUsedInstallationsPropertyName);
                }
            }
        }

        /// <summary>
        ///  The <see cref="TotalLicenseOptimizations" /> property's name.
        /// </summary>
        public const string TotalLicenseOptimizationsPropertyName = "TotalLicenseOptimizations";

        /// <summary>
        /// In this class it is only ever reset to 0, at the start of
        /// UpdateEstimatedUnusedOpportunity.
        /// </summary>
        private int totalLicenseOptimizations = 0;

        /// <summary>
        /// Sets and gets the TotalLicenseOptimizations property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int TotalLicenseOptimizations
        {
            get
            {
                return totalLicenseOptimizations;
            }

            set
            {
                if (totalLicenseOptimizations != value)
                {
                    totalLicenseOptimizations = value;
                    RaisePropertyChanged(TotalLicenseOptimizationsPropertyName);
                }
            }
        }

        

        /// <summary>
        /// The <see cref="LoadingEstimatedUnusedSavings" /> property's name.
        /// </summary>
        public const string LoadingEstimatedUnusedSavingsPropertyName = "LoadingEstimatedUnusedSavings";

        /// <summary>
        /// True while the savings request is in flight.
        /// </summary>
        private bool loadingEstimatedUnusedSavings = false;

        /// <summary>
        /// Sets and gets the LoadingEstimatedUnusedSavings property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool LoadingEstimatedUnusedSavings
        {
            get
            {
                return loadingEstimatedUnusedSavings;
            }

            set
            {
                if (loadingEstimatedUnusedSavings == value)
                {
                    return;
                }

                loadingEstimatedUnusedSavings = value;
                RaisePropertyChanged(LoadingEstimatedUnusedSavingsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="EstimatedUnusedSavings" /> property's name.
        /// </summary>
        public const string EstimatedUnusedSavingsPropertyName = "EstimatedUnusedSavings";
        private double estimatedUnusedSavings = 0;
        /// <summary>
        /// Sets and gets the EstimatedUnusedSavings property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public double EstimatedUnusedSavings
        {
            get
            {
                return estimatedUnusedSavings;
            }

            set
            {
                // Equals is used rather than ==, so assigning NaN over NaN counts as unchanged and
                // raises no event.
                if (estimatedUnusedSavings.Equals(value))
                {
                    return;
                }

                estimatedUnusedSavings = value;
                RaisePropertyChanged(EstimatedUnusedSavingsPropertyName);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the LicenseOptimizationAdvisorViewModel class.
        /// </summary>
        public LicenseOptimizationAdvisorViewModel(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Methods

        public override void GetData()
        {
            UpdateEstimatedUnusedOpportunity();
        }

        /// <summary>
        /// Nothing is reset here, so both figures keep their last values after a clear.
        /// </summary>
        public override void ClearData()
        {
        }



        #endregion

        #region Commands You can bind to One-way

        public RelayCommand SavingsRefreshCommand
        {
            get
            {
                return savingsRefreshCommand ?? (savingsRefreshCommand = new RelayCommand(Refresh));
            }
        }

        #endregion

        #region Command Functions

        public override bool DoesChartHaveData
        {
            // Always false, whatever values have loaded.
            get { return false; }
        }

        private void UpdateEstimatedUnusedOpportunity()
        {
            // The counts are zeroed before the request so old values are not shown while loading.
            LoadingEstimatedUnusedOpportunity = true;
            this.EstimatedNeverUsedInstallations = 0;
            this.TotalLicenseOptimizations = 0;

            IAdvisorService client = UnityContainer.Resolve<IAdvisorService>();
            // The async state is null, so the callback resolves the service from the container
            // again rather than reusing this instance. Whether the two are the same object depends
            // on how the container registers it.
            client.BeginGetEstimatedUnusedOpportunity(UpdateEstimatedUnusedOpportunityCompleted, null);
        }

        public void UpdateEstimatedUnusedOpportunityCompleted(IAsyncResult asyncResult)
        {
            try
            {
                IAdvisorService client = UnityContainer.Resolve<IAdvisorService>();
                // Service faults surface here when the call is ended, and are handled by the catch
                // below.
                var estimatedUnusedOpportunities = client.EndGetEstimatedUnusedOpportunity(asyncResult);

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    this.EstimatedNeverUsedInstallations = estimatedUnusedOpportunities;
                    LoadingEstimatedUnusedOpportunity = false;
                });
            }
            catch (Exception ex)
            {
                // When the authentication check returns true, the method exits early and
                // LoadingEstimatedUnusedOpportunity stays true.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(delegate
                {
                    LoadingEstimatedUnusedOpportunity = false;
                    // The property name constant is used as the log source.
                    UnityContainer.Resolve<SAM.Client.UI.Logging.ILogger>().Error(EstimatedNeverUsedInstallationsPropertyName, ex);
                    Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadNumberNeverUsedError, SAM.Client.UI.Resources.StringResources.ErrorTitle);
                });
            }

        }

        public void GetEstimatedUnusedSavings()
        {
            LoadingEstimatedUnusedSavings = true;
            IAdvisorService client = UnityContainer.Resolve<IAdvisorService>();
            // Unlike the opportunity request, this passes the client as the async state, so the
            // callback ends the call on the same instance.
            client.BeginGetEstimatedUnusedSavings(GetEstimatedUnusedSavingsCompleted, client);
        }

        public void GetEstimatedUnusedSavingsCompleted(IAsyncResult result)
        {
            try
            {
                IAdvisorService client = (IAdvisorService)result.AsyncState;
                var savings = client.EndGetEstimatedUnusedSavings(result);
                Globals.Instance.InvokeOnUiThread(delegate
                {
                    // Assigned on the UI thread so PropertyChanged fires there.
                    EstimatedUnusedSavings = savings;
                    LoadingEstimatedUnusedSavings = false;
                });
            }
            catch (Exception ex)
            {
                // As in the opportunity callback, an exception handled by the authentication check
                // leaves LoadingEstimatedUnusedSavings true.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(delegate
                {
                    LoadingEstimatedUnusedSavings = false;
                    UnityContainer.Resolve<SAM.Client.UI.Logging.ILogger>().Error(EstimatedUnusedSavingsPropertyName, ex);
                    Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadUnusedSavingsError, SAM.Client.UI.Resources.StringResources.ErrorTitle);
                });
            }
        }

        #endregion


        #region Export methods
        //We will not export chart data for this widget
        public override bool CanExportData()
        {
            // Always false, and ExportData below does nothing.
            return false;
        }

        public override void ExportData()
        {
        }

        public override string ReportName
        {
            get
            {
                // This fixed name is what reporting uses, since CanReportData returns true.
                return "NeverUsedInstallations";
            }
        }
        #endregion

        #region Report methods

        public override bool CanReportData()
        {
            return true;
        }
        #endregion
    }
}
