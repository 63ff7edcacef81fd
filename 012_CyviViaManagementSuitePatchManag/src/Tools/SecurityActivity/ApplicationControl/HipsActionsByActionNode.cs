/*
 * Lists security action counts as a date-filtered node. The columns name properties of
 * HipsActionTypeNode, and the rows come from DateFilter.GetHipsActionCounts for the security
 * activity form's current scope. The chart draws the most common blocked actions, and a
 * double-click with a row selects the matching list item.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	public class HipsActionsByActionNode : DateFilteredNode
	{
		#region SQL Column Names
		/// <summary>
		/// Each value equals a property name on HipsActionTypeNode; keep the two in step when
		/// renaming either.
		/// </summary>
		public static readonly string ActionCodeBnf = "ActionCodeAsString";
		public static readonly string ActionTypeBnf = "ActionTypeAsString";
		public static readonly string NumberOfComputersReportingBnf = "NumberOfComputersReporting";
		#endregion

		public HipsActionsByActionNode()
		{
			Type = SecurityActivityType.ApplicationBehavior;
			Text = PatchResources.GetString("HIPS_Node.PreventionsByAction");
			ImageIndex = 111;
			SelectedImageIndex = ImageIndex;
		}

		protected override void OnInitializeColumns()
		{
			_columns.Add(ActionCodeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionCode"), 195);
			_columns.Add(ActionTypeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionType"), 195);
			_columns.Add(NumberOfComputersReportingBnf, PatchResources.GetString("HIPS_ColumnHeader.AffectedComputers"), 240);
		}

		/// <summary>
		/// The nodes arrive already capped by HipsActivityMaxEntries inside ConvertBizToUI and are
		/// appended to the caller's list.
		/// </summary>
		protected override void OnShowListItems(ArrayList items)
		{
			items.AddRange(HipsActionTypeNode.ConvertBizToUI(DateFilter.GetHipsActionCounts(SecurityActivityForm.ActualScopeList)));
			ListView.SmallImageList = SmallImageList;
		}

		public override System.Data.DataTable GetChartData()
		{
			return DateFilter.GetHipsMostCommonBlockedActions();
		}

		public override string SubTitle
		{
			get
			{
				// Users limited to scopes see the allowed-scopes caption; everyone else sees the
				// all-devices caption.
				if (Scope2.IsCurrentUserScoped())
					return PatchResources2.AllowedScopes;
				return DataStrings.Global_AllDevices;
			}
		}

		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.MostCommonActions");
			}
		}

		/// <summary>
		/// Selects this node first. Given a row, it reads ActionCode, using 0 if the value is
		/// absent. It then selects, focuses and scrolls to the first list item whose node has that
		/// code and the Automatic type, so a Learning entry with the same code is never picked.
		/// Always returns true, even when nothing matches.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			TreeView.SelectedNode = this;

			if (rh != null)
			{
				SecurityActionCode ac = (SecurityActionCode)rh.GetInt("ActionCode", 0);

				foreach (WinConsoleListViewItem item in ListView.Items)
				{
					if (item.TreeNode is HipsActionTypeNode &&
						((HipsActionTypeNode)item.TreeNode).ActionCode == ac &&
							((HipsActionTypeNode)item.TreeNode).ActionType == SecurityActionType.Automatic)
					{
						item.Selected = true;
						item.Focused = true;
						ListView.EnsureVisible(item.Index);
						ListView.Focus();

						break;
					}
				}
			}
			return true;
		}
	}
}
