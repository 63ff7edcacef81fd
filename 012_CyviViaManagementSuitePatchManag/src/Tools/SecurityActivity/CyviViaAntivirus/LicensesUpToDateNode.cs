/*
 * Lists computers running the listed antivirus products whose license expiration date is on or
 * after the shared minimum expiration date. The label shows a count from chart data, fetched at
 * construction and refreshed before each list display.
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
    public class LicensesUpToDateNode : LicensesNode
	{
        private const string ColumnSettingsNameOfPatternFileDateUpToDateDate = "LicensesUpToDateNode";

		public LicensesUpToDateNode()
		{
			Text = TextString;
			ImageIndex = (int) PatchManagementImages.LicensesUpToDate;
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
                // For example, with a count of 12 the text is the resource label followed by (12).
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.Licenses.UpToDate"), GetCount());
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
        /// The count comes from its own chart-data query rather than from the items passed to
        /// OnShowListItems.
        /// </summary>
        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetLicensesUpToDateCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                string minDate = MinimumExpirationDate;
                // Using >= makes the threshold date itself count as up to date; the out-of-date
                // node uses < for the earlier dates.
                return string.Format("\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\" IN (\"CyviVia Antivirus\", \"Quamenia Antivirus\") AND \"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Expiration Date\" >= \"{0}\"", minDate);
            }
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetLicensesUpToDateTable();
        }

        public override string Title
        {
            get
            {
                return PatchBiz.PatchResources.GetString("TreeNode.Licenses");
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
