/*
 * Supplies a pie chart through ChartNode overrides. GetChartData loads the recent-inventory-scan
 * OS-type table for ScopeIdn, and Title and SubTitle derive text from the custom title and scope
 * name. DoubleClick hands the clicked row to an inherited query helper with the Inventory scan
 * type. PropertiesDialog opens OSTypeForRecentInventoryScanChartPropertiesForm on this node, which
 * writes title and scope edits back before later calls read them.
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
    /// Summary description for OSTypeForRecentInventoryScanChart.
    /// </summary>
    public class OSTypeForRecentInventoryScanChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
    {
        public OSTypeForRecentInventoryScanChart() : base()
        {

        }

        /// <summary>
        /// The subtitle is the trimmed scope name, wrapped in the localized default-scope format
        /// when dashboard settings apply. It is then stripped of outer commas, semicolons and
        /// spaces, so " Lab, " becomes "Lab".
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
                return PatchResources.GetString("Chart.OSTypeForRecentInventoryScanChart");
            }
        }

        public override DataTable GetChartData()
        {
            return DeviceCountChartData.GetOSTypeForRecentInventoryScanTable(ScopeIdn);
        }


        public override string Title
        {
            get
            {
                string titleString = CustomTitle;
                // A null or empty CustomTitle yields the localized default title.
                if (string.IsNullOrEmpty(CustomTitle))
                    titleString = DefaultChartTitle;
                return titleString;
            }
        }


        /// <summary>
        /// columnName is ignored, and the helper's return value is passed straight back to the
        /// caller.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            return CreateSelectAndRunDALQueryForOSTypeScan(rh, CyviVia.ManagementSuite.Data.DeviceCounts.ScanTypeEnum.Inventory);            
        }

        /// <summary>
        /// Returns true only when the user closes the dialog with OK, because only OK saves the
        /// title and scope onto this node.
        /// </summary>
        public override bool PropertiesDialog()
        {
            OSTypeForRecentInventoryScanChartPropertiesForm dialog = new OSTypeForRecentInventoryScanChartPropertiesForm(this);
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                return true;
            return false;
        }

        public override System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType()
        {
            return System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
        }
    }
}
