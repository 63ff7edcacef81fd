/*
 * Code-behind for a bar chart of estimated savings from never-used installations. Its right-click
 * menu offers export, a printable report and refresh. Clicking a bar runs a handler that locks the
 * chart, takes the data item behind the selected or deselected point, and runs a details command
 * for that item's product summary. The command's completion unlocks the chart, which is kept in a
 * field so the completion callback can reach the chart that raised the selection.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.DataVisualization.Charting;
using Microsoft.Practices.Unity;
using SAM.Core;
using SAM.Client.UI.Commands;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Charts;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Resources.Converters;
using SAM.Client.UI.InventoryService;
using System.Windows.Media.Imaging;
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views.Charts
{
    /// <summary>
    /// Interaction logic for EstimatedSavingsFromNeverUsedInstallationsView.xaml
    /// </summary>
    public partial class EstimatedSavingsFromNeverUsedInstallationsView : CyviVia.ManagementSuite.Controls.LDUserControl, IChartView
    {
        public EstimatedSavingsFromNeverUsedInstallationsView()
        {
            InitializeComponent();
            // This is set before SetupContextMenu because every menu item reads a command or the
            // report name off ViewModel when it is built.
            ViewModel = new EstimatedSavingsFromNeverUsedInstallationsViewModel(ViewModelLocator.Container);
            DataContext = ViewModel;
            SetupContextMenu();
        }

        /// <summary>
        /// Holds the chart captured from the latest selection event. The completion callback of the
        /// details command reads it to turn the chart back on.
        /// </summary>
        private RadCartesianChart _theBarChart;

        #region IChartView Members

        public ChartViewModel ViewModel { get; set; }

        #endregion
        #region Methods
        private void SetupContextMenu()
        {
            //Context Menu
            var itemContextMenu = new RadContextMenu();

            //Export
            {
                // ViewModel is cast to the concrete type assigned in the constructor to reach
                // NeverUsedCostExportCommand.
                var exportProductsMenuItem = new RadMenuItem
                                             {
                                                 Header = StringResources.ExportMenuItem,
                                                 Command =
                                                     ((ViewModel as EstimatedSavingsFromNeverUsedInstallationsViewModel).NeverUsedCostExportCommand),
                                                 Icon = new Image { Source = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ExportCSV16.png", UriKind.RelativeOrAbsolute)) }
                                             };
                itemContextMenu.Items.Add(exportProductsMenuItem);
                itemContextMenu.Items.Add(new RadMenuSeparatorItem());
            }

            //Reports
            {
                // ReportName is read once here and stored as a plain parameter value. A later
                // change to the view model's ReportName is not seen by this menu item.
                var printReport = new RadMenuItem
                                                   {
                                                       Header = StringResources.PrintableReportNeverUsedProductsMenuItem,
                                                       Command = ViewModel.ReportCommand,
                                                       CommandParameter = ViewModel.ReportName,
                                                       Icon = new Image { Source = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorReports16.png", UriKind.RelativeOrAbsolute)) }
                                                   };
                itemContextMenu.Items.Add(printReport);
                itemContextMenu.Items.Add(new RadMenuSeparatorItem());
            }

            //Refresh
            {
                var refreshDataMenuItem = new RadMenuItem
                                          {
                                              Header = StringResources.RefreshMenuItem,
                                              Command = ViewModel.GetDataCommand,
                                              Icon = new Image { Source = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Refresh16.png", UriKind.RelativeOrAbsolute)) }
                                          };
                itemContextMenu.Items.Add(refreshDataMenuItem);
            }

            RadContextMenu.SetContextMenu(UnusedInstallationsChart, itemContextMenu);
        }
        #endregion
        #region Handlers
        private void NeverUsedSeriesSelectionChanged(object sender, Telerik.Windows.Controls.ChartView.ChartSelectionChangedEventArgs e)
        {

            //sets _theBarChart to null if the sender is not the right kind
            _theBarChart = (sender as ChartSelectionBehavior).Chart as RadCartesianChart;

            // Disabling the chart and releasing mouse capture keep further clicks from starting
            // another selection while the details command runs.
            if (_theBarChart != null)
            {
                _theBarChart.IsEnabled = false;
                _theBarChart.ReleaseMouseCapture();
            }

            GraphCounterViewModel detailViewModel = null;
            var productDetailsCommand = new OverviewNeverUsedDetailsCommand();
            // The handler is subscribed before Execute, so the chart is turned back on even if
            // completion is raised during Execute.
            productDetailsCommand.CommandCompleted += delegate(object commandCompletedSender, EventArgs commandCompletedArgs)
            {
                _theBarChart.IsEnabled = true;
            };

            #region Assignment of the detailViewModel

            // A newly selected point wins. When nothing was added, the first removed point is
            // used, so a deselection also opens details for the bar that was deselected. Example:
            // an empty AddedPoints and a RemovedPoints holding one bar give that bar's
            // GraphCounterViewModel.
            if ((e.AddedPoints != null) && (e.AddedPoints.Count > 0))
                                            detailViewModel = e.AddedPoints[0].DataItem as GraphCounterViewModel;
                                        else if ((e.RemovedPoints != null) && (e.RemovedPoints.Count > 0))
                                            detailViewModel = e.RemovedPoints[0].DataItem as GraphCounterViewModel;

            #endregion

            // A data item that is missing or of another type is logged, and the handler ends
            // without running the command.
            if (detailViewModel == null)
            {
                Globals.Instance.LogInfo("NeverUsedSeriesSelectionChanged: dataItem is null");
                return;
            }

            var productSummaryDetail = detailViewModel.ProductSummaryDetail;
            // CanExecute decides whether the product summary taken from the clicked bar's data
            // item is run.
            if (productDetailsCommand.CanExecute(productSummaryDetail))
                productDetailsCommand.Execute(productSummaryDetail);
        }
        #endregion

    }
}
