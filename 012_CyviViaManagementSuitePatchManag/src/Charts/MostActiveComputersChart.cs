/*
 * Supplies a chart node ranking computers by recent repair activity, within the node's recent
 * threshold. Its data comes from ChartData.GetMostActiveComputersRecent with false as the second
 * flag. The default title puts the threshold into a resource format string. Double-clicking a
 * computer opens its vulnerabilities view at the repairs selection. The properties dialog is the
 * one with a threshold box.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Summary description for MostActiveComputersChart.
	/// </summary>
	public class MostActiveComputersChart : ChartNode
	{
		public MostActiveComputersChart()
		{
			// Tells the base node that this chart works with a recent threshold.
			UsesRecentThreshold = true;
		}

		public override DataTable GetChartData()
		{
			// MostRepairFailedComputersChart makes the same call with true here.
			return ChartData.GetMostActiveComputersRecent(SelectedVulnerabilityType, false, Filter, ScopeIdn, RecentThreshold);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = string.Format(PatchBiz.PatchResources.GetString("ChartTitle.ComputersWithMostRecentRepairActivity"), RecentThreshold );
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
			// This form adds a threshold input to the title and filter settings.
			MostActiveDefinitionsChartPropertiesForm dialog = new MostActiveDefinitionsChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.ComputersWithMostRecentRepairActivity");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
