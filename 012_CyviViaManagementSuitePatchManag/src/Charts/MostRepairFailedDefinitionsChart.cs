/*
 * Supplies a chart node ranking definitions by recent repair failures, using
 * GetMostActiveDefinitionsRecent with the flag false. Double-clicking a definition opens its
 * property form on the repair history tab. Unlike MostActiveDefinitionsChart, it leaves the global
 * scope alone.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class MostRepairFailedDefinitionsChart : ChartNode
	{
		public MostRepairFailedDefinitionsChart()
		{
			UsesRecentThreshold = true;
		}

		public override DataTable GetChartData()
		{
			return ChartData.GetMostActiveDefinitionsRecent(SelectedVulnerabilityType, false, Filter, ScopeIdn, RecentThreshold);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = PatchBiz.PatchResources.GetString("ChartTitle.DefsWithMostFailures");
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
				// Ids of zero or below, or ids Find cannot resolve, are ignored.
				if (Vulnerability_Idn > 0)
				{
					Vulnerability v = Vulnerability.Find(Vulnerability_Idn);
					if (v != null)
					{
						// The form opens on repair history and is disposed after it closes.
						using ( VulnerabilityPropertyForm dialog = new VulnerabilityPropertyForm( v, null, null ) )
						{
							dialog.SelectRepairHistoryTab();
							dialog.ShowDialog();
						}
					}
				}
			}

			return true;
		}

		public override bool PropertiesDialog()
		{
			MostActiveDefinitionsChartPropertiesForm dialog = new MostActiveDefinitionsChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.DefsWithMostFailures");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
