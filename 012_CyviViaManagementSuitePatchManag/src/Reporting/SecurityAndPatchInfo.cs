/*
 * Static helpers that open patch-information reports, plus a sort key for computer and
 * vulnerability pairs. Each public method picks a report-class string, chosen by the GroupBy value
 * for grouped reports, and forwards the name, description and table to ViewFullReport.
 * PatchInfoSortClass wraps one Vulnerability and one Computer so lists of them can be sorted
 * through IComparable.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ReportingServices;

namespace CyviVia.ManagementSuite.PatchManagement.Reporting
{	
	class SecurityAndPatchInfo
	{
		/// <summary>
		/// Gets a report service for the current database's core name and shows the table as a
		/// report with the given name and description.
		/// </summary>
		private static void ViewFullReport(string reportclass, string reportname, string description, DataTable table)
		{
			IReportService iReportService = ReportServiceProvider.GetReportServiceInstance(((CyviVia.ManagementSuite.Database.Database)CyviViaDatabase.Get()).CoreName);

			iReportService.ViewAsReport(reportname, description, table);

		}

		public static void ViewDetectedFullReport(string reportname, string description, DataTable table)
		{
			ViewFullReport("Patch.PatchInfo_Detected", reportname, description, table);

		}
		public static void ViewDetectedBlockedAppFullReport(string reportname, string description, DataTable table)
		{
			ViewFullReport("Patch.PatchInfo_DetectedBlockedApp", reportname, description, table);

		}
		public static void VewInstalledFullReport(string reportname, string description, DataTable table)
		{
			ViewFullReport("Patch.PatchInfo_Installed", reportname, description, table);

		}
		/// <summary>
		/// Only GroupBy.Vuln and GroupBy.Computer open a report; any other value returns without
		/// showing anything. The three grouped methods below follow the same rule.
		/// </summary>
		public static void ViewDetectedMultipleFullReport(ComputerVulnerabilitiesNode.GroupBy groupby, string reportname, string description, DataTable table)
		{
			if (groupby==ComputerVulnerabilitiesNode.GroupBy.Vuln)
				ViewFullReport("Patch.PatchInfo_Detected_GroupByPatch", reportname, description, table);
			else if (groupby==ComputerVulnerabilitiesNode.GroupBy.Computer)
				ViewFullReport("Patch.PatchInfo_Detected_GroupByComputer", reportname, description, table);
		}
		public static void ViewDetectedBlockedAppMultipleFullReport(ComputerVulnerabilitiesNode.GroupBy groupby, string reportname, string description, DataTable table)
		{
			if (groupby==ComputerVulnerabilitiesNode.GroupBy.Vuln)
				ViewFullReport("Patch.PatchInfo_DetectedBlockedApp_GroupByPatch", reportname, description, table);
			else if (groupby==ComputerVulnerabilitiesNode.GroupBy.Computer)
				ViewFullReport("Patch.PatchInfo_DetectedBlockedApp_GroupByComputer", reportname, description, table);
		}
		public static void ViewInstalledMultipleFullReport(ComputerVulnerabilitiesNode.GroupBy groupby, string reportname, string description, DataTable table)
		{
			if (groupby==ComputerVulnerabilitiesNode.GroupBy.Vuln)
				ViewFullReport("Patch.PatchInfo_Installed_GroupByPatch", reportname, description, table);
			else if (groupby==ComputerVulnerabilitiesNode.GroupBy.Computer)
				ViewFullReport("Patch.PatchInfo_Installed_GroupByComputer", reportname, description, table);
		}
		public static void ViewNotScannedMultipleFullReport(ComputerVulnerabilitiesNode.GroupBy groupby, string reportname, string description, DataTable table)
		{
			if (groupby==ComputerVulnerabilitiesNode.GroupBy.Vuln)
				ViewFullReport("Patch.PatchInfo_NotScanned_GroupByPatch", reportname, description, table);
			else if (groupby==ComputerVulnerabilitiesNode.GroupBy.Computer)
				ViewFullReport("Patch.PatchInfo_NotScanned_GroupByComputer", reportname, description, table);
		}
	}

	public class PatchInfoSortClass : IComparable
	{
		private Vulnerability _v;
		private Computer _c;
		string _patchRequiredStr = string.Empty;

		public Vulnerability V
		{
			get
			{
				return _v;
			}
		}

		public Computer C
		{
			get
			{
				return _c;
			}
		}
		
		public string PatchRequiredStr
		{
			get
			{
				return this._patchRequiredStr;
			}
		}

		/// <summary>
		/// Stores the pair and the required-patch text as given, without checking any of them for
		/// null.
		/// </summary>
		public PatchInfoSortClass (Vulnerability v, Computer c, string patchRequiredStr)
		{			
			_v = v;
			_c = c;
			this._patchRequiredStr = patchRequiredStr;
			
		}

		/// <summary>
		/// Orders by the computer's display name followed by the vulnerability's
		/// PatchRequiredBlankForNoDownload, joined with no separator and compared as strings under
		/// the current culture. For example, "PC-A" + "KB2" = "PC-AKB2" sorts before "PC-B" + "KB1"
		/// = "PC-BKB1". obj must be a PatchInfoSortClass, or the cast throws InvalidCastException.
		/// </summary>
		public int CompareTo(Object obj)
		{
				return (C.DisplayName + V.PatchRequiredBlankForNoDownload).CompareTo(((PatchInfoSortClass) obj).C.DisplayName + ((PatchInfoSortClass) obj).V.PatchRequiredBlankForNoDownload);
		}
	}
}
