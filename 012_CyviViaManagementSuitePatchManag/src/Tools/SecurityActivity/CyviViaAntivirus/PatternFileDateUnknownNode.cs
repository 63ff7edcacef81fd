/*
 * Lists computers running the listed antivirus products for which no definition publish date
 * exists. It inherits the pattern file column set without the date column. Its label count is read
 * from chart data at construction and each time its list items are shown.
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
	public class PatternFileDateUnknownNode : PatternFileDateNode
	{
        private const string ColumnSettingsNameOfPatternFileDateUnknown = "PatternFileDateUnknownNode";

		public PatternFileDateUnknownNode()
		{
			// The count query runs during construction.
			Text = TextString;
			ImageIndex = (int) PatchManagementImages.PatternFilesUnknown;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfPatternFileDateUnknown;
		}

        private string TextString
        {
            get
            {
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.PatternFileDates.Unknown"), GetCount());
            }
        }

        protected override void OnShowListItems(ArrayList items)
        {
            // Refreshes the label count before the base shows the items.
            Text = TextString;
            base.OnShowListItems(items);
        }

        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetPatternFilesUnknownCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                // Uses NOT Exists on the publish date rather than a comparison, so this filter
                // needs no threshold.
                return  "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\" IN (\"CyviVia Antivirus\", \"Quamenia Antivirus\") AND \"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\" NOT Exists";
            }
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetPatternFilesUnknownTable();
        }

        public override string Title
        {
            get
            {
                return PatchBiz.PatchResources.GetString("TreeNode.PatternFileDates");
            }
        }

        /// <summary>
        /// Only selects and focuses this node; the row and column are not used.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;
            TreeView.Focus();
            return true;
        }
    }
}
