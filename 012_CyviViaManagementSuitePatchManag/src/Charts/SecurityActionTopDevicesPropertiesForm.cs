/*
 * Dialog for a chart node's title, scope, recent threshold and top item count. Load copies the
 * node's values into the controls, and the OK handler writes them back, converting the numeric
 * controls to int.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsoleDataProviders;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.PatchManagement.Charts.Trending;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public partial class SecurityActionTopDevicesPropertiesForm : SaveableForm
    {
        internal ChartNode _chartNode;

        internal SecurityActionTopDevicesPropertiesForm(ChartNode chartNode)
        {
            InitializeComponent();
            this.NoResizeOnLoad = true;
            this.FixedSized = true;

            _chartNode = chartNode;
        }

        /// <summary>
        /// This constructor leaves _chartNode null and skips the fixed-size settings, so Load and
        /// OK only work through the other constructor.
        /// </summary>
        public SecurityActionTopDevicesPropertiesForm()
        {
            InitializeComponent();
        }

        private void SecurityActionTopDevicesPropertiesForm_Load(object sender, EventArgs e)
        {
            chartTitleControl1.LoadSettings(_chartNode);
            chartScopeControl1.LoadSettings(_chartNode);
            // Both numeric controls allow 0 to 10000, so a node value outside that range makes the
            // Value assignment throw.
            recentThreshold.Value = _chartNode.RecentThreshold;
            topItemsThreshold.Value = _chartNode.TopItems;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            chartTitleControl1.SaveSettings(_chartNode);
            chartScopeControl1.SaveSettings(_chartNode);
            _chartNode.RecentThreshold = Convert.ToInt32(recentThreshold.Value);
            _chartNode.TopItems = Convert.ToInt32(topItemsThreshold.Value);
        }
    }
}
