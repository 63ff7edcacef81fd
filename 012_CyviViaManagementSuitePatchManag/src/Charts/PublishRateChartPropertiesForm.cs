/*
 * Dialog that loads a PublishRateChart's title, vulnerability type and filter, unit type, units
 * back and line/column format into its controls, and writes them back when OK is clicked. The
 * chart-format combo maps index 0 to Line and index 1 to Column in both directions.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsoleDataProviders;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.PatchManagement.Charts.Trending;
using CyviVia.ManagementSuite.WinConsole.Trending;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public partial class PublishRateChartPropertiesForm : SaveableForm
    {
        internal PublishRateChart _chartNode;
        internal PublishRateChartPropertiesForm(ChartNode chartNode)
        {
            InitializeComponent();
            this.NoResizeOnLoad = true;
            this.FixedSized = true;

            // The cast yields null for any other ChartNode, and Load and OK would then fail, so
            // callers must pass a PublishRateChart.
            _chartNode = chartNode as PublishRateChart;
        }

        private void PublishRateChartPropertiesForm_Load(object sender, EventArgs e)
        {
            chartTitleControl1.LoadSettings(_chartNode);
            chartVulTypeAndFilterControl1.LoadSettings(_chartNode);
            comboBoxChartFormat.SelectedIndex = (_chartNode.GetChartType() == SeriesChartType.Column ? 1 : 0);
            // The designer caps this control at 120, so a stored UnitsBack above that makes the
            // Value assignment throw.
            recentThreshold.Value = _chartNode.UnitsBack;
            comboBoxUnitType.SelectedIndex = (int)_chartNode.UnitType;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            chartTitleControl1.SaveSettings(_chartNode);
            chartVulTypeAndFilterControl1.SaveSettings(_chartNode);
            _chartNode.UnitsBack = Convert.ToInt32(recentThreshold.Value);
            _chartNode.UnitType = (PublishRateUnitEnum)comboBoxUnitType.SelectedIndex;
            // PutChartType runs last. The chart only stores Line or Column, and these two indexes
            // always produce one of them.
            _chartNode.PutChartType((comboBoxChartFormat.SelectedIndex == 0 ? SeriesChartType.Line : SeriesChartType.Column));
        }
    }
}
