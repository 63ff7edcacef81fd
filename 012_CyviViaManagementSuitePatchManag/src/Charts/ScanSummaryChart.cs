/*
 * Supplies a chart node summarising scan and compliance state, built from
 * ChartData.GetScanAndComplianceSummary. Each row carries a RowType, and double-clicking picks a
 * drilldown from it. Never-scanned rows list unscanned computers, not-recently-scanned rows list
 * stale ones, and any other row opens the compliance group's vulnerable computers. Around the
 * drilldown, the global filter and scope are set to this chart's and restored afterwards.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class ScanSummaryChart : ChartNode
	{
		public ScanSummaryChart()
		{
			UsesRecentThreshold = true;
		}

		/// <summary>
		/// The value read comes from the "recent" setting, 10 when unset, rather than a per-chart
		/// value. The query and the not-recently-scanned drilldown therefore use the same number.
		/// </summary>
		public override int RecentThreshold
		{
			get
			{
				return Settings.GetSettingInt("recent", 10);
			}
		}

		public override DataTable GetChartData()
		{
			return ChartData.GetScanAndComplianceSummary(SelectedVulnerabilityType, Filter, ScopeIdn, RecentThreshold);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = PatchBiz.PatchResources.GetString("ChartTitle.ComputerScanSummary");
				}
				return theTitle;
			}
		}

		public override bool DoubleClick( RowHelper rh, String columnName )
		{
			if ((rh != null) && (PatchForm.CurrentInstance != null) && (PatchForm.CurrentInstance.AllItems != null))
			{
				// The integer RowType column is cast to the enum that chooses the drilldown below.
				ChartData.ScanAndComplianceSummaryRowType rowType = (ChartData.ScanAndComplianceSummaryRowType)rh.GetInt("RowType");

				// Hurry before someone changes the filters on us
				int oldFilterIdn = GlobalBiz.CurrentFilterIdn;
				// The opened forms read the global filter and scope, so both are pointed at this
				// chart's values until the switch finishes.
				GlobalBiz.CurrentFilterIdn = FilterIdn; // use this chart's filter

				// Hurry before someone changes the scope on us
				int oldScopeIdn = GlobalBiz.CurrentScopeIdn;
				GlobalBiz.CurrentScopeIdn = ScopeIdn; // use this chart's scope

				switch( rowType )
				{
					case ChartData.ScanAndComplianceSummaryRowType.NeverScanned:
						ScanInformationForm.Go_NeverScanned( SelectedVulnerabilityType );
						break;
					case ChartData.ScanAndComplianceSummaryRowType.NotRecentlyScanned:
						// Passes the same threshold the summary data was built with.
						ScanInformationForm.Go_NotRecentlyScanned( SelectedVulnerabilityType, RecentThreshold );
						break;
					// Any row type besides the two above opens the compliance group view.
					default:
						VulnerableComputersOfGroupForm.Go(new GroupContainer(new ComplianceGroup(SelectedVulnerabilityType)));
						break;
				}

				// O.K. we're back to normal.
				GlobalBiz.CurrentFilterIdn = oldFilterIdn;
				GlobalBiz.CurrentScopeIdn = oldScopeIdn;
			}
			return true;
		}

		public override bool PropertiesDialog()
		{
			MostActiveDefinitionsChartPropertiesForm dialog = new MostActiveDefinitionsChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.ComputerScanSummary");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
