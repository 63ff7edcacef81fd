/*
 * Tree node that lists exception requests of one kind, application control or firewall, taken from
 * the endpoint-security action records. The constructor picks the activity type and a single
 * action code from the request type, and uses that code both in the list filter and in the chart
 * query. GetSQL rewrites the SQL built by the base class so the request table joins the action
 * table on both action ID and computer ID, and the request ID is selected. GetTableAlias finds the
 * aliases this needs by plain text search.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	public class HipsExceptionRequestsNode : RecentEPSActivityNode
	{
		public enum RequestType {ApplicationControl, Firewall};

		string actionCodes;

		public HipsExceptionRequestsNode(RequestType requestType)
		{
			// Stays 0 if requestType matches neither case. This constructor then leaves Type
			// unset.
			int exceptionRequestActionCode = 0;
			switch (requestType)
			{
				case RequestType.ApplicationControl:
					Type = PatchBiz.SecurityActivity.SecurityActivityType.ApplicationControl;
					exceptionRequestActionCode = (int)SecurityActionCode.ApplicationExceptionRequest;
					break;
				case RequestType.Firewall:
					Type = PatchBiz.SecurityActivity.SecurityActivityType.Firewall;
					exceptionRequestActionCode = (int)SecurityActionCode.FirewallExceptionRequest;
					break;
			}

			Text = PatchResources.GetString("HIPS_Node.ExceptionRequests");
			ImageIndex = 111;
			SelectedImageIndex = ImageIndex;
			// Kept as text for GetChartData; with one code it is just that number, with no
			// separator.
			actionCodes = string.Format("{0}", exceptionRequestActionCode);
			this.ColumnSettingsName = "";

			Filter = string.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})",
				exceptionRequestActionCode);
		}


		protected override void OnShowListItems(ArrayList items)
		{
			ListView.IsAgentList = false;
			base.OnShowListItems(items);
			this.SetItemIDs(items);
		}

		/// <summary>
		/// A new ImageList is built on every read. Each image's index is fixed by this array order:
		/// 0, 1 and 2.
		/// </summary>
		public override ImageList SmallImageList
		{
			get
			{
				ImageList imageList = new ImageList();
				imageList.Images.AddRange(
					new Image[]
						{
							PatchResources2.Sev_Unknown, 
							PatchResources2.Sev_Critical,
							PatchResources2.check_green
						});

				return imageList;
			}
		}


		/// <summary>
		/// Rebuilt on every read, so the resource strings are looked up again each time.
		/// </summary>
		protected override CustomColumnStruct[] CustomColumnStructArray
		{
			get
			{
				return new CustomColumnStruct[] 
					{
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ExceptionReqStatus"), SecurityAction.ExceptionRequest, 0),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ExceptionDescription"), SecurityAction.ExceptReqDescript, 1),
						new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionDate"), SecurityAction.ActionDateBnf, 2),
						new CustomColumnStruct(Resources.GetString("ColumnHeader.DeviceName"), Database.Bnf.Computer.DeviceName, 3),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.User"), SecurityAction.UserNameBnf, 4),
						new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.Application"), SecurityAction.ApplicationBnf, 5),
						new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), SecurityAction.FileVersionBnf, 6),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.FileSize"), SecurityAction.FileSizeBnf, 7),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.FileDate"), SecurityAction.FileDateBnf, 8),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.CompanyName"), SecurityAction.CompanyNameBnf, 9),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ProductName"), SecurityAction.ProductNameBnf, 10),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ProductVersion"), SecurityAction.ProductVersionBnf, 11),
						new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionType"), SecurityAction.ActionTypeCodeBnf, 12),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.MD5Hash"), SecurityAction.MD5HashBnf, 13),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.SHA1Hash"), SecurityAction.SHA1HashBnf, 14),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.SHA256Hash"), SecurityAction.SHA256HashBnf, 15)
					};
			}
		}


		/// <summary>
		/// Each result row becomes a HipsExceptionRequest bound to this node.
		/// </summary>
		protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
		{
			return new HipsExceptionRequest(this, row, columnBnfs);
		}

		public override DataTable GetChartData()
		{
			return DateFilter.GetHipsExceptionRequestChartData(actionCodes);
		}

		public override string Title
		{
			get { return Text; }
		}

		protected override string GetSQL()
		{
			string sql = base.GetSQL();
			string sear = GetTableAlias("SecurityExceptionRequest", sql);
			string sa = GetTableAlias("SecurityAction", sql);

			// Without the request table there is nothing to edit; without the action table the
			// join is left as it is and only the request ID is added to the select list.
			if (sear == null)
			{
				return sql;
			}

			// Replace the join of the Computer table
			string oldColThatJoinsComputers = string.Format(" A0.Computer_Idn = {0}.Computer_Idn", sear);
			// Example: with alias A5 for the request table and A4 for the action table, "
			// A0.Computer_Idn = A5.Computer_Idn" becomes " A5.SecurityAction_Idn =
			// A4.SecurityAction_Idn AND A5.Computer_Idn = A4.Computer_Idn". Nothing changes unless
			// that exact text is present.
			string newColThatJoinsComputers = string.Format(" {0}.SecurityAction_Idn = {1}.SecurityAction_Idn AND {0}.Computer_Idn = {1}.Computer_Idn", sear, sa);
			if (sa != null)
				sql = sql.Replace(oldColThatJoinsComputers, newColThatJoinsComputers);

			// Edit the select list
			string oldSelect = " FROM Computer";
			// The request ID column is inserted before each " FROM Computer", making it the last
			// selected column.
			string newSelect = string.Format(", {0}.SecurityExceptionRequest_Idn FROM Computer", sear);
			sql = sql.Replace(oldSelect, newSelect);

			return sql;
		}

		/// <summary>
		/// Finds the first occurrence of the table name with a space on each side and returns the
		/// token after it. Example: in "... JOIN SecurityAction A4 ON ...", the alias starts
		/// tableName.Length + 2 characters after the match, which gives "A4". A name followed by a
		/// tab, newline or bracket is not found, and the method returns null.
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
			// When the alias is the last token, it runs to the end of the text.
			if (aliasEndPosition < 0)
			{
				aliasEndPosition = sqlText.Length;
			}

			return sqlText.Substring(aliasPosition, aliasEndPosition - aliasPosition);
		}


	}
}
