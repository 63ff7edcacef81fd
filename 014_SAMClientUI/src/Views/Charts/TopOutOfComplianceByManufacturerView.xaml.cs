/*
 * Wires the manufacturer out-of-compliance chart view to its view model and gives the chart a
 * right-click menu with an export item followed by a refresh item, with no separator between them.
 */
using SAM.Client.UI.ViewModel;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Charts;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Charts {
	public partial class TopOutOfComplianceByManufacturerView : IChartView {
		public TopOutOfComplianceByManufacturerView()
		{
			// This creates the named chart element that SetupContextMenu later attaches the menu
			// to, so it has to run first.
			InitializeComponent();
			ViewModel = new TopOutOfComplianceByManufacturerViewModel(ViewModelLocator.Container);
			DataContext = ViewModel;
			SetupContextMenu();
		}

		private void SetupContextMenu() {
			var contextMenu = new RadContextMenu();

			var exportMenuItem = new RadMenuItem {
				Header = StringResources.ExportMenuItem,
				Command = ((TopOutOfComplianceByManufacturerViewModel)ViewModel).TopOutOfComplianceByManufacturerExportCommand,
				Icon = new Image {
					Source = new BitmapImage(
						new Uri("/SAM.Client.UI_W;component/Images/ExportCSV16.png", UriKind.RelativeOrAbsolute))
				}
			};
			contextMenu.Items.Add(exportMenuItem);

			var refreshMenuItem = new RadMenuItem {
				Header = StringResources.RefreshMenuItem,
				Command = ViewModel.GetDataCommand,
				Icon = new Image {
					Source = new BitmapImage(
						new Uri("/SAM.Client.UI_W;component/Images/Refresh16.png", UriKind.RelativeOrAbsolute))
				}
			};
			contextMenu.Items.Add(refreshMenuItem);

			RadContextMenu.SetContextMenu(Top5UnlicensedByManufacturerChart, contextMenu);
		}

		public ChartViewModel ViewModel { get; set; }
	}
}
