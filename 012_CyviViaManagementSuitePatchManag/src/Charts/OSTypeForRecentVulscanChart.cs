/*
 * Supplies a pie chart through ChartNode overrides. GetChartData loads the recent-vulscan OS-type
 * table for ScopeIdn, and Title and SubTitle derive text from the custom title and scope name.
 * DoubleClick passes the clicked row to an inherited query helper with the VuLScan scan type.
 * PropertiesDialog opens OSTypeForRecentVulscanChartPropertiesForm on this node, which saves title
 * and scope edits onto it for later reads.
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
    /// Summary description for OSTypeForRecentVulscanChart.
    /// </summary>
    public class OSTypeForRecentVulscanChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
    {
        public OSTypeForRecentVulscanChart() : base()
        {

        }

        /// <summary>
        /// This appends ", " after the scope text and then trims commas, semicolons and spaces from
        /// both ends. Scope "Lab" becomes "Lab, " and then "Lab", so the added separator never
        /// survives.
        /// </summary>
        public override string SubTitle
        {
            get
            {
                string subTitle = "";
                string sScope = this.ScopeName.Trim();
                if (!base.UseDashboardSettings)
                {
                    subTitle += sScope + ", ";
                }
                else
                {
                    subTitle += string.Format(PatchResources.GetString("ChartSettings.DefaultScope"), sScope) + ", ";                    
                }
                return subTitle.Trim(new char[]{',',';',' '});
            }
        }
        internal string DefaultChartTitle
        {
            get
            {
                return PatchResources.GetString("Chart.OSTypeForRecentVulscanChart");
            }
        }

        public override DataTable GetChartData()
        {    
            return DeviceCountChartData.GetOSTypeForRecentVulscanTable(ScopeIdn);
        }


        public override string Title
        {
            get
            {
                // A null or empty CustomTitle falls back to the localized default title, and any
                // other value is returned unchanged.
                string titleString = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                    titleString = DefaultChartTitle;
                return titleString;
            }
        }


        /// <summary>
        /// This matches the inventory chart except for the scan type. columnName is ignored, and
        /// the helper's result is returned as is.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            return CreateSelectAndRunDALQueryForOSTypeScan(rh, CyviVia.ManagementSuite.Data.DeviceCounts.ScanTypeEnum.VuLScan);            
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK, the only case in which settings were
        /// saved onto this node.
        /// </summary>
        public override bool PropertiesDialog()
        {
            OSTypeForRecentVulscanChartPropertiesForm dialog = new OSTypeForRecentVulscanChartPropertiesForm(this);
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
