/*
 * Builds the top tree node for firewall activity and fills in its child views the first time its
 * tree nodes are shown. The node turns off report view, column configuration and child sorting,
 * and asks for date-range-only search. Because sorting is off, the order in which the children are
 * added is the order the user sees.
 */
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class CyviViaFirewallRootNode : TreeListNode
	{
		public CyviViaFirewallRootNode()
		{
			Text = PatchResources.GetString("CyviViaFirewall.Title");
			ImageIndex = (int)PmSecImages.pmsLDFNode;
			SelectedImageIndex = ImageIndex;
			
		}

		public override bool CanViewAsReport
		{
			get
			{
				return false;
			}
		}

		public override bool CanConfigureColumns
		{
			get
			{
				return false;
			}
		}

		public override bool CanSearchDateRangeOnly
		{
			get
			{
				return true;
			}
		}

		public override bool SortChildren
		{
			get
			{
				return false;
			}
		}

		protected override void OnShowTreeNodes()
		{
			// Children are built only once; without this guard each expand would append a second
			// set of the same five nodes.
			if (Nodes.Count > 0)
			{
				return;
			}
			LDFActionsByComputerNode actionsByComputerNode = new LDFActionsByComputerNode();
			LDFActionsByApplicationNode actionsByApplicationNode = new LDFActionsByApplicationNode();
			LDFActionsByActionNode actionsByActionNode = new LDFActionsByActionNode();
			RecentLDFActivityNode recentLdfActivityNode = new RecentLDFActivityNode();
			
			ApplicationControl.HipsExceptionRequestsNode hipsExceptionRequestsnode = 
				new ApplicationControl.HipsExceptionRequestsNode(ApplicationControl.HipsExceptionRequestsNode.RequestType.Firewall);

			// Display order follows this array: recent activity first, then the by-computer,
			// by-application and by-action views, then exception requests filtered to the firewall
			// request type.
			Nodes.AddRange(new TreeListNode[] { recentLdfActivityNode, actionsByComputerNode, actionsByApplicationNode, actionsByActionNode, hipsExceptionRequestsnode});
		}
}
}
