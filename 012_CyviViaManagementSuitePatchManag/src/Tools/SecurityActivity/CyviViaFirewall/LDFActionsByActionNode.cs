/*
 * Shows firewall action counts grouped by action code and type for the current scope, and supplies
 * chart data for the most common blocked actions. The column set reuses the binding names of the
 * HIPS by-action node. The list rows are built from the biz counts by
 * LDFActionTypeNode.ConvertBizToUI. A double-click on a chart row selects this node and then
 * highlights the matching row in its list.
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
	public class LDFActionsByActionNode : DateFilteredNode
	{
		public LDFActionsByActionNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.CyviViaFirewall;
			Text = PatchResources.GetString("HIPS_Node.PreventionsByAction");
			ImageIndex = 111;
			SelectedImageIndex = ImageIndex;
		}

		protected override void OnInitializeColumns()
		{
			_columns.Add(ApplicationControl.HipsActionsByActionNode.ActionCodeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionCode"), 195);
			_columns.Add(ApplicationControl.HipsActionsByActionNode.ActionTypeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionType"), 195);
			_columns.Add(ApplicationControl.HipsActionsByActionNode.NumberOfComputersReportingBnf, PatchResources.GetString("HIPS_ColumnHeader.AffectedComputers"), 240);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			// Counts come from the date filter for the scope list the activity form currently
			// holds, so changing the scope or the dates changes these rows.
			items.AddRange(LDFActionTypeNode.ConvertBizToUI(DateFilter.GetLDFActionCounts(SecurityActivityForm.ActualScopeList)));
			ListView.SmallImageList = SmallImageList;
		}
		
		public override System.Data.DataTable GetChartData()
		{
			return DateFilter.GetCyviViaFirewallMostCommonBlockedActions();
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
				return PatchResources.GetString("ChartTitle.MostCommonFWActions");
			}
		}

		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			// This node is selected first, so the search below runs over its own list rows.
			TreeView.SelectedNode = this;
			if(rh != null)
			{
				// A row without an ActionCode value yields 0, which matches only an item whose
				// code also converts to 0.
				PatchBiz.SecurityActionCode actionCode = (PatchBiz.SecurityActionCode)rh.GetInt("ActionCode", 0);
				foreach(WinConsoleListViewItem item in ListView.Items)
				{
					// Only an entry with the same code and the UnconfiguredAction type is matched,
					// so an entry with that code but another type stays unselected; the loop stops
					// at the first match.
					if(item.TreeNode is LDFActionTypeNode && ((LDFActionTypeNode)item.TreeNode).ActionCode == actionCode && ((LDFActionTypeNode)item.TreeNode).ActionType == PatchBiz.SecurityActionType.UnconfiguredAction)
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
