/*
 * Presents a tree node that lists computers with recent antivirus definition activity. Only
 * machines that have a display name and report one of the listed antivirus product names are
 * included. Rows come from the PatchHistory table: the parent class builds the base query, and
 * this node narrows it with its date filter. Column definitions are taken once from the list view
 * after the saved column settings are loaded, and are then cached. Double-clicking a chart row
 * selects this node and then the matching computer in its list.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class AVActivityByComputerNode : DateFilteredByComputerNode
	{
        /// <summary>
        /// Built on the first read of CustomColumnStructArray and reused afterwards, so later
        /// changes to the list view columns are not picked up here.
        /// </summary>
        private CustomColumnStruct[] customColumnStructArray;

		public AVActivityByComputerNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.AntivirusDefinition;
            Text = PatchBiz.PatchResources.GetString("TreeNode.RecentAVActivityByComputer");
			ImageIndex = (int) PatchManagementImages.ComputerRecentVulnerable;
			SelectedImageIndex = ImageIndex;
            ColumnSettingsName = "RecentlyScanned";
			// Each product name appears in two letter-case spellings, written as separate equality
			// tests joined by OR.
			Filter = "\"Computer\".\"Display Name\" Exists AND (\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CYVIVIA Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CyviVia Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"Quamenia Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"QUAMENIA Antivirus\")";
		}

		protected override string TableName
		{
			get { return "PatchHistory"; }
		}

        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                if (customColumnStructArray == null)
                {
                    // Loads the saved column layout into ListView first, because the array below
                    // is sized and filled from the columns this call leaves behind.
                    VulnerableComputersForm.ReloadContentsPrep(ColumnSettingsName, ListView, ColumnBnfs, Qualifiers, false, VulnerabilityType.Antivirus);

                    customColumnStructArray = new CustomColumnStruct[(ListView.Columns as ICollection).Count];

                    for (int i = 0; i < (ListView.Columns as ICollection).Count; ++i)
                    {
                        WinConsoleColumnHeader columnHeader = ListView.Columns[i];

                        if (null != columnHeader)
                        {
                            // Each entry keeps the header text, the header's first field and its
                            // column position i. A null header leaves its slot null.
                            customColumnStructArray[i] = new CustomColumnStruct(
                                columnHeader.Text,
                                columnHeader.Fields[0],
                                i);
                        }
                    }
                }

                return customColumnStructArray;
            }
        }

        protected override String GetSQL()
        {
            string sql = base.GetSQL();
            // Appends the date-range restriction to the base query, using the alias ph for the
            // patch history table.
            sql = InvisibleTreeListNodeWithDalColumnSelector.AddPatchHistoryFilterToDalQuery(sql, DateFilter.PatchHistoryDateFilter("ph"));
            return sql;
		}

        public override DataTable GetChartData()
		{
			return DateFilter.GetMostAVActiveComputersRecent();
		}

		public override string SubTitle
		{
			get
			{
                if (Scope2.IsCurrentUserScoped())
                {
                    return PatchResources2.AllowedScopes;
                }
                else
                {
                    return DataStrings.Global_AllDevices;
                }
			}
		}

		public override string Title
		{
            get { return PatchResources.GetString("ChartTitle.MostActiveComputersRecent"); }
		}

        public override bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;

            if (rh != null)
            {
                // A row without Computer_Idn yields 0, which matches no list item unless some tree
                // node has ID 0.
                int computerID = rh.GetInt("Computer_Idn", 0);

                // Linear search that stops at the first item whose tree node ID equals the row's
                // computer, then selects it, focuses it and scrolls it into view.
                foreach (WinConsoleListViewItem item in ListView.Items)
                {
                    if (item.TreeNode.ID == computerID)
                    {
                        ((ListViewItem)item).Selected = true;
                        ((ListViewItem)item).Focused  = true;

                        ListView.EnsureVisible(((ListViewItem)item).Index);
                        ListView.Focus();

                        break;
                    }
                }
            }

            // Always reports the double-click as handled, whether or not a matching item was
            // found.
            return true;
        }
	}
}
