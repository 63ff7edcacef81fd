/*
 * Builds the tree node that lists each virus found in antivirus history during the selected date
 * range, with the number of distinct devices on which it was seen. When the node is shown,
 * OnShowListItems runs one grouped SQL query through GetVirusesWithRecentAVActivity. That query is
 * narrowed by the current date filter and, for scoped users, by their scopes. Rows become
 * PatchBiz.Virus objects and are converted for the UI before being added to the list. Chart data
 * and titles come from the same date filter and the user's scope. A double-click in a report
 * returns focus to the matching list row.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Tree node for navigating to RecentAVActivityByVirusNode from the tree
	/// </summary>
	public class AVActivityByVirusNode : DateFilteredNode
	{
		#region Constructors
		/// <summary>
		/// Tags the node as antivirus activity and uses the same icon for its normal and selected
		/// states.
		/// </summary>
		public AVActivityByVirusNode() : base()
		{
			this.Type = PatchBiz.SecurityActivity.SecurityActivityType.AntiVirus;
			this.Text = PatchResources.GetString("TreeNode.RecentAVActivityByVirus");
			this.ImageIndex = (int)PatchManagementImages.AntiVirus;
			this.SelectedImageIndex = this.ImageIndex;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// allow the node to be opened in a full report window
		/// </summary>
		public override bool CanViewAsReport
		{
			get { return true; }
		}
		#endregion

		#region ListView columns
		/// <summary>
		/// The first column holds the virus name and the second holds its device count;
		/// OnShowListItems sorts on the second column by its index.
		/// </summary>
		protected override void OnInitializeColumns()
		{
			_columns.Add("Name", PatchResources.GetString("ColumnHeader.Virus"), 195);
			_columns.Add("NumComputers", PatchResources.GetString("ColumnHeader.NumberOfDevices"), 100);
		}
		#endregion

		/// <summary>
		/// Get SQL by which AV antivirus activity for all viruses is requested.
		/// </summary>
		[Obsolete("QRS: This string now requires a parameter, so I removed it in case someone else thinks it still works")]
		public string GetSql()
		{
			// This method throws in every case, so callers must use GetVirusesWithRecentAVActivity
			// instead.
			throw new Exception("QRS: This string now requires a parameter, so I removed it in case someone else thinks it still works");
		}

		/// <summary>
		/// Gets list of viruses with recent antivirus activity
		/// </summary>
		/// <returns>ArrayList</returns>
        public ArrayList GetVirusesWithRecentAVActivity()
        {

            ArrayList al = new ArrayList();
            CyviViaDatabase db = DBCache.db;
            string scopeclause = "";
            // The scope join is added only when a logged-in user lacks access to all scopes, so
            // users who can see everything get an unjoined query.
            if (Global.MainForm != null && Global.MainForm.User != null && !Global.MainForm.User.Scopes.HasAll)
            {
                scopeclause = string.Format("AND ph.Computer_Idn = sc.Computer_Idn AND sc.Scope_Idn {0}", Global.MainForm.User.Scopes.InScopeClause);
            }

            // Placeholders: {0} is the extra FROM table, {1} the scope clause, {2} the date filter
            // and {3} the non-empty test on Patch. The date filter's ? markers come before
            // "ph.Type = ?", which is why the parameters below list the date values first.
            string sql = "SELECT distinct ph.Patch as Virus, \r\n                        count(distinct(ph.Computer_Idn)) as NumComputers \r\n                      FROM PatchHistory ph, Computer c {0} \r\n                      WHERE {2} AND ph.Computer_Idn = c.Computer_Idn AND ph.Type = ? AND ph.Patch {3} {1}\r\n                      GROUP BY ph.Patch";
            // For example, a scoped user on SQL Server gets ", ScopeComputer sc" plus the scope
            // clause and "ph.Patch <> ''". On Oracle the test becomes "is not null", because
            // Oracle stores empty strings as null.
            sql = string.Format(sql, scopeclause.Length == 0 ? "" : ", ScopeComputer sc", scopeclause, DateFilter.PatchHistoryDateFilter("ph"), DBCache.db.IsOracle ? "is not null" : "<> ''");
            if (sql != null)
            {
                ArrayList parameters = new ArrayList();
                parameters.AddRange(DateFilter.ParametersX);
                parameters.Add((int)VulnerabilityType.AntiVirus);
                DataTable dtVirusesWithRA = db.ExecuteDataTableP(sql, parameters.ToArray());
                if (dtVirusesWithRA != null)
                {
                    // Each row is one virus, because the query groups by ph.Patch. Reading stops
                    // at the HipsActivityMaxEntries setting, or 5000 when it is unset, so 7000
                    // viruses would show only the first 5000.
                    int pbhLimit = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
                    int i = 0;
                    foreach (DataRow dr in dtVirusesWithRA.Rows)
                    {
                        PatchBiz.Virus virus = new PatchBiz.Virus(dr);
                        al.Add(virus);
                        i++;
                        if (i >= pbhLimit)
                        {
                            break;
                        }
                    }
                }
            }
            if (al != null)
            {
                al = Virus.ConvertBizToUI(al);
            }


            return al;
        }

        #region Tree users override
        /// <summary>
        /// The list shows the most widespread viruses first because it sorts descending on column
        /// 1, the device count.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
		{
			items.AddRange(GetVirusesWithRecentAVActivity());
			//set the listview's small imagelist so virus items will have the correct icon
			ListView.SmallImageList = SmallImageList;
			ListView.SortColumn = 1;
			ListView.SortAscending = false;
		}
		#endregion

		#region Chart Data: used by several chart types
		
		public override DataTable GetChartData()
		{
			return DateFilter.GetMostActiveVirusesRecent();
		}
		
		#endregion

		/// <summary>
		/// The subtitle names the allowed scopes for a scoped user and all devices otherwise,
		/// matching the scope filtering in the query.
		/// </summary>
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
			get { return PatchResources.GetString("ChartTitle.MostActiveViruses"); }
		}
        /// <summary>
        /// This selects this node, then selects, focuses and scrolls to the first list item whose
        /// text equals the row's ItemName. It returns true whether or not a match was found.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            //Overrode the behavior when the user double clicked a row.
            //Behavior should be to select the virus name that was double-clicked from the report
            //within the treenode
            TreeView.SelectedNode = this;
            if (rh != null)
            {
                string name = rh.GetString("ItemName");
                foreach (WinConsoleListViewItem lvi in ListView.Items)
                {
                    if (lvi.Text.Equals(name))
                    {
                        ((ListViewItem)lvi).Selected = true;
                        ((ListViewItem)lvi).Focused = true;
                        ListView.EnsureVisible(lvi.Index);
                        ((Control)ListView).Focus();
                        break;
                    }

                }
            }
            return true;
        }
	}
}
