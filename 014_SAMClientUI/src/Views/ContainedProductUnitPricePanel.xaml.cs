/*
 * A panel for contained-product unit prices that only loads its XAML, and whose OK check returns
 * true unconditionally.
 */
using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for ContainedProductUnitPricePanel.xaml
    /// </summary>
    public partial class ContainedProductUnitPricePanel : CyviVia.ManagementSuite.Controls.PanelObject
    {
        public ContainedProductUnitPricePanel()
        {
            InitializeComponent();
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
