/*
 * Lists computers running the listed antivirus products whose license expiration date is earlier
 * than the shared minimum expiration date. Its tree label carries a count taken from chart data.
 * The count is set when the node is created and refreshed each time its list items are shown.
 */
using System.Collections;
using System.Windows.Forms;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using CyviVia.ManagementSuite.WinConsole;
using System.Data;
using CyviVia.ManagementSuite.Data;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class LicensesOutOfDateNode : LicensesNode
	{
        private const string ColumnSettingsNameOfPatternFileDateOutOfDate = "LicensesOutOfDateNode";

		public LicensesOutOfDateNode()
		{
			// Queries the count during construction, so building the node already runs a
			// chart-data query.
			Text = TextString;
            ImageIndex = (int)PatchManagementImages.LicensesOutOfDate;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfPatternFileDateOutOfDate;
		}

        private string TextString
        {
            get
            {
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.Licenses.OutOfDate"), GetCount());
            }
        }

        protected override void OnShowListItems(ArrayList items)
        {
            // Refreshes the label before the base fills the list. The count comes from a separate
            // query, not from items.Count.
            Text = TextString;
            base.OnShowListItems(items);
        }

        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetLicensesOutOfDateCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                string minDate = MinimumExpirationDate;
                // Strict less-than, so a license expiring exactly on the threshold falls under the
                // up-to-date node's >= filter instead.
                return string.Format("\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\" IN (\"CyviVia Antivirus\", \"Quamenia Antivirus\") AND \"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Expiration Date\" < \"{0}\"", minDate);
            }
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetLicensesOutOfDateTable();
        }

        public override string SubTitle
        {
            get
            {
                return "";
            }
        }

        public override string Title
        {
            get
            {
                return PatchBiz.PatchResources.GetString("TreeNode.Licenses");
            }
        }

        /// <summary>
        /// Ignores the row and column: it only selects and focuses this node, and always returns
        /// true.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;
            TreeView.Focus();
            return true;
        }
    }
}
