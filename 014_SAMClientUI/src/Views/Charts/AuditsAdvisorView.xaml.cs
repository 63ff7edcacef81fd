/*
 * Code-behind for a chart view that creates its own audits view model from the shared container,
 * makes it the data context, and attaches a one-item right-click menu to the named grid. The
 * Refresh item runs the view model's data-loading command. Chart reaches this view model through
 * the ViewModel property that IChartView requires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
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
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views.Charts
{
    /// <summary>
    /// Interaction logic for AuditsAdvisorView.xaml
    /// </summary>
    public partial class AuditsAdvisorView : CyviVia.ManagementSuite.Controls.LDUserControl, IChartView
    {
        public AuditsAdvisorView()
        {
            InitializeComponent();
            // The view model is assigned before SetupContextMenu because the menu item reads
            // ViewModel.GetDataCommand when it is built. With the order swapped, that read would
            // hit a null ViewModel.
            this.ViewModel = new AuditsAdvisorViewModel(ViewModelLocator.Container);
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


            RadContextMenu.SetContextMenu(AuditsAdvisorViewGrid, itemContextMenu);
        }

        #region IChartView Members

        public ChartViewModel ViewModel { get; set; }

        #endregion
    }
}
