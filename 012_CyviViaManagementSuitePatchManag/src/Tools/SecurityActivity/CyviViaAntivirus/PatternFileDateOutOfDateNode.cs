/*
 * Lists computers running the listed antivirus products whose definition publish date is before
 * the shared minimum pattern file date. The tree label shows a count from chart data, first at
 * construction and again whenever the list items are shown.
 */
using System.Collections;
using System.Windows.Forms;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using CyviVia.ManagementSuite.WinConsole;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class PatternFileDateOutOfDateNode : PatternFileDateNode
	{
        private const string ColumnSettingsNameOfPatternFileDateOutOfDate = "PatternFileDateOutOfDateNode";

		public PatternFileDateOutOfDateNode()
		{
			// Runs the count query while the node is being built.
			Text = TextString;
            ImageIndex = (int)PatchManagementImages.PatternFilesOutOfDate;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfPatternFileDateOutOfDate;
		}

        private string TextString
        {
            get
            {
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.PatternFileDates.OutOfDate"), GetCount());
            }
        }

        protected override void OnShowListItems(ArrayList items)
        {
            // Updates the label before the base shows the items. The count is a separate
            // chart-data query, not the number of items.
            Text = TextString;
            base.OnShowListItems(items);
        }

        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetPatternFilesOutOfDateCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                string minDate = MinimumPatternFileDate;
                // Strict less-than, so a definition published exactly on the threshold date is
                // listed by the up-to-date node instead.
                return string.Format("\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\" IN (\"CyviVia Antivirus\", \"Quamenia Antivirus\") AND \"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\" < \"{0}\"", minDate);
            }
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetPatternFilesOutOfDateTable();
        }

        public override string Title
        {
            get
            {
                return PatchBiz.PatchResources.GetString("TreeNode.PatternFileDates");
            }
        }

        /// <summary>
        /// Ignores the row; it selects and focuses this node and returns true.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;
            TreeView.Focus();
            return true;
        }
    }
}
