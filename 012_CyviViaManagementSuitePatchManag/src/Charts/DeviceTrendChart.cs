/*
 * Supplies a trend chart of device counts for one scope. GetChartData fetches a table from
 * DeviceCountChartData using the node's ScopeIdn and RecentThreshold, then removes the columns
 * whose Show settings are off. SubTitle and Title build the caption from the scope name, the
 * dashboard mode, the recent threshold and an optional custom title. The chart type is limited to
 * Column or Line both when read and when stored, double clicks do nothing, and PropertiesDialog
 * opens the settings form for this node and returns true only when it closes with OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;


using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class DeviceTrendChart : ChartNode, CyviVia.ManagementSuite.WinConsole.Charts.IChartDataProvider_DoubleWide, CyviVia.ManagementSuite.WinConsole.Charts.IChartDataProvider_DontShowChartTypeButton
    {
        public DeviceTrendChart()
        {
            // Turned on at construction so SubTitle appends RecentThresholdAsString for this
            // chart.
            UsesRecentThreshold = true;
        }

        public override string SubTitle
        {
            get
            {
                string strSubtitle = "";
                string strScopeName = this.ScopeName.Trim();
                // A plain scope name is followed by ", ", while the localized default-scope text
                // is followed by "; ". Either separator is left dangling when no threshold text
                // comes after it.
                if(this.UseDashboardSettings == false)
                {
                    strSubtitle = strScopeName + ", ";
                }
                else
                {
                    strSubtitle = string.Format(PatchResources.GetString("ChartSettings.DefaultScope"),strScopeName) + "; ";
                }
                if (this.UsesRecentThreshold)
                {
                    strSubtitle += this.RecentThresholdAsString;
                }
                // Trimming both ends removes a dangling separator, so scope "Lab" with no
                // threshold text gives "Lab, ", which becomes "Lab".
                return strSubtitle.Trim(new char[]{',',';',' '});
            }
        }

        internal string DefaultChartTitle
        {
            get
            {
                return PatchResources.GetString("Chart.DeviceTrendInfo");
            }
        }

        public override DataTable GetChartData()
        {
            DataTable dataTable;
            // LimitDataPoints defaults to true, so the _OnlyShowDaysBack query is used unless the
            // setting is saved as false. Both queries take the same scope and threshold.
            if (GetSettingsBool("LimitDataPoints",true))
                dataTable = CyviVia.ManagementSuite.PatchBiz.Charts.DeviceCountChartData.GetTrendInfoAsTable_OnlyShowDaysBack(this.ScopeIdn, this.RecentThreshold);				
            else
                dataTable = CyviVia.ManagementSuite.PatchBiz.Charts.DeviceCountChartData.GetTrendInfoAsTable(this.ScopeIdn, this.RecentThreshold);							
            bool showTotal = this.GetSettingsBool("ShowTotal", true);
            bool showInventory  = this.GetSettingsBool("ShowInventory", true);
            bool showRecentInventory = this.GetSettingsBool("ShowRecentInventory", true);
            bool showVul = this.GetSettingsBool("ShowVul", true);
            bool showRecentVul = this.GetSettingsBool("ShowRecentVul", true);
            // Columns are removed from index 4 down to 0 because each RemoveAt shifts the later
            // columns left, so going upward would hit the wrong column or run past the end. For
            // example, with ShowTotal and ShowRecentInventory off, index 4 is removed and then
            // index 0, which leaves the original columns 1 to 3.
            if (!showTotal) //4
                dataTable.Columns.RemoveAt(4);
            if (!showVul) //3
                dataTable.Columns.RemoveAt(3);			
            if (!showRecentVul) //2
                dataTable.Columns.RemoveAt(2);	
            if (!showInventory)	//1
                dataTable.Columns.RemoveAt(1);			
            if (!showRecentInventory) //0
                dataTable.Columns.RemoveAt(0);		
            return dataTable;
        }

        public override string Title
        {
            get
            {
                string retVal = this.CustomTitle;
                if ( string.IsNullOrEmpty(this.CustomTitle) )
                    retVal = DefaultChartTitle;
                return retVal;
            }
        }

        // Do nothing for a double click
        public override bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName)
        {
            return false;
        }

        public override bool PropertiesDialog()
        {
            DeviceTrendChartPropertiesForm dlg = new DeviceTrendChartPropertiesForm (this);
            // Cancel, or any other way of closing the dialog, returns false.
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
                return true;
            return false;
        }

        /// <summary>
        /// must be line, column or bar.
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType()
        {
            // Any stored type other than Column, Bar included, is reported as Line.
            if (base.ChartType == SeriesChartType.Column)
                return SeriesChartType.Column;
            else
                return SeriesChartType.Line;
        }
	
        /// <summary>
        /// must be line, column or bar. If not, set to line.
        /// </summary>
        /// <returns></returns>
        public override void PutChartType(System.Windows.Forms.DataVisualization.Charting.SeriesChartType chartType)
        {
            // The same normalization happens on write, so this path only passes Column or Line to
            // the base.
            if (chartType == SeriesChartType.Column)
                base.PutChartType(chartType);
            else
                base.PutChartType(SeriesChartType.Line);
        }
    }
}
