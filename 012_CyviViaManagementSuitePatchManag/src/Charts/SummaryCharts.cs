/*
 * Builds three dashboard charts. Each GetChartData returns a DataTable of ItemName and ItemValue
 * rows. The first gets its counts from Vulnerability.GetVulnerabilities; the other two query
 * DBCache.db directly. Title falls back to a resource string when CustomTitle is empty.
 * DoubleClick either drills down or returns false, and PropertiesDialog returns true only when its
 * dialog closes with OK. The two SQL charts build one WHERE string from the chart's vulnerability
 * type, Filter, the shared computer-scope clause and an optional ScopeIdn, and append it after the
 * join conditions.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	// Dashboard charts the chart list offers by name, beside those in their own files. Their
	// rows are ItemName and ItemValue, as the other charts' tables.

	/// <summary>
	/// How many definitions of the chart's type are set to be scanned for, not scanned for and
	/// unassigned.
	/// </summary>
	public class VulnerabilitySummaryChart : ChartNode
	{
		/// <summary>
		/// The order of this array is the row order of the chart: enabled, disabled, unassigned.
		/// </summary>
		private static readonly Vulnerability.Statuses[] Statuses = { Vulnerability.Statuses.Enabled, Vulnerability.Statuses.Disabled, Vulnerability.Statuses.Unassigned };

		public override DataTable GetChartData()
		{
			// Built by hand with the same two columns the SQL charts return.
			DataTable table = new DataTable();
			table.Columns.Add("ItemName", typeof(string));
			table.Columns.Add("ItemValue", typeof(int));
			// One GetVulnerabilities call per status. A status with no definitions still gets a
			// row, with value 0 from the empty list's Count.
			foreach (Vulnerability.Statuses status in Statuses)
				table.Rows.Add(PatchResources.GetString("Vulnerability.Status." + status),
					Vulnerability.GetVulnerabilities(status, SelectedVulnerabilityType, "").Count);
			return table;
		}

		public override string Title
		{
			get
			{
				string title = CustomTitle;
				// A null or empty CustomTitle falls back to the resource title.
				if (string.IsNullOrEmpty(CustomTitle))
					title = PatchResources.GetString("ChartTitle.VulnerabilitySummary");
				return title;
			}
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			// Returns false, unlike the other charts here, which act on the click and return true.
			return false;
		}

		public override bool PropertiesDialog()
		{
			GenericChartPropertiesForm dialog = new GenericChartPropertiesForm(this);
			return DialogResult.OK == dialog.ShowDialog();
		}
	}

	/// <summary>
	/// The ten devices that detect the most definitions of the chart's type (and filter) in its
	/// scope; double-clicking one opens its detected definitions.
	/// </summary>
	public class ComputersWithMostDetectionsChart : ChartNode
	{
		public override DataTable GetChartData()
		{
			// Every piece of where starts with " AND " so it can follow the join conditions. ALL,
			// or the value 100, adds no type condition. Any other type becomes its integer, e.g.
			// type 3 gives " AND v.Type = 3".
			string where = SelectedVulnerabilityType == VulnerabilityType.ALL || (int)SelectedVulnerabilityType == 100
				? "" : " AND v.Type = " + (int)SelectedVulnerabilityType;
			// A null Filter, or one whose SQL is empty, adds nothing. Otherwise its SQL is wrapped
			// in parentheses so an OR inside it stays within this one AND term.
			string filterSql = Filter == null ? null : Filter.GetSQL();
			if (!string.IsNullOrEmpty(filterSql))
				where += " AND (" + filterSql + ")";
			where += ChartData.GetComputerScopeClause("c");
			// A positive ScopeIdn also limits devices to that scope's members; zero or less adds
			// nothing.
			if (ScopeIdn > 0)
				where += " AND c.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = " + ScopeIdn + ")";
			// COUNT DISTINCT counts each definition once per device. Grouping by Computer_Idn
			// keeps devices with the same name apart. Ties sort by name, and only the top ten rows
			// come back. Computer_Idn comes back as a third column for DoubleClick.
			return DBCache.db.ExecuteDataTableP("SELECT c.DeviceName AS ItemName, COUNT(DISTINCT cvd.Vulnerability_Idn) AS ItemValue, c.Computer_Idn"
				+ " FROM CVDetected cvd, Computer c, Vulnerability v WHERE cvd.Computer_Idn = c.Computer_Idn AND cvd.Vulnerability_Idn = v.Vulnerability_Idn" + where
				+ " GROUP BY c.Computer_Idn, c.DeviceName ORDER BY ItemValue DESC, c.DeviceName LIMIT 10");
		}

		public override string Title
		{
			get
			{
				string title = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
					title = PatchResources.GetString("ChartTitle.ComputersWithMostDetections");
				return title;
			}
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			// A null row or a Computer_Idn of zero or less opens nothing, but the method still
			// returns true.
			if (rh != null && rh.GetInt("Computer_Idn") > 0)
				SingleComputerVulnerabilitiesForm.Go(new WinConsole.Computer(rh.GetInt("Computer_Idn")), SelectedVulnerabilityType, SingleComputerVulnerabilitiesForm.WhatToSelect.Detections);
			return true;
		}

		public override bool PropertiesDialog()
		{
			GenericChartPropertiesForm dialog = new GenericChartPropertiesForm(this);
			return DialogResult.OK == dialog.ShowDialog();
		}
	}

	/// <summary>
	/// The applications application control stopped most often (blocked, ended or their scripts
	/// blocked) in the chart's scope over the last RecentThreshold days; double-clicking opens the
	/// actions by application.
	/// </summary>
	public class EPSUnauthAppChart : TopActivityChart
	{
		/// <summary>
		/// The action codes counted as unauthorized; their integer values form the SQL IN list.
		/// </summary>
		private static readonly SecurityActionCode[] UnauthorizedCodes =
		{
			SecurityActionCode.ApplicationBlocked, SecurityActionCode.ApplicationTerminated, SecurityActionCode.ScriptBlocked, SecurityActionCode.ApplicationBehaviorBlocked,
		};

		public EPSUnauthAppChart()
		{
			// GetChartData reads RecentThreshold, and PropertiesDialog titles its dialog from
			// _defaultTitleResKey.
			UsesRecentThreshold = true;
			_defaultTitleResKey = "Chart.Title.UnauthorizedApplications";
			_topNumberDescriptResKey = "Chart.SubTitle.TopApplications";
		}

		public override DataTable GetChartData()
		{
			// Joins the codes' integer values with commas, such as 4,5,6,7 for codes valued 4 to
			// 7.
			string codes = string.Join(",", Array.ConvertAll(UnauthorizedCodes, c => ((int)c).ToString()));
			string where = ChartData.GetComputerScopeClause("sa");
			if (ScopeIdn > 0)
				where += " AND sa.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = " + ScopeIdn + ")";
			// The cutoff is passed as the ? parameter. With RecentThreshold 7, actions from seven
			// days before now onward are counted. Math.Max keeps the LIMIT at 1 or more even when
			// TopItems is zero or negative.
			return DBCache.db.ExecuteDataTableP("SELECT sa.Application AS ItemName, COUNT(*) AS ItemValue FROM SecurityAction sa"
				+ " WHERE sa.ActionCode IN (" + codes + ") AND sa.ActionDate >= ?" + where
				+ " GROUP BY sa.Application ORDER BY ItemValue DESC, sa.Application LIMIT " + Math.Max(1, TopItems), DateTime.Now.AddDays(-RecentThreshold));
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			// Ignores the row and column: every double-click opens the actions-by-application
			// view.
			SecurityActivityForm.SelectAppActivityNode(typeof(HipsActionsByApplicationNode));
			return true;
		}

		public override bool PropertiesDialog()
		{
			SecurityActionTopDevicesPropertiesForm dialog = new SecurityActionTopDevicesPropertiesForm(this);
			dialog.Text = PatchResources.GetString(_defaultTitleResKey);
			return DialogResult.OK == dialog.ShowDialog();
		}
	}
}
