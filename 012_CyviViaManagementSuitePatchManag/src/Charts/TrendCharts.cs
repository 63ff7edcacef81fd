using System.Data;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	// Older dashboard charts, not on a new dashboard but still offered by name and loaded from
	// dashboards that hold them: they show what the history gathering recorded (TrendInfo) and
	// the scan summary.

	/// <summary>
	/// Devices and scanned devices in the chart's scope, by recorded date.
	/// </summary>
	public class GroupTrendChart : DeviceTrendChart
	{
		public override DataTable GetChartData()
		{
			DataTable table = DeviceCountChartData.GetTrendInfoAsTable_OnlyShowDaysBack(ScopeIdn, RecentThreshold);
			table.Columns.Remove("VulnerableCount");
			return table;
		}

		public override string Title
		{
			get { return string.IsNullOrEmpty(CustomTitle) ? PatchResources.GetString("Chart.GroupTrend") : CustomTitle; }
		}
	}

	/// <summary>
	/// Vulnerable devices in the chart's scope, by recorded date.
	/// </summary>
	public class VulnerabilityTrendChart : DeviceTrendChart
	{
		public override DataTable GetChartData()
		{
			DataTable table = DeviceCountChartData.GetTrendInfoAsTable_OnlyShowDaysBack(ScopeIdn, RecentThreshold);
			table.Columns.Remove("ItemValue");
			table.Columns.Remove("ScannedCount");
			return table;
		}

		public override string Title
		{
			get { return string.IsNullOrEmpty(CustomTitle) ? PatchResources.GetString("Chart.VulnerabilityTrend") : CustomTitle; }
		}
	}

	/// <summary>
	/// Devices missing scan results of the chart's type, by severity, by recorded date; its
	/// properties and subtitle leave out the recent-days threshold.
	/// </summary>
	public class GroupScanStatusChart : DevicesMissingScanResultsTrendChart
	{
		public GroupScanStatusChart()
		{
			UsesRecentThreshold = false;
		}

		public override string Title
		{
			get { return string.IsNullOrEmpty(CustomTitle) ? PatchResources.GetString("Chart.GroupScanStatus") : CustomTitle; }
		}
	}

	/// <summary>
	/// The scan summary of the chart's type (recently, not recently and never scanned devices).
	/// </summary>
	public class VulScanStatusChart : ScanSummaryChart
	{
		public override string Title
		{
			get { return string.IsNullOrEmpty(CustomTitle) ? PatchResources.GetString("ChartTitle.VulScanStatus") : CustomTitle; }
		}
	}
}
