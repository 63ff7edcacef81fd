/*
 * A patch console tree node that lists broken applications, fetching either the normal set or the
 * full set depending on a static mode flag. Each listing groups the fetched records by product,
 * company, version and description, and turns each group into one child report node that carries
 * its affected machines. The context menu shows only the option for the other mode. Choosing it
 * flips the flag and refreshes the patch form, so the next listing uses the other query.
 */
using System.Collections;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.ApplicationMonitor;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.WinConsole;
using static CyviVia.ManagementSuite.PatchBiz.PatchResources;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class PatchIssuesReportNode : CyviVia.ManagementSuite.WinConsole.TreeListNode
    {
        /// <summary>
        /// The label is picked from the static flag here, and this class sets Text nowhere else.
        /// </summary>
        public PatchIssuesReportNode()
        {
            this.ImageIndex = this.SelectedImageIndex = 169;
            if (!ShowAllBrokenApps)
                this.Text = GetString("SecurityActivity.PatchIssueReportRootNode");
            else
                this.Text = GetString("SecurityActivity.PatchIssueReportRootNodeAll");
        }
        /// <summary>
        /// The list is cleared first so a refresh does not append duplicates. The warning tool
        /// controls are set up before the query runs.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
        {
            items.Clear();
            AppmonWarningMessage.Instance.SetUpToolControls(TreeListControl);
            var issuesReport = (ShowAllBrokenApps) ? PatchBiz.Vulnerability.GetAllBrokenApplications() : PatchBiz.Vulnerability.GetBrokenApplications();

            // The key is an anonymous type, so it compares by value. For example, three records
            // that share all four fields on different machines become one row holding three
            // AffectedMachine entries, with the first record used as the row's data. A record that
            // differs only in Version gets its own row.
            var list = issuesReport
                .GroupBy(p => new { p.ProductName, p.CompanyName, p.Version, p.Description });
            list.ForEach(q =>
            {
                items.Add(
                    new ReportedPatchReportNode(q.FirstOrDefault(), CyviVia.ManagementSuite.Data.VulnerabilityType.None, q.Select(m => new AffectedMachine(m)).ToList())
                );
            });
        }
        protected override void OnInitializeColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleListView listView)
        {
            listView.Columns.Add(new string[] { "ProductName" }, GetString("ColumnHeader.ProductName"), 350);
            listView.Columns.Add(new string[] { "CompanyName" }, GetString("ColumnHeader.CompanyName"), 125);
            listView.Columns.Add(new string[] { "Version" }, GetString("ColumnHeader.Version"), 100);
            listView.Columns.Add(new string[] { "Description" }, GetString("ColumnHeader.Description"), 350);
            listView.Columns.Add(new string[] { "MachinesCount" }, GetString("ColumnHeader.Count"), 100);
        }

        public override bool HideImportMenuOption
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only the option for the mode that is not active is added, so the menu works as a toggle.
        /// Base items are added after it.
        /// </summary>
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            if (!PatchIssuesReportNode.ShowAllBrokenApps)
            {
                menu.Add(GetMenuString("SecurityActivity.ShowAllBrokenApps"), new System.EventHandler(HandleShowAllBrokenApps));
            }
            else
            {
                menu.Add(GetMenuString("SecurityActivity.ShowBrokenApps"), new System.EventHandler(HandleShowBrokenApps));
            }
            base.OnShowContextMenu(menu);
        }

        /// <summary>
        /// The flag is set before the refresh so the reload queries with the new mode.
        /// </summary>
        private void HandleShowBrokenApps(object sender, System.EventArgs e)
        {
            PatchIssuesReportNode.ShowAllBrokenApps = false;
            PatchForm.CurrentInstance.Refresh();
        }

        private void HandleShowAllBrokenApps(object sender, System.EventArgs e)
        {
            PatchIssuesReportNode.ShowAllBrokenApps = true;
            PatchForm.CurrentInstance.Refresh();
        }
        /// <summary>
        /// Static, so every instance and every refresh share one mode for the application's
        /// lifetime. Only this class can change it, and it starts in the normal mode.
        /// </summary>
        public static bool ShowAllBrokenApps { get; private set; } = false;
    }
}
