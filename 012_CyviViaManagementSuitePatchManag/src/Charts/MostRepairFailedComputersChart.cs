/*
 * Supplies a chart node ranking computers by recent repair failures. It matches
 * MostActiveComputersChart except for the true flag passed to GetMostActiveComputersRecent and its
 * title. Double-clicking a computer opens its vulnerabilities view at repairs.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class MostRepairFailedComputersChart : ChartNode
	{
		public MostRepairFailedComputersChart()
		{
			UsesRecentThreshold = true;
		}

		public override DataTable GetChartData()
		{
			// The true flag is the only difference from MostActiveComputersChart's query.
			return ChartData.GetMostActiveComputersRecent(SelectedVulnerabilityType, true, Filter, ScopeIdn, RecentThreshold);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = PatchBiz.PatchResources.GetString("ChartTitle.ComputersWithMostRecentFailures");
				}
				return theTitle;
			}
		}

		public override bool DoubleClick( RowHelper rh, String columnName )
		{
			if( rh != null )
			{
				int functionCalc= rh.GetInt("Computer_Idn");
				// Rows with no positive Computer_Idn open nothing.
				if( functionCalc > 0 )
				{
					CyviVia.ManagementSuite.WinConsole.Computer c = new CyviVia.ManagementSuite.WinConsole.Computer(rh.GetInt("Computer_Idn"));
					if (c != null)
					{
						SingleComputerVulnerabilitiesForm.Go(c, SelectedVulnerabilityType, SingleComputerVulnerabilitiesForm.WhatToSelect.Repairs);
					}
				}
			}
			return true;
		}

		public override bool PropertiesDialog()
		{
			// The threshold form is reused because this chart uses the recent threshold.
			MostActiveDefinitionsChartPropertiesForm dialog = new MostActiveDefinitionsChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.ComputersWithMostRecentFailures");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
