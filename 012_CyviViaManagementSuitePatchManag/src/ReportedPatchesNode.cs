/*
 * Lists, under one tree node, the vulnerabilities reported through application monitoring,
 * narrowed to bad, good or all reports by the filter manager. The constructor registers the node
 * on the current PatchForm and fixes its image and title. Each time the list is shown,
 * OnShowListItems rebuilds the warning controls, the filter toolbar and the items.
 * OnInitializeColumns defines the columns those items fill.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.ApplicationMonitor;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ReportedPatchesNode : VulnerabilityNode
    {
        /// <summary>
        /// Holds the bad, good or all choice that OnShowListItems reads. One manager is made per
        /// node and kept for the node's lifetime.
        /// </summary>
        private ApplicationMonitor.ReportedPatchesFilterManager filterManager;

        //ctor
        public ReportedPatchesNode(VulnerabilityType type)
        {
            filterManager = new ReportedPatchesFilterManager();
            // Registers this node as the form's reported-patches node, so a node built later
            // replaces this one. PatchForm.CurrentInstance must already be set or this line
            // throws.
            PatchForm.CurrentInstance.ReportedPatchesNode = this;
            _type = type;
            // Image and title are set only here. The title uses the filtered wording when
            // GlobalBiz.CurrentFilterIdn is above zero, so a later filter change does not retitle
            // this node.
            this.ImageIndex = this.SelectedImageIndex = (int)PatchManagementImages.ReportedPatches;

            //if filter is applied, name the node differently
            this.Text = GlobalBiz.CurrentFilterIdn > 0 ? PatchResources.GetString("ReportedPatchesNodeFiltered") : PatchResources.GetString("ReportedPatchesRootNode");
        }

        protected override void OnShowListItems(ArrayList items)
        {
            // The passed list is emptied before refilling, and the warning and filter controls are
            // attached again on every show.
            items.Clear();

            //add warning message
            AppmonWarningMessage.Instance.SetUpToolControls(this.TreeListControl);

            //set up filters
            filterManager.SetUpToolBar(this.TreeListControl);

            List<ReportedVulnerabilityStats> reportedPatchesList;

            // All three queries pass the same remediating-fix status id, the node's type and an
            // empty string; only the chosen method differs. Any choice other than Bad or Good
            // falls back to all reports.
            if (filterManager.DisplayedPatchesType == ReportedPatchesFilterManager.ReportedPatchesType.Bad)
            {
                reportedPatchesList = ReportedVulnerabilityStats.GetBadReportedVulnerabilities(Vulnerability.Statuses.ApplicationsRemediatingFixId, _type, "");
            }
            else if (filterManager.DisplayedPatchesType == ReportedPatchesFilterManager.ReportedPatchesType.Good)
            {
                reportedPatchesList = ReportedVulnerabilityStats.GetGoodReportedVulnerabilities(Vulnerability.Statuses.ApplicationsRemediatingFixId, _type, "");
            }
            else
            {
                reportedPatchesList = ReportedVulnerabilityStats.GetAllReportedVulnerabilities(Vulnerability.Statuses.ApplicationsRemediatingFixId, _type, "");
            }

            // A null result leaves the list empty; otherwise each stats row becomes one list node.
            if (reportedPatchesList != null)
            {
                foreach (ReportedVulnerabilityStats vulnerabilityStats in reportedPatchesList)
                {
                    items.Add(new ReportedPatchesListNode(vulnerabilityStats, false));
                }
            }
        }

        /// <summary>
        /// Adds nineteen columns in display order, each with a key, a localized header and a width.
        /// The Severity and publish date columns also pass a second name before the header.
        /// </summary>
        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Vul_ID", PatchResources.GetString("ColumnHeader.VulID"), 120);
            listView.Columns.Add("Title", PatchResources.GetString("ColumnHeader.VulTitle"), 250);
            listView.Columns.Add("Vendor", PatchResources.GetString("ColumnHeader.Vendor"), 170);
            listView.Columns.Add("NoOfBadReports", PatchResources.GetString("ColumnHeader.NoOfBadReports"), 125);
            listView.Columns.Add("NoOfGoodReports", PatchResources.GetString("ColumnHeader.NoOfGoodReports"), 125);
            listView.Columns.Add("GoodPatchRatio", PatchResources.GetString("ColumnHeader.GoodPatchRatio"), 125);
            listView.Columns.Add("BadPatchRatio", PatchResources.GetString("ColumnHeader.BadPatchRatio"), 125);
            listView.Columns.Add("TotalDevices", PatchResources.GetString("ColumnHeader.TotalDevices"), 125);
            listView.Columns.Add("FirstReportDate", PatchResources.GetString("ColumnHeader.FirstReportDate"), 125);
            listView.Columns.Add("LastReportDate", PatchResources.GetString("ColumnHeader.LastReportDate"), 125);
            listView.Columns.Add("Scanned", PatchResources.GetString("ColumnHeader.Scanned"), 70);
            listView.Columns.Add("Detected", PatchResources.GetString("ColumnHeader.Detected"), 70);
            listView.Columns.Add("Repaired", PatchResources.GetString("ColumnHeader.Repaired"), 70);
            listView.Columns.Add("RepairFailures", PatchResources.GetString("ColumnHeader.RepairFailures"), 70);
            listView.Columns.Add("SeverityType", PatchResources.GetString("ColumnHeader.SeverityType"), 110);
            listView.Columns.Add("SeverityAsImageIndexAndString", "SeverityCode", PatchResources.GetString("ColumnHeader.Severity"), 85);
            listView.Columns.Add("PublishDateNoTime", "PublishDateNoTimeSort", PatchResources.GetString("ColumnHeader.PublishDateNoTime"), 90);
            listView.Columns.Add("CVE_ID", PatchResources.GetString("ColumnHeader.CVE_ID"), 100);
            listView.Columns.Add("SupercedesOthersAsString", PatchResources.GetString("ColumnHeader.ReplacesOthers"), 60);
        }

        /// <summary>
        /// Fixed to true for this node, so the import option is hidden.
        /// </summary>
        public override bool HideImportMenuOption => true;
    }
}
