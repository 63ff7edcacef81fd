/*
 * Lists computers running the listed antivirus products that have no license expiration date
 * recorded. Unlike its siblings, its filter embeds a subquery against the antivirus table instead
 * of comparing attributes. Its inherited column set has only device name and OS name. The label
 * count is read from chart data when the node is created and again each time its list items are
 * shown.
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
	public class LicensesUnknownNode : LicensesNode
	{
        private const string ColumnSettingsNameOfPatternFileDateUnknown = "LicensesUnknownNode";

		public LicensesUnknownNode()
		{
			// The count query runs while the node is being constructed.
			Text = TextString;
			ImageIndex = (int) PatchManagementImages.LicensesUnknown;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfPatternFileDateUnknown;
		}

        private string TextString
        {
            get
            {
                return string.Format("{0} ({1})", PatchBiz.PatchResources.GetString("TreeNode.Licenses.Unknown"), GetCount());
            }
        }

        protected override void OnShowListItems(ArrayList items)
        {
            Text = TextString;
            base.OnShowListItems(items);
        }

        public int GetCount()
        {
            int count = PatchBiz.Charts.ChartData.GetLicensesUnknownCount();
            return count;
        }

        protected override string Filter
        {
            get
            {
                // Selects computers by ID from antivirus rows whose LicenseExpirationDate is NULL.
                // The product names use single quotes because this part is SQL embedded in the
                // filter.
                return "\"Computer\".\"id\" in (select Computer_Idn from antivirus where ProductName IN ('CyviVia Antivirus', 'Quamenia Antivirus') AND LicenseExpirationDate is NULL)";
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
                return PatchBiz.PatchResources.GetString("TreeNode.Licenses");
            }
        }

        /// <summary>
        /// Only selects and focuses this node; the row and column are ignored.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;
            TreeView.Focus();
            return true;
        }
    }
}
