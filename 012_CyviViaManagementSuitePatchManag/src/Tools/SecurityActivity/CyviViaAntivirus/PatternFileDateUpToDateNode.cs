/*
 * Lists computers running the listed antivirus products whose definition publish date is on or
 * after the shared minimum pattern file date. The label pairs a resource text with a count from
 * chart data, set at construction and refreshed before each list display.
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
	public class PatternFileDateUpToDateNode : PatternFileDateNode
	{
        private const string ColumnSettingsNameOfPatternFileDateUpToDateDate = "PatternFileDateUpToDateNode";

		public PatternFileDateUpToDateNode()
		{
			Text = TextString;
            ImageIndex = (int)PatchManagementImages.PatternFilesUpToDate;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfPatternFileDateUpToDateDate;
		}

        /// <summary>
        /// Display the count in the tree node.
        /// </summary>
        private string TextString
        {
            get
            {
                // For example, a count of 7 gives the resource text followed by (7).
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.PatternFileDates.UpToDate"), GetCount());
            }
        }

        /// <summary>
        /// Set the new text when done loading.
        /// </summary>
        /// <param name="items"></param>
        protected override void OnShowListItems(ArrayList items)
        {
            Text = TextString;
            base.OnShowListItems(items);
        }

        /// <summary>
        /// The count comes from its own chart-data query, not from the items being shown.
        /// </summary>
        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetPatternFilesUpToDateCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                string minDate = MinimumPatternFileDate;
                // Using >= includes the threshold date itself. The out-of-date sibling uses <, so
                // the two filters split the known dates without overlap.
                return string.Format("\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\" IN (\"CyviVia Antivirus\", \"Quamenia Antivirus\") AND \"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\" >= \"{0}\"", minDate);
            }
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetPatternFilesUpToDateTable();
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
