/*
 * Supplies a column chart through ChartNode overrides. GetChartData loads the inventory-scan
 * percent-change table for the node's ScopeIdn, and Title and SubTitle build display text from the
 * custom title, the scope name and UseDashboardSettings. PropertiesDialog passes this node to
 * InventoryScanPercentChangeChartPropertiesForm, which writes edited title and scope settings back
 * onto it, so later Title, SubTitle and GetChartData calls read the new values.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// Summary description for InventoryScanPercentChangeChart.
    /// </summary>
    public class InventoryScanPercentChangeChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
    {
        public InventoryScanPercentChangeChart() : base()
        {

        }

        /// <summary>
        /// The scope name is trimmed and wrapped in the localized default-scope format only when
        /// dashboard settings apply. Leading and trailing commas, semicolons and spaces are then
        /// stripped, so scope " Lab; " without dashboard settings gives "Lab;" and then "Lab".
        /// </summary>
        public override string SubTitle
        {
            get
            {
                string subTitle = "";
                string sScope = this.ScopeName.Trim();

                if (!UseDashboardSettings)					
                    subTitle = sScope;
                else
                    subTitle = string.Format(PatchResources.GetString("ChartSettings.DefaultScope"), sScope);

                return subTitle.Trim(new char[] {',',';',' '});
            }
        }
        internal string DefaultChartTitle
        {
            get
            {
                return PatchResources.GetString("Chart.InventoryScanPercentChangeChart");
            }
        }

        public override DataTable GetChartData()
        {
            return DeviceCountChartData.GetInventoryScanPercentChangeTable(ScopeIdn);
        }


        /// <summary>
        /// A null or empty CustomTitle falls back to the localized default title, while a
        /// whitespace-only title is returned as it stands.
        /// </summary>
        public override string Title
        {
            get
            {
                string titleString = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                    titleString = DefaultChartTitle;
                return titleString;
            }
        }


        /// <summary>
        /// There is no drill-down here: every double-click returns false, whatever the row or
        /// column.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK, which is the one path on which the
        /// dialog saves settings onto this node.
        /// </summary>
        public override bool PropertiesDialog()
        {
            InventoryScanPercentChangeChartPropertiesForm dialog = new InventoryScanPercentChangeChartPropertiesForm(this);
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                return true;
            return false;
        }

        public override System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType()
        {
            return System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
        }
    }
}
