/*
 * Tree node listing monitored-directory changes, meaning the endpoint-security actions with code
 * 130; it filters and charts on that code. It defines four columns and replaces the English words
 * in each row's change text with localized ones before wrapping the row. GetSQL edits the base SQL
 * so the modification table joins the action table and its row ID is selected.
 */
using System.Collections;
using System.Data;
using System.Web;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Text;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	public class MonitoredDirectoryModification : RecentEPSActivityNode
	{
		public MonitoredDirectoryModification()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.Hips7;
			
			Text = PatchResources.GetString("HIPS_Node.MonitoredDirectoryModification");
			ImageIndex = 111;
			SelectedImageIndex = ImageIndex;
			this.ColumnSettingsName = "";

			Filter = string.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})", 130);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			ListView.IsAgentList = false;
			base.OnShowListItems(items);
		}

		protected override CustomColumnStruct[] CustomColumnStructArray
		{
			get
			{
				// BuildComputer reads the change text at row index 2, which matches the third
				// entry here.
				return new CustomColumnStruct[] 
					{
						new CustomColumnStruct(Resources.GetString("ColumnHeader.DeviceName"), Database.Bnf.Computer.DeviceName, 0),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.MonitoredDir"), SecurityAction.MonitoredDirBnf, 1),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.MonitoredDirInfo"), SecurityAction.MonitoredDirModifiedInfoBnf, 2),
						new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionDate"), SecurityAction.ActionDateBnf, 3)
					};
			}
		}


		protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
		{
			// The English keywords are replaced in the order Add, Delete, Modify. The result is
			// written back into the row so the list shows the localized text.
			string modifyInfo = (string)row.ItemArray[2];
			modifyInfo = modifyInfo.Replace("Add", PatchResources2.String_Add);
			modifyInfo = modifyInfo.Replace("Delete", PatchResources2.String_Delete);
			modifyInfo = modifyInfo.Replace("Modify", PatchResources2.String_Modify);
			row[2] = modifyInfo;
			return new MonitoredDirModification(row, columnBnfs);
		}

		protected override string GetSQL()
		{
			string sql = base.GetSQL();
			string smdm = GetTableAlias("SAMonitoredDirModi", sql);
			string sa = GetTableAlias("SecurityAction", sql);

			// The SQL is returned unchanged only when both aliases are missing.
			if (smdm == null && sa == null)
			{
				return sql;
			}

			// Replace the join of the Computer table
			string oldColThatJoinsComputers = string.Format(" A0.Computer_Idn = {0}.Computer_Idn", smdm);
			// Turns the modification table's join on A0's computer ID into a join with the action
			// table on both action ID and computer ID.
			string newColThatJoinsComputers = string.Format(" {0}.SecurityAction_Idn = {1}.SecurityAction_Idn AND {0}.Computer_Idn = {1}.Computer_Idn", smdm, sa);
			sql = sql.Replace(oldColThatJoinsComputers, newColThatJoinsComputers);

			// Edit the select list
			string oldSelect = " FROM Computer";
			// The modification row ID is inserted before each " FROM Computer", making it the last
			// selected column.
			string newSelect = string.Format(", {0}.SAMonitoredDirModi_Idn FROM Computer", smdm);
			sql = sql.Replace(oldSelect, newSelect);

			return sql;
		}

		/// <summary>
		/// Returns the token after the first " tableName " match, or null when there is no match.
		/// The search is the same as in HipsExceptionRequestsNode.
		/// </summary>
		public string GetTableAlias(string tableName, string sqlText)
		{
			int spaceTablePosition = sqlText.IndexOf(" " + tableName + " ");
			if (spaceTablePosition < 0)
			{
				return null;
			}
			int aliasPosition = spaceTablePosition + tableName.Length + 2;
			int aliasEndPosition = sqlText.IndexOf(' ', aliasPosition);
			if (aliasEndPosition < 0)
			{
				aliasEndPosition = sqlText.Length;
			}

			return sqlText.Substring(aliasPosition, aliasEndPosition - aliasPosition);
		}

		public override DataTable GetChartData()
		{
			return DateFilter.GetMonitoredDirectoryModification(string.Format("{0}", 130));
		}

		public override string Title
		{
			get { return Text; }
		}

	}
}
