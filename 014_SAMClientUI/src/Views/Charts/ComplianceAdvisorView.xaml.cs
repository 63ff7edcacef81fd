/*
 * Code-behind for a chart view that builds its compliance view model from the shared container and
 * binds it as the data context. It hangs a single Refresh entry on the named grid's right-click
 * menu, and that entry runs the view model's data command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.Unity;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Charts;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Resources.Converters;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace SAM.Client.UI.Views.Charts
{
    /// <summary>
    /// Interaction logic for ComplianceAdvisorView.xaml
    /// </summary>
    public partial class ComplianceAdvisorView : CyviVia.ManagementSuite.Controls.LDUserControl, IChartView
	{
        public ComplianceAdvisorView()
		{
			this.InitializeComponent();
            // This must come before SetupContextMenu, because the Refresh item reads
            // ViewModel.GetDataCommand when it is built. InitializeComponent must already have
            // run, because the menu is attached to ComplianceAdvisorViewGrid.
            this.ViewModel = new ComplianceAdvisorViewModel(ViewModelLocator.Container);
            this.DataContext = ViewModel;
            SetupContextMenu();
        }

        private void SetupContextMenu()
        {
            var itemContextMenu = new RadContextMenu();

            //Refresh
            var refreshDataMenuItem = new RadMenuItem
            {
                Header = StringResources.RefreshMenuItem,
                Command = ViewModel.GetDataCommand,
                Icon = new Image { Source = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Refresh16.png", UriKind.RelativeOrAbsolute)) }
            };
            itemContextMenu.Items.Add(refreshDataMenuItem);


            RadContextMenu.SetContextMenu(ComplianceAdvisorViewGrid, itemContextMenu);
        }

        #region IChartView Members

        public ChartViewModel ViewModel{ get; set;}

        #endregion
    }
}
