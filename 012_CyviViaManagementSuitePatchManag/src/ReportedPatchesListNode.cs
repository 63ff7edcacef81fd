/*
 * A tree node for a reported vulnerability that wraps one set of aggregated report statistics and
 * exposes them as display strings. The base vulnerability is built from the definition inside
 * those stats. Its context menu opens a detailed report form for this vulnerability. When that
 * form closes, the reported-patches node on the patch form is refreshed.
 */
using CyviVia.ManagementSuite.WinConsole;
using static CyviVia.ManagementSuite.PatchBiz.PatchResources;
using Quamenia.ManagementSuite.Telemetry;
using static Quamenia.ManagementSuite.Telemetry.Telemetry;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PatchManagement.PatchSummaryReport;
using System.Windows.Forms;
namespace CyviVia.ManagementSuite.PatchManagement
{
    using CyviVia.ManagementSuite.PatchBiz;

    public class ReportedPatchesListNode : Vulnerability
    {
        private ReportedVulnerabilityStats _aggregatedStats;
        public ReportedPatchesListNode(ReportedVulnerabilityStats vulStats, bool isGoodApp = true)
            : base(vulStats.VulDefinition)
        {
            _aggregatedStats = vulStats;
        }
        public string GoodPatchRatio
        {
            // The float cast makes the division fractional. For example, 3 good of 12 total gives
            // 3*100/12 = 25, shown as " 25.00% " with its padding spaces. A TotalDevices of zero
            // gives a float infinity or NaN rather than an exception.
            get { return string.Format(" {0:0.00}% ", ((float)_aggregatedStats.NoOfGoodReportingDevices * 100 / _aggregatedStats.TotalDevices)); }
        }
        public string BadPatchRatio
        {
            get { return string.Format(" {0:0.00}% ", ((float)_aggregatedStats.NoOfBadReportingDevices * 100 / _aggregatedStats.TotalDevices)); }
        }
        public string NoOfGoodReports
        {
            get { return _aggregatedStats.NoOfGoodReports.ToString(); }
        }
        public string NoOfBadReports
        {
            get { return _aggregatedStats.NoOfBadReports.ToString(); }
        }
        public string TotalDevices
        {
            get { return _aggregatedStats.TotalDevices.ToString(); }
        }
        public string LastReportDate
        {
            get { return _aggregatedStats.LastReportDate.ToString(); }
        }
        public string FirstReportDate
        {
            get { return _aggregatedStats.FirstReportDate.ToString(); }
        }

        /// <summary>
        /// Unlike the other values, this one comes from the definition's trend info, not the
        /// aggregated counts, and it stays an int.
        /// </summary>
        public int Repaired
        {
            get { return _aggregatedStats.VulDefinition.PatchTrendInfo.Repaired; }
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            menu.Add(GetMenuString("SecurityActivity.ShowDetailedReport"), new System.EventHandler(ShowDetailedReport));
            base.OnShowContextMenu(menu);
        }
        private void ShowDetailedReport(object sender, System.EventArgs e)
        {

            //To open new form    
            var dform = ListViewFormManager.OpenForm<DetailedReportForm>(new List<object>() { this.Vul_ID, this.Lang, this.PatchRequired });
            // Subscribing here ties the refresh to this node's handler for each form it opens.
            dform.FormClosed += dform_FormClosed;
            // Patch Summary 
            Telemetry.TrackEvent(Component.CVE, Functionality.Patch_Summary, FunctionalityAction.Show_Details);
        }

        /// <summary>
        /// Runs however the form was closed and reloads the whole reported-patches node, not just
        /// this item.
        /// </summary>
        void dform_FormClosed(object sender, FormClosedEventArgs e)
        {
            PatchForm.CurrentInstance.ReportedPatchesNode.Refresh();
        }
    }
}
