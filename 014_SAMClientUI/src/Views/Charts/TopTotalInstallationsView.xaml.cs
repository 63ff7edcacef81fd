/*
 * Shows total installations as a pie chart with export and refresh in a right-click menu, and
 * opens a details command when a slice is selected. Selecting a slice disables the pie and runs
 * OverviewTotalInstalledDetailsCommand on the slice's product summary. The command's
 * CommandCompleted event then calls ReenablePieSeries, which detaches itself and turns the chart
 * back on. _thePieChart carries the chart between the two handlers.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Charts;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace SAM.Client.UI.Views.Charts {
	public partial class TopTotalInstallationsView : IChartView {
		public TopTotalInstallationsView()
		{
			InitializeComponent();
			ViewModel = new TopTotalInstallationsViewModel(ViewModelLocator.Container);
			DataContext = ViewModel;
			SetupContextMenu();
		}

		public ChartViewModel ViewModel { get; set; }

		void SetupContextMenu() {
			var contextMenu = new RadContextMenu();

			var exportMenuItem = new RadMenuItem {
				Header = StringResources.ExportMenuItem,
				Command = ((TopTotalInstallationsViewModel)ViewModel).TotalInstalledExportCommand,
				Icon = new Image {
					Source = new BitmapImage(
						new Uri("/SAM.Client.UI_W;component/Images/ExportCSV16.png", UriKind.RelativeOrAbsolute))
				}
			};
			contextMenu.Items.Add(exportMenuItem);

			contextMenu.Items.Add(new RadMenuSeparatorItem());

			var refreshMenuItem = new RadMenuItem {
				Header = StringResources.RefreshMenuItem,
				Command = ViewModel.GetDataCommand,
				Icon = new Image {
					Source = new BitmapImage(
						new Uri("/SAM.Client.UI_W;component/Images/Refresh16.png", UriKind.RelativeOrAbsolute))
				}
			};
			contextMenu.Items.Add(refreshMenuItem);

			RadContextMenu.SetContextMenu(totalInstalledChart, contextMenu);
		}

		RadPieChart _thePieChart;
		void TotalInstallationsSeriesSelectionChanged(object sender, ChartSelectionChangedEventArgs e) {
			// The chart is stored before the empty check, so a selection that only removed points
			// still overwrites the field that ReenablePieSeries later enables.
			_thePieChart = (sender as ChartSelectionBehavior).Chart as RadPieChart;
			if (e.AddedPoints.Count == 0)
				return;
			if (_thePieChart != null) {
				// Disabling the chart blocks further selections while the details command runs,
				// and releasing mouse capture keeps the disabled pie from holding the mouse.
				_thePieChart.IsEnabled = false;
				_thePieChart.ReleaseMouseCapture();
			}

			var cmd = new OverviewTotalInstalledDetailsCommand();
			cmd.CommandCompleted += ReenablePieSeries;
			// A selection change that only removed points returns above, so AddedPoints is not empty here.
			// Nothing re-enables the pie if the command is not executed here.
			var graphCounter = e.AddedPoints[0].DataItem as GraphCounterViewModel;
			if (graphCounter != null && cmd.CanExecute(graphCounter.ProductSummaryDetail))
				cmd.Execute(graphCounter.ProductSummaryDetail);
		}

		void ReenablePieSeries(object sender, EventArgs e) {
            var cmd = sender as OverviewTotalInstalledDetailsCommand;
            if (cmd != null) {
                // Each selection creates a new command, so detaching here leaves no handler
                // attached to a finished command.
                cmd.CommandCompleted -= ReenablePieSeries;
            }

			var series = totalInstalledChart.Series[0];
			if (series != null) {
				series.IsEnabled = true;
			}
			if (_thePieChart != null) {
				_thePieChart.IsEnabled = true;
			}
		}
	}
}
