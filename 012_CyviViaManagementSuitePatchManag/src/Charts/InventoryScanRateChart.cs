/*
 * Supplies a pie chart of how up to date inventory scans are for the chosen scope, with rows from
 * DeviceCountChartData.GetInvUpToDateTable keyed by ScopeIdn. Title uses the custom title or falls
 * back to a localized default, and SubTitle shows only the scope. A double click runs the base
 * class's recent-scan query for inventory scans, and PropertiesDialog opens this chart's form and
 * returns true only on OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	[Serializable()] 
	public class InventoryScanRateChart : ChartNode, CyviVia.ManagementSuite.WinConsole.Charts.IChartDataProvider_DontShowChartTypeButton
	{
		public InventoryScanRateChart()
		{
		}

		public InventoryScanRateChart( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)					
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
					// No separator is added here, so the Trim below only strips commas, semicolons
					// or spaces from the ends of the scope text itself.
					strSubtitle = strScopeName;
				}
				else
				{	
					strSubtitle = string.Format(PatchResources.GetString("ChartSettings.DefaultScope"),strScopeName);
				}
				return strSubtitle.Trim(new char[]{',',';',' '});
			}
		}

		internal string DefaultChartTitle
		{
			get	{
				return PatchResources.GetString("Chart.InventoryScanRate");
			}
		}

		//data is supplied as a System.data.DataTable
		public override DataTable GetChartData()
		{
			return CyviVia.ManagementSuite.PatchBiz.Charts.DeviceCountChartData.GetInvUpToDateTable(this.ScopeIdn);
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
			// Passes the clicked row helper and the InventoryScan type to the shared base routine
			// and returns its boolean result unchanged.
			return CreateSelectAndRunDALQueryForRecentScan(rh, CyviVia.ManagementSuite.Data.DeviceCounts.ScanTypeEnum.InventoryScan);
		}

		#region IChartDataProvider_DontShowChartTypeButton Members

		public override System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType()
		{
			// Fixed to Pie whatever chart type the node has stored.
			return System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
		}

		#endregion

		public override bool PropertiesDialog()
		{
			InventoryScanRateChartPropertiesForm dlg = new InventoryScanRateChartPropertiesForm (this);
			if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
				return true;
			return false;
		}

	
	
	}
}
