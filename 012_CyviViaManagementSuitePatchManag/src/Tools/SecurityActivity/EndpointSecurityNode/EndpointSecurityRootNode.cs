/*
 * Root tree node for endpoint security activity. It shows no report or column settings itself and
 * searches by date range only. When its children are first shown, it adds child nodes chosen by
 * the licence flags in GlobalBiz.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationManager;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.EndpointSecurityNode
{
	# region EndpointSecurityRootNode
	class EndpointSecurityRootNode : TreeListNode
	{
		public EndpointSecurityRootNode()
		{
			Text = PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity");
			ImageIndex = (int)SecurityImages.HIPS;
			SelectedImageIndex = ImageIndex;
		}

		#region TreeListNode virtual methods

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

		/// <summary>
		/// Children are not sorted, so the order in OnShowTreeNodes is the order shown.
		/// </summary>
		public override bool SortChildren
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

		/// <summary>
		/// Returns early once children exist, so repeated calls add no duplicates. The three
		/// activity nodes and the application control node need the Hips licence, and firewall and
		/// device control each need their own licence. The application manager node is always
		/// added, so with no licences it is the only child.
		/// </summary>
		protected override void OnShowTreeNodes()
		{
			if(Nodes.Count > 0)
				return;

			if (GlobalBiz.HipsIsLicensed)
			{
				Nodes.Add(new RecentEndpointSecurityActivityNode());
				Nodes.Add(new AutomationEndpointSecurityActivityNode());
				Nodes.Add(new MonitoredDirectoryModification());
			}


			if (GlobalBiz.HipsIsLicensed)
			{
				Nodes.Add(new ApplicationControlRootNode()); 
			}

			Nodes.Add(new ApplicationManagerRootNode());

			if (GlobalBiz.CyviViaFirewallIsLicensed)
			{
				Nodes.Add(new CyviViaFirewallRootNode());
			}

			if (GlobalBiz.DeviceControlIsLicensed)
			{
				Nodes.Add(new DeviceControlRootNode());
			}
		}
				
		#endregion
	}
#endregion

}
