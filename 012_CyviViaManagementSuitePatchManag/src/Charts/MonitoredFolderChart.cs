/*
 * Charts the top items for monitored-folder violations over a recent window of days, and sets the
 * two resource keys that TopActivityChart uses to build its title and subtitle. The data comes
 * from a date-filtered search over that window. A double-click opens the matching security
 * activity node, and the properties dialog is a form shared with another chart type.
 */
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.Data;
using System;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class MonitoredFolderChart : TopActivityChart
	{
		public MonitoredFolderChart()
		{
			_defaultTitleResKey = "ChartTitle.MonitoredFolderViolation";
			_topNumberDescriptResKey = "ChartSetting.TopDevices";
		}

		public override DataTable GetChartData()
		{
			var barFilter = new SearchBarDateFilter(null);
			// The window starts at midnight today minus RecentThreshold days; with a threshold of
			// 30, fromDate is today's midnight less 30 days.
			var fromDate = DateTime.Today.Subtract(TimeSpan.FromDays(RecentThreshold));

			var results = barFilter.GetMonitoredFolderViolation(fromDate, ScopeIdn, TopItems);
			return results;
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			return SecurityActivityForm.SelectAppActivityNode(typeof(MonitoredDirectoryModification));
		}

        public override bool PropertiesDialog()
        {
            var propertiesDialog = new EPSUnauthAppChartPropertiesForm(this);
            return propertiesDialog.ShowDialog() == DialogResult.OK;
        }
    }
}
