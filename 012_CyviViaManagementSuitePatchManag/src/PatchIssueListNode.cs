/*
 * Shows a vulnerability with an optional impact value and adds a context menu item that opens the
 * detailed report form for it. Impact is looked up as a localized string keyed by the PatchImpact
 * type name and the enum member name.
 */
using System;
using WinConsoleContextMenu = CyviVia.ManagementSuite.WinConsole.WinConsoleContextMenu;
using PatchSummaryReport = CyviVia.ManagementSuite.PatchManagement.PatchSummaryReport;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class PatchIssueListNode : PatchBiz.Vulnerability
    {
        /// <summary>
        /// Null impact gives null; otherwise the key is "PatchImpact." followed by the enum member
        /// name of the stored value.
        /// </summary>
        public string Impact =>
            _impact == null
                ? null
                : PatchBiz.PatchResources.GetString(
                    $"{typeof(PatchBiz.AppMonitorShared.PatchImpact).Name}.{Enum.GetName(typeof(PatchBiz.AppMonitorShared.PatchImpact), _impact.Value)}");

        private int? _impact;

        public PatchIssueListNode(PatchBiz.Vulnerability vulnerability, int? impact = null) : base(vulnerability)
        {
            _impact = impact;
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            menu.Add(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.AffectedApps"), HandleAffectedAppsClick);
            base.OnShowContextMenu(menu);
        }

        /// <summary>
        /// The form receives the vulnerability ID, language and patch-required value, in that
        /// order.
        /// </summary>
        private void HandleAffectedAppsClick(object sender, EventArgs e)
        {
            PatchSummaryReport.ListViewFormManager.OpenForm<PatchSummaryReport.DetailedReportForm>(new List<object> { Vul_ID, Lang, PatchRequired });
        }
    }
}
