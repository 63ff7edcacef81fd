/*
 * Binds the true-up cost chart view to its view model and attaches a context menu with three
 * groups to the chart: CSV export, a printable report, and refresh, with separators between the
 * groups. Every item takes its command from the view model when the menu is built, so the
 * constructor order matters: XAML first, then the view model, then the data context, then the
 * menu.
 */
using SAM.Client.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Charts;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Charts {
	public partial class TopOutOfComplianceByTrueUpCostsView : IChartView {
        public TopOutOfComplianceByTrueUpCostsView()
        {
            InitializeComponent();
            ViewModel = new TopOutOfComplianceByTrueUpCostsViewModel(ViewModelLocator.Container);
            // XAML bindings resolve against the view model, while the menu below is built in code
            // and has its commands assigned directly rather than bound.
            DataContext = ViewModel;
            SetupContextMenu();
        }


        public ChartViewModel ViewModel { get; set; }

        private void SetupContextMenu()
        {
            var contextMenu = new RadContextMenu();

            var exportMenuItem = new RadMenuItem
            {
                Header = StringResources.ExportMenuItem,
                Command = ((TopOutOfComplianceByTrueUpCostsViewModel)ViewModel).OutOfComplianceCostExportCommand,
                Icon = new Image()
                {
                    Source = new BitmapImage(
                        new Uri("/SAM.Client.UI_W;component/Images/ExportCSV16.png", UriKind.RelativeOrAbsolute))
                }
            };
            contextMenu.Items.Add(exportMenuItem);

            contextMenu.Items.Add(new RadMenuSeparatorItem());

            var printReport = new RadMenuItem
            {
                Header = StringResources.PrintableReportComplianceCostsMenuItem,
                Command = ViewModel.ReportCommand,
                CommandParameter = ViewModel.ReportName,
                Icon = new Image
                {
                    Source = new BitmapImage(
                        new Uri("/SAM.Client.UI_W;component/Images/ColorReports16.png", UriKind.RelativeOrAbsolute))
                }
            };
            contextMenu.Items.Add(printReport);

            contextMenu.Items.Add(new RadMenuSeparatorItem());

            var refreshMenuItem = new RadMenuItem
            {
                Header = StringResources.RefreshMenuItem,
                Command = ViewModel.GetDataCommand,
                Icon = new Image()
                {
                    Source = new BitmapImage(
                        new Uri("/SAM.Client.UI_W;component/Images/Refresh16.png", UriKind.RelativeOrAbsolute))
                }
            };
            contextMenu.Items.Add(refreshMenuItem);

            // outOfComplianceChartByCost is the chart element declared in the XAML, and attaching
            // the menu to it makes the menu open from the chart area.
            RadContextMenu.SetContextMenu(outOfComplianceChartByCost, contextMenu);
        }
    }
}
