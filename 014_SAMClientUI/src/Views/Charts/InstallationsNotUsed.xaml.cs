/*
 * Code-behind for a chart of the top never-used product installations, with a right-click menu for
 * export and refresh. Selecting a bar disables the chart and maps the bar's GraphCounter data item
 * to a ProductSummaryDetail by its Idn and product name. It then runs a details command whose
 * completion re-enables the chart. The chart from the last selection is held in a field for that
 * completion callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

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
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views.Charts
{
    /// <summary>
    /// Interaction logic for InstallationsNotUsed.xaml
    /// </summary>
	public partial class InstallationsNotUsed : CyviVia.ManagementSuite.Controls.LDUserControl, IChartView
    {
        public InstallationsNotUsed()
        {
            InitializeComponent();
            // This is assigned before SetupContextMenu, which reads both the export and refresh
            // commands off ViewModel while building the items.
            ViewModel = new InstallationsNotUsedViewModel(ViewModelLocator.Container);
            DataContext = ViewModel;
            SetupContextMenu();
        }

        private RadCartesianChart _theBarChart;

        private void SetupContextMenu()
        {
            //Context Menu
            var itemContextMenu = new RadContextMenu();

            //Export
            var exportProductsMenuItem = new RadMenuItem
            {
                Header = StringResources.ExportMenuItem,
                Command = ((ViewModel as InstallationsNotUsedViewModel).HarvestOpportunityExportCommand),
                Icon = new Image { Source = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ExportCSV16.png", UriKind.RelativeOrAbsolute)) }
            };
            itemContextMenu.Items.Add(exportProductsMenuItem);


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

            // The finished menu holds Export followed directly by Refresh, with no separator, and
            // is attached to Top5UnusedProductInstallationsChart.
            RadContextMenu.SetContextMenu(Top5UnusedProductInstallationsChart, itemContextMenu);
        }

        #region IChartView Members

        public ChartViewModel ViewModel { get; set; }

        #endregion

        #region Handlers

        private void TopNeverUsedSeriesSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
		{
            //sets _theBarChart to null if the sender is not the right kind
            _theBarChart = (sender as ChartSelectionBehavior).Chart as RadCartesianChart;

            // The chart is disabled and mouse capture released, so no further selection starts
            // until the details command completes.
            if (_theBarChart != null)
            {
                _theBarChart.IsEnabled = false;
                _theBarChart.ReleaseMouseCapture();
            }

			GraphCounter detailViewModel = null;
            var productDetailsCommand = new OverviewNeverUsedDetailsCommand();
            productDetailsCommand.CommandCompleted += delegate(object commandCompletedSender, EventArgs commandCompletedArgs)
            {
                _theBarChart.IsEnabled = true;
            };

            #region Assignment of the detailViewModel

            // The first added point is preferred. If none was added, the first removed point is
            // used, so deselecting a bar also opens its details.
            if ((e.AddedPoints != null) && (e.AddedPoints.Count > 0))
                detailViewModel = e.AddedPoints[0].DataItem as GraphCounter;
            else if ((e.RemovedPoints != null) && (e.RemovedPoints.Count > 0))
                detailViewModel = e.RemovedPoints[0].DataItem as GraphCounter;

            #endregion

            // A data item that is absent or not a GraphCounter is logged, and the handler returns
            // without running a command.
            if (detailViewModel == null)
            {
                Globals.Instance.LogInfo("TopNeverUsedSeriesSelectionChanged: dataItem is null");
                return;
            }

            if (detailViewModel != null)
            {
                // The summary is built from only the counter's Idn and Product, and the other
                // fields of ProductSummaryDetail keep their defaults. Example: a bar whose
                // GraphCounter has Idn 42 yields Product_Idn 42, with ProductName set to that
                // counter's Product.
                var productSummaryDetail = new ProductSummaryDetail{Product_Idn = detailViewModel.Idn, ProductName = detailViewModel.Product};
                var productDetailCommand = new OverviewNeverUsedDetailsCommand();
                // This command's completion is what re-enables the chart, because it is the
                // instance that gets executed.
                productDetailCommand.CommandCompleted += delegate(object commandCompletedSender, EventArgs commandCompletedArgs)
                {
                    _theBarChart.IsEnabled = true;
                };

                if (productDetailCommand.CanExecute(productSummaryDetail))
                    productDetailCommand.Execute(productSummaryDetail);
            }
		}
		#endregion
	}
}
