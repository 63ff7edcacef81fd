/*
 * Defines the date-filtered tree node that lists computers reporting firewall actions, with a
 * chart of the computers with the most preventions. Its query filter requires an endpoint-security
 * MD5 hash and an action code in the firewall code set. Double-clicking a chart row selects the
 * matching computer.
 */
using System;
using System.Text;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using System.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class LDFActionsByComputerNode : DateFilteredActionsByComputerNode
	{
		public LDFActionsByComputerNode()
		{
			Type = CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.CyviViaFirewall;
			this.Text = PatchResources.GetString("HIPS_Node.PreventionsByComputer");
			this.ImageIndex = (int)SecurityImages.HIPSComputersWithMostPreventions;
			this.SelectedImageIndex = this.ImageIndex;
			this.ColumnSettingsName = "LDFActionsByComputerNode";

			// Each code is cast to int and the values are joined: codes 3 and 5 give ..."Action
			// Code" in (3,5), and an empty code set gives "in ()".
			this.Filter = string.Format(
				"\"Computer\".\"Security\".\"Endpoint Security\".\"MD5 Hash\" Exists " +
				"AND \"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})",
				String.Join(",", Array.ConvertAll<SecurityActionCode, int>(CyviVia.ManagementSuite.PatchBiz.SecurityActivity.FirewallActionsCodes, 
					new Converter<SecurityActionCode, int>(delegate(SecurityActionCode value) { return (int)value; }))));
		}

		// Computers with Most Preventions specific items

		public override DataTable GetChartData()
		{
			return DateFilter.GetCyviViaFirewallComputersWithMostPreventions();
		}
		
		public override string SubTitle
		{
			get
			{
				// The subtitle names the allowed scopes when the current user is scoped, and all
				// devices otherwise.
				if (Data.Scope2.IsCurrentUserScoped())
				{
					return PatchResources2.AllowedScopes;
				}
				else
				{
					return Data.DataStrings.Global_AllDevices;
				}
			}
		}

		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.ComputersWithMostFirewallActions");
			}
		}

		public override bool DoubleClick(Data.RowHelper rh, string columnName)
		{
			this.TreeView.SelectedNode = this;
			if(rh != null)
			{
				int Idn;
				// A missing Computer_Idn gives 0.
				Idn = rh.GetInt("Computer_Idn", 0);

				// The first item whose ID matches is selected, focused and scrolled into view; the
				// method returns true whether or not a match is found.
				foreach(WinConsoleListViewItem item in this.ListView.Items)
				{
					if(item.TreeNode.ID == Idn)
					{
						item.Selected = true;
						item.Focused = true;
						this.ListView.EnsureVisible(item.Index);
						this.ListView.Focus();

						break;
					}
				}

			}

			return true;
		}
	}
}
