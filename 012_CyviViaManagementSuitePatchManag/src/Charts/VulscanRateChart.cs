/*
 * Supplies a pie chart of how up to date vulnerability scans are for the chosen scope, built from
 * DeviceCountChartData.GetVulscanUpToDateTable with ScopeIdn. Title falls back to a localized
 * default when no custom title is set. A double click runs the base class's recent-scan query for
 * vulnerability scans, and PropertiesDialog opens VulscanRateChartPropertiesForm and returns true
 * only on OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;


using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class VulscanRateChart : ChartNode, CyviVia.ManagementSuite.WinConsole.Charts.IChartDataProvider_DontShowChartTypeButton
	{
		public VulscanRateChart()
		{
		}

		public override string SubTitle
		{
			get
			{
				//Default subtitle behavior
				string strSubtitle = "";
				string strScopeName = this.ScopeName.Trim();	
				if(UseDashboardSettings==false)
				{
					// The ", " added in either branch is stripped by the Trim below, so the result
					// is only the scope text. For example, "Lab, " becomes "Lab".
					strSubtitle = strScopeName + ", ";
				}
				else
				{	
					strSubtitle = string.Format(PatchResources.GetString("ChartSettings.DefaultScope"),strScopeName)+ ", ";
				}
				return strSubtitle.Trim(new char[]{',',';',' '});
			}
		}

		internal string DefaultChartTitle
		{
			get	{
				return PatchResources.GetString("Chart.VulnerabilityScanRate");
			}
		}

		//data is supplied as a System.data.DataTable
		public override DataTable GetChartData()
		{
			return CyviVia.ManagementSuite.PatchBiz.Charts.DeviceCountChartData.GetVulscanUpToDateTable(this.ScopeIdn);
		}

		public override string Title
		{
			get	{
				string retVal = this.CustomTitle;
				if ( string.IsNullOrEmpty(this.CustomTitle) )
					retVal = DefaultChartTitle;
				return retVal;
			}
		}

		public override bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName)
		{			
			// Passes VULnerabilityScan so the drill-down looks at vulnerability scans and not at
			// inventory scans.
			return CreateSelectAndRunDALQueryForRecentScan(rh, CyviVia.ManagementSuite.Data.DeviceCounts.ScanTypeEnum.VULnerabilityScan);
		}

		public override bool PropertiesDialog()
		{
			VulscanRateChartPropertiesForm dlg = new VulscanRateChartPropertiesForm (this);
			if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
				return true;
			return false;
		}




		#region IChartDataProvider_DontShowChartTypeButton Members

		public override System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType()
		{
			// Always Pie, whatever type the node has stored.
			return System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
		}

		#endregion
	}
}
