/*
 * Lists the applications that firewall actions were taken against in the current scope, capped at
 * a configurable number of rows. It also supplies chart data for the most prevented applications.
 * The columns reuse the binding names of the HIPS by-application node, and the rows are
 * LDFApplicationNode items converted from the date filter's results. A double-click on a chart row
 * selects this node and then highlights the application with the same MD5 hash.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class LDFActionsByApplicationNode : DateFilteredNode
	{
		public LDFActionsByApplicationNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.CyviViaFirewall;
			Text = PatchResources.GetString("HIPS_Node.PreventionsByApplication");
			ImageIndex = 112;
			SelectedImageIndex = ImageIndex;
		}

		protected override void OnInitializeColumns()
		{
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.FileNameBnf, PatchResources.GetString("HIPS_ColumnHeader.Application"), 195);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.VersionBnf, PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), 145);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.SizeBnf, PatchResources.GetString("ColumnHeader.FileSize"), 125);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.DateBnf, PatchResources.GetString("ColumnHeader.FileDate"), 200);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.CompanyNameBnf, PatchResources.GetString("ColumnHeader.CompanyName"), 150);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.ProductNameBnf,  PatchResources.GetString("ColumnHeader.ProductName"), 150);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.ProductVersionBnf, PatchResources.GetString("ColumnHeader.ProductVersion"), 150);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.MD5HashBnf, PatchResources.GetString("ColumnHeader.MD5Hash"), 100);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.SHA1HashBnf, PatchResources.GetString("ColumnHeader.SHA1Hash"), 100);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.SHA256HashBnf, PatchResources.GetString("ColumnHeader.SHA256Hash"), 100);
			_columns.Add(ApplicationControl.HipsActionsByApplicationNode.NumberOfComputerReportingBnf, PatchResources.GetString("HIPS_ColumnHeader.AffectedComputers"), 100);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			// All matching applications are converted first; the cap is applied afterwards, to the
			// converted list.
			System.Collections.ArrayList applications = LDFApplicationNode.ConvertBizToUI(DateFilter.GetLDFApplications(SecurityActivityForm.ActualScopeList));
			// only get the max allowed records (limit per appnode)
			int limit = Data.PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
			// The limit comes from the HipsActivityMaxEntries setting, with 5000 as the default.
			// For example, with 7000 applications and the default, the first 5000 are shown; with
			// 300, all 300 are shown. Math.Min keeps GetRange from throwing when there are fewer
			// rows than the limit.
			items.AddRange(applications.GetRange(0, Math.Min(applications.Count, limit)));
			// The image list is assigned each time the items are shown, so the icons of the
			// LDFApplicationNode rows resolve against this node's images.
			ListView.SmallImageList = SmallImageList;

		}
		
		public override System.Data.DataTable GetChartData()
		{
			return DateFilter.GetCyviViaFirewallMostPreventedApplications();
		}

		#region HIPS.ISecurityActivityNode methods
		public override string SubTitle
		{
			get
			{
				// Users restricted to scopes see the allowed-scopes label; everyone else sees the
				// all-devices label.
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
			get
			{
				return PatchResources.GetString("ChartTitle.MostFWPreventedApplications");
			}
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			// This node is selected first, so the search below runs over its own list rows.
			TreeView.SelectedNode = this;
			if(rh != null)
			{
				// The chart row is matched to a list item by MD5 hash alone; the SHA1 and SHA256
				// columns play no part here.
				string md5Hash = rh.GetString("MD5Hash");
				foreach(WinConsoleListViewItem item in ListView.Items)
				{
					// The loop stops at the first item with an equal MD5Hash, so if two rows share
					// a hash, only the first is selected. A hash that falls beyond the row limit
					// finds no item, and nothing is selected.
					if(item.TreeNode is LDFApplicationNode && ((LDFApplicationNode)item.TreeNode).MD5Hash == md5Hash)
					{
						item.Selected = true;
						item.Focused = true;
						this.ListView.EnsureVisible(item.Index);
						ListView.Focus();
						break;
					}
				}
			}
			// Returns true whether or not a match was found, and also when rh is null.
			return true;
		}
		#endregion
	}
}
