/*
 * Wires a chart view to its view model: the constructor builds the view model from the shared
 * locator container, makes it the binding source for the XAML, and then attaches a right-click
 * menu to the chart. The menu offers CSV export and refresh, and both commands come from the view
 * model.
 */
using SAM.Client.UI.ViewModel;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Charts;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Charts {
	public partial class TopOutOfComplianceByInstallationCountsView : IChartView {
		public TopOutOfComplianceByInstallationCountsView()
		{
			InitializeComponent();
			// This must be set before SetupContextMenu, which casts it and reads its commands. The
			// commands are captured once, so assigning a different ViewModel later leaves the menu
			// on the old commands.
			ViewModel = new TopOutOfComplianceByInstallationCountsViewModel(ViewModelLocator.Container);
			DataContext = ViewModel;
			SetupContextMenu();
		}

		public ChartViewModel ViewModel { get; set; }

		void SetupContextMenu() {
			var contextMenu = new RadContextMenu();

			var exportMenuItem = new RadMenuItem {
				Header = StringResources.ExportMenuItem,
				Command = ((TopOutOfComplianceByInstallationCountsViewModel)ViewModel).OutOfComplianceCountExportCommand,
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

			RadContextMenu.SetContextMenu(outOfComplianceChartByCount, contextMenu);
		}
	}
}
