/*
 * Lists computers through the inherited DateFilteredActionsByComputerNode behaviour, narrowed by
 * an inventory query filter built in the constructor. Column settings are saved under their own
 * name. The chart shows the computers with the most preventions, and a double-click maps a row
 * back to a list item by computer ID.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	#region HipsActionsByComputerNode
	public class HipsActionsByComputerNode : DateFilteredActionsByComputerNode
	{
		#region Constructors
		public HipsActionsByComputerNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.ApplicationBehavior;
			Text = PatchResources.GetString("HIPS_Node.PreventionsByComputer");
			ImageIndex = 113;
			SelectedImageIndex = ImageIndex;
			ColumnSettingsName = "HipsActionsByComputerNode";
			// The filter keeps computers whose endpoint security record has an MD5 Hash and whose
			// Action Code is among HipsActionsCodes. Each code is cast to int and the codes are
			// joined with commas, so codes 10 and 12 would give "in (10,12)".
			Filter = string.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"MD5 Hash\" Exists AND \"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})",
				String.Join(",", Array.ConvertAll(PatchBiz.SecurityActivity.HipsActionsCodes, new Converter<SecurityActionCode, int>(delegate(SecurityActionCode value) { return (int)value; }))));
		}
		#endregion

		#region TreeListNode implementation
		public override System.Data.DataTable GetChartData()
		{
			return DateFilter.GetHipsComputersWithMostPreventions();
		}

		public override string SubTitle
		{
			get
			{
				if (Scope2.IsCurrentUserScoped())
					return PatchResources2.AllowedScopes;
				return DataStrings.Global_AllDevices;
			}
		}

		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.ComputersWithMostHipsActions");
			}
		}

		/// <summary>
		/// Selects this node, then compares the row's Computer_Idn, using 0 if absent, with each
		/// list item's node ID. The first hit is selected, focused and scrolled into view. Always
		/// returns true.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			TreeView.SelectedNode = this;
			
			if (rh != null)
			{
				int computerIdn = rh.GetInt("Computer_Idn", 0);

				foreach (WinConsoleListViewItem item in ListView.Items)
				{
					if (item.TreeNode.ID == computerIdn)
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
		#endregion
	}
	#endregion
}
