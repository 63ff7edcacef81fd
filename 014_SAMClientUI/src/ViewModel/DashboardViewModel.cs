using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.Views.Charts;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Telemetry;

namespace SAM.Client.UI.ViewModel
{
    using Telemetry = SAM.Telemetry.Telemetry;

    /// <summary>
    /// ViewModel for the Dashboard View.
    /// </summary>
    public class DashboardViewModel : ViewModelBase, IDashboardViewModel
    {
        /// <summary>
        /// Messenger Dashboard View Selection Changed message key.
        /// </summary>
        public const string DashboardViewSelectionChanged = "DashboardViewSelectionChanged";
    
        #region Static Functions
        /// <summary>
        /// Each dashboard page keeps one shared instance, created lazily on first access and not
        /// guarded against concurrent first access.
        /// </summary>
        private static DashboardViewModel dashboardComplianceViewModel;

        /// <summary>
        /// Gets the instance of the Dashboard Compliance View Model.
        /// </summary>
        /// <value>The instance.</value>
        public static DashboardViewModel DashboardComplianceViewModel
        {
            get
            {
                if (dashboardComplianceViewModel == null)
                {
                    // The constructor ignores the container passed in, so
                    // ViewModelLocator.Container is used only to satisfy its signature.
                    dashboardComplianceViewModel = new DashboardViewModel(ViewModelLocator.Container)
                    {
                        ViewTitle = StringResources.DashboardCompliancePageTitle,
                        Charts = new ObservableCollection<Chart>()
                        {
                            new Chart(StringResources.TopOutOfComplianceByInstallationChartTitle, ChartViewLocator.ViewID.TopOutOfComplianceByInstallationCount),
                            new Chart(StringResources.TopOutOfComplianceByTrueUpCostsChartTitle, ChartViewLocator.ViewID.TopOutOfComplianceByTrueUpCosts),
                            new Chart(StringResources.TopOutOfComplianceByManufacturerChartTitle, ChartViewLocator.ViewID.TopOutOfComplianceByManufacturer)
                        },
                        // The compliance advisor does not have an actual title defined in the .xaml, setting the title here to blank so that it doesn't display incorrect data for a split second during load
                        AdvisorChart = new Chart(string.Empty, ChartViewLocator.ViewID.ComplianceAdvisor),
                        PageHelpTopic = StringResources.HelpDashboardComplianceView
                    };
                }

                return dashboardComplianceViewModel;
            }
        }

        private static DashboardViewModel dashboardAuditsViewModel;

        /// <summary>
        /// Gets the instance of the Dashboard Audits View Model.
        /// </summary>
        /// <value>The instance.</value>
        public static DashboardViewModel DashboardAuditsViewModel
        {
            get
            {
                if (dashboardAuditsViewModel == null)
                {
                    dashboardAuditsViewModel = new DashboardViewModel(ViewModelLocator.Container)
                    {
                        ViewTitle = StringResources.DashboardAuditsPageTitle,
                        Charts = new ObservableCollection<Chart>()
                        {
                            new Chart(StringResources.TopTotalInstallationsChartTitle,ChartViewLocator.ViewID.TopTotalInstallations)
                        },
                        // The audits advisor does not have an actual title defined in the .xaml, setting the title here to blank so that it doesn't display incorrect data for a split second during load
                        AdvisorChart = new Chart(string.Empty, ChartViewLocator.ViewID.AuditsAdvisor),
                        PageHelpTopic = StringResources.HelpDashboardAuditsView
                    };
                }

                return dashboardAuditsViewModel;
            }
        }

        private static DashboardViewModel dashboardLicenseOptimizationViewModel;

        /// <summary>
        /// Gets the instance of the Dashboard License Optimization View Model.
        /// </summary>
        /// <value>The instance.</value>
        public static DashboardViewModel DashboardLicenseOptimizationViewModel
        {
            get
            {
                if (dashboardLicenseOptimizationViewModel == null)
                {
                    dashboardLicenseOptimizationViewModel = new DashboardViewModel(ViewModelLocator.Container)
                    {
                        ViewTitle = StringResources.DashboardLicenseOptimizationPageTitle,
                        Charts = new ObservableCollection<Chart>()
                        {
                            new Chart(StringResources.EstimatedSavingsFromNeverUsedChartTitle, ChartViewLocator.ViewID.EstimatedSavingsFromNeverUsedInstallations),
                            new Chart(StringResources.TopUnusedProductsChartTitle, ChartViewLocator.ViewID.TopUnusedProductsByTimeFrame)
                        },
                        // The Optimization advisor does not have an actual title defined in the .xaml, setting the title here to blank so that it doesn't display incorrect data for a split second during load
                        AdvisorChart = new Chart(string.Empty, ChartViewLocator.ViewID.LicenseOptimizationAdvisor),
                        PageHelpTopic = StringResources.HelpDashboardLicenseOptimizationView
                    };
                }

                return dashboardLicenseOptimizationViewModel;
            }
        }
        #endregion

        #region ViewTitle Property

        /// <summary>
        /// The <see cref="ViewTitle" /> property's name.
        /// </summary>
        public string ViewTitlePropertyName = "ViewTitle";

        private string viewTitle;

        /// <summary>
        /// Gets the ViewTitle property.
        /// </summary>
        /// <value>The Dashboard View Title.</value>
        public string ViewTitle
        {
            get
            {
                return viewTitle;
            }

            set
            {
                if (viewTitle == value)
                {
                    return;
                }

                viewTitle = value;
                RaisePropertyChanged(ViewTitlePropertyName);
            }
        }
        #endregion

        #region Charts Property

        /// <summary>
        /// The <see cref="Charts" /> property's name.
        /// </summary>
        public string ChartsPropertyName = "Charts";

        private ObservableCollection<Chart> charts;

        /// <summary>
        /// Gets the Charts property.
        /// </summary>
        public ObservableCollection<Chart> Charts
        {
            get
            {
                return charts;
            }

            set
            {
                if (charts == value)
                {
                    return;
                }

                charts = value;
                RaisePropertyChanged(ChartsPropertyName);
            }
        }

        /// <summary>
        /// Represents the Advisor Chart.
        /// </summary>
        public Chart AdvisorChart { get; set; }
        #endregion

        #region SelectedChart Property

        /// <summary>
        /// The <see cref="SelectedChart" /> property's name.
        /// </summary>
        public string SelectedChartPropertyName = "SelectedChart";

        private Chart selectedChart;

        /// <summary>
        /// Gets or sets the SelectedChart property.
        /// </summary>
        public Chart SelectedChart
        {
            get
            {
                return selectedChart;
            }

            set
            {
                if (selectedChart == value)
                {
                    return;
                }

                // Telemetry is recorded only for a real chart; clearing the selection is not
                // logged.
                if (value != null)
                {
                    // Record the telemetry
                    Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.DashboardChartView, new Dictionary<string, string>() { { "Name", (value.ViewId).ToString() } });
                }

                selectedChart = value;
                RaisePropertyChanged(SelectedChartPropertyName);
                // ChartState depends on the selected chart, so its change is raised along with the
                // selection and the command states are refreshed.
                RaisePropertyChanged(ChartStatePropertyName);
                ExportGraphCommand.RaiseCanExecuteChanged();
                ReportCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion
        public string ChartStatePropertyName = "ChartState";

        /// <summary>
        /// Gets the ChartState property.
        /// </summary>
        /// <value>The state of the chart.</value>
        public DataViewState ChartState
        {
            get
            {
                // Any view that is not an IChartView, or no selection, is reported as inactive.
                if (SelectedChart == null || !(SelectedChart.View is IChartView))
                {
                    return DataViewState.Inactive;
                }

                return (SelectedChart.View as IChartView).ViewModel.ChartState;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the DashboardViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void DashboardViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change to SelectedChart is passed on to listeners through the messenger as
            // well.
            if (e.PropertyName == SelectedChartPropertyName)
            {
                // Use Messenger rather than RaisePropertyChanged because
                // we want the change notification on the UI thread.
                Messenger.Default.Send(String.Empty, DashboardViewSelectionChanged);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardViewModel" /> class.
        /// </summary>
        public DashboardViewModel(IUnityContainer container)
        {
            // Subscribing to its own PropertyChanged lets a change of selection be forwarded as a
            // messenger message.
            PropertyChanged += DashboardViewModelPropertyChanged;
        }

        /// <summary>
        /// Called when the chart state actually changed asynchronously in the child view model.
        /// </summary>
        public void ChartStateChanged()
        {
            // Child charts change state asynchronously, so the state and every command's enabled
            // state must be re-queried here.
            RaisePropertyChanged(ChartStatePropertyName);
            ExportGraphCommand.RaiseCanExecuteChanged();
            ReportCommand.RaiseCanExecuteChanged();
            RefreshAllCommand.RaiseCanExecuteChanged();
        }

        #region RefreshAll Command
        private RelayCommand refreshAllCommand;

        /// <summary>
        /// Gets the RefreshAll Command.
        /// </summary>
        public RelayCommand RefreshAllCommand
        {
            get { return refreshAllCommand ?? (refreshAllCommand= new RelayCommand(RefreshAll, CanRefreshAll)); }
        }

        /// <summary>
        /// Checks to see if the command can refresh all of the charts.
        /// </summary>
        /// <returns>True if the command can execute, otherwise false.</returns>
        private bool CanRefreshAll()
        {
            if (Charts != null)
            {
                // Refresh is allowed only when every chart can refresh; an empty list gives true,
                // a null list gives false.
                return Charts.All(chart => chart.CanRefresh());
            }

            return false;
        }

        /// <summary>
        /// Refreshes the data in each of the chart views.
        /// </summary>
        private void RefreshAll()
        {
            // Every chart is cleared, but only the advisor and the selected chart are loaded
            // again; the others stay empty until they are loaded elsewhere.
            foreach (var chart in Charts)
            {
                chart.Clear();
            }

            if (AdvisorChart != null)
            {
                AdvisorChart.Clear();
                AdvisorChart.Init();
            }

            if (SelectedChart != null)
            {
                SelectedChart.Init();
            }

            ExportGraphCommand.RaiseCanExecuteChanged();
            ReportCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Help Command

        private ICommand helpCommand;

        /// <summary>
        /// Gets the Help Command.
        /// </summary>
        public ICommand HelpCommand
        {
            // The help topic is read once, when the command is first created, so a later change of
            // PageHelpTopic has no effect on it.
            get { return helpCommand ?? (helpCommand = new HelpCommand { HelpBasePath = StringResources.HelpBasePath, HelpTopicText = this.PageHelpTopic }); }
        }
        #endregion

        #region ExportGraph Command

        private RelayCommand exportGraphCommand;

        /// <summary>
        /// Gets the ExportGraph Command.
        /// </summary>
        public RelayCommand ExportGraphCommand
        {
            get { return exportGraphCommand ?? (exportGraphCommand = new RelayCommand(ExportGraph, CanExportGraph)); }
        }

        /// <summary>
        /// Exports the graph.
        /// </summary>
        private void ExportGraph()
        {
            if (SelectedChart != null)
            {
                SelectedChart.Export();
            }
        }

        /// <summary>
        /// Determines whether this instance can export graph.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can export graph; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExportGraph()
        {
            if (SelectedChart != null)
            {
                return SelectedChart.CanExport();
            }
            return false;
        }
        #endregion

        #region Report Command

        private RelayCommand reportCommand;

        /// <summary>
        /// Gets the Report Command.
        /// </summary>
        public RelayCommand ReportCommand
        {
            get { return reportCommand ?? (reportCommand = new RelayCommand(Report, CanReport)); }
        }

        /// <summary>
        /// Reports the graph.
        /// </summary>
        private void Report()
        {
            if (SelectedChart != null)
            {
                SelectedChart.Report();
            }
        }

        /// <summary>
        /// Determines whether this instance can report.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can report; otherwise, <c>false</c>.
        /// </returns>
        private bool CanReport()
        {
            if (SelectedChart != null)
            {
                return SelectedChart.CanReport();
            }
            return false;
        }
        #endregion

        public string PageHelpTopic { get; set; }
    }
}
