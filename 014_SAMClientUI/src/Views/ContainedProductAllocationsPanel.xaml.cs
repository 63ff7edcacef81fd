/*
 * A panel for contained-product allocations that only loads its XAML, and whose OK check returns
 * true unconditionally.
 */
using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for ContainedProductAllocationsPanel.xaml
    /// </summary>
    public partial class ContainedProductAllocationsPanel : CyviVia.ManagementSuite.Controls.PanelObject
    {
        public ContainedProductAllocationsPanel()
        {
            InitializeComponent();
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
