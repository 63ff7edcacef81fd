/*
 * Panel with fixed content whose OK always returns true, so closing with OK never fails.
 */
using System.Windows;
using System.Windows.Controls;
using CyviVia.ManagementSuite.Controls;

#pragma warning disable 1591
namespace SAM.Client.UI.Views
{
    public partial class ProductReclamationNotAllowedPanel : PanelObject
    {
        public ProductReclamationNotAllowedPanel()
        {
            InitializeComponent();
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
