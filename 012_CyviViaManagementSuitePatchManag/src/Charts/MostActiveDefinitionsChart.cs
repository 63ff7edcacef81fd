/*
 * Supplies a chart node ranking definitions by recent repairs within the recent threshold, from
 * ChartData.GetMostActiveDefinitionsRecent with the second flag true. Double-clicking a definition
 * opens its property form on the repair history tab. While that form is open, the global scope is
 * set to this chart's scope.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Summary description for MostActiveDefinitionsChart.
	/// </summary>
	public class MostActiveDefinitionsChart : ChartNode
	{
		public MostActiveDefinitionsChart()
		{
			UsesRecentThreshold = true;
		}

		public override DataTable GetChartData()
		{
			// MostRepairFailedDefinitionsChart passes false for this flag.
			return ChartData.GetMostActiveDefinitionsRecent(SelectedVulnerabilityType, true, Filter, ScopeIdn, RecentThreshold);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = PatchBiz.PatchResources.GetString("ChartTitle.MostRecentRepairs");
				}
				return theTitle;
			}
		}

		public override bool DoubleClick( RowHelper rh, String columnName )
		{
			if(rh != null)
			{
				int Vulnerability_Idn;
				Vulnerability_Idn = rh.GetInt("Vulnerability_Idn");
				// Ids of zero or below, and ids Vulnerability.Find cannot resolve, open nothing.
				if (Vulnerability_Idn > 0)
				{
					Vulnerability v = Vulnerability.Find(Vulnerability_Idn);
					if (v != null)
					{
						// The global scope is swapped for the chart's so the modal form shows this
						// chart's data. It is restored after the form closes.
						int oldScopeIdn = GlobalBiz.CurrentScopeIdn;
						GlobalBiz.CurrentScopeIdn = ScopeIdn; // use this chart's scope
						
						// using disposes the modal form once ShowDialog returns.
						using ( VulnerabilityPropertyForm dialog = new VulnerabilityPropertyForm( v, null, null ) )
						{
							dialog.SelectRepairHistoryTab();
							dialog.ShowDialog();
						}

						// O.K. we're back to normal.
						GlobalBiz.CurrentScopeIdn = oldScopeIdn;
					}
				}
			}

			return true;
		}

		public override bool PropertiesDialog()
		{
			MostActiveDefinitionsChartPropertiesForm dialog = new MostActiveDefinitionsChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.MostRecentRepairs");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
