/*
 * Defines a column chart node that shows the percent change in vulnerability-scanned devices for
 * the node's scope. GetChartData asks DeviceCountChartData.GetVulscanPercentChangeTable for a
 * table keyed only by ScopeIdn. SubTitle names the scope, and Title falls back to a resource
 * string. PropertiesDialog opens a VulscanPercentChangeChartPropertiesForm for this node and
 * reports whether it closed with OK. Double-clicking the chart does nothing.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System;
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// This chart displays the percent change in devices that have been scanned for vulnerabilities in the current scope
    /// </summary>
    public class VulscanPercentChangeChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
    {
        #region constructors
        public VulscanPercentChangeChart()
			: base()
		{
		}

        public override string SubTitle
        {
            get
            {
                string subTitle = "";

				string scopeName = ScopeName.Trim();

                // The bare scope name is used unless the chart follows dashboard settings, in
                // which case the name is wrapped in the DefaultScope resource format.
                if (!this.UseDashboardSettings)
                    subTitle = scopeName + ", ";
                else
                    subTitle = string.Format(PatchBiz.PatchResources.GetString("ChartSettings.DefaultScope"), scopeName) + ", ";
				
				// Stripping ',', ';' and ' ' from both ends removes the trailing ", ": scope
				// "Servers" yields "Servers".
				return subTitle.Trim(new char[] { ',', ';', ' ' });


            }
        }

        internal string DefaultChartTitle
        {
            get { return PatchBiz.PatchResources.GetString("Chart.VulscanPercentChangeChart"); }
        }

        #region IChartDataProvider Members

		public override DataTable GetChartData()
		{
            return DeviceCountChartData.GetVulscanPercentChangeTable(ScopeIdn);
		}

		public override string Title
		{
			get
			{
                // A null or empty CustomTitle is replaced by DefaultChartTitle.
                string title = CustomTitle;
                if (String.IsNullOrEmpty(CustomTitle))
                    title = DefaultChartTitle;
                return title;
			}
		}

		/// <summary>
		/// Always returns false and starts no drill-down query, whatever row or column was clicked.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			return false;
        }

        /// <summary>
        /// Returns true only when the form's result is OK.
        /// </summary>
        public override bool PropertiesDialog()
        {
            VulscanPercentChangeChartPropertiesForm form = new VulscanPercentChangeChartPropertiesForm(this);
            if (System.Windows.Forms.DialogResult.OK == form.ShowDialog())
                return true;
            return false;
        }
		/// <summary>
		/// A column chart, unlike the pie charts used for the tag counts.
		/// </summary>
		public override SeriesChartType GetChartType()
		{
			return SeriesChartType.Column;
		}
		#endregion

		#endregion
    }
}
