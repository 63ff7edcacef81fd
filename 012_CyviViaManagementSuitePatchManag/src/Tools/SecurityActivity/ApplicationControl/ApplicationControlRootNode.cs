/*
 * Builds the fixed set of child nodes under the application-control branch of the tree and tells
 * the host which views it supports. The children are created lazily, the first time the tree asks
 * for them, and not in the constructor.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	internal class ApplicationControlRootNode : TreeListNode
	{	
		public ApplicationControlRootNode()
		{
			Text = PatchResources.GetString("ApplicationControl.Title");
			ImageIndex = 108;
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

		public override bool SortChildren
		{
			get { return false; }
		}

        public override bool CanSearchDateRangeOnly
        {
            get { return true; }
        }

		/// <summary>
		/// Runs each time the tree wants this node's children. The count check makes every call
		/// after the first a no-op, so repeated expansions never add duplicate children.
		/// </summary>
		protected override void OnShowTreeNodes()
		{
			if (Nodes.Count > 0)
			{
				return;
			}

			HipsActionsByAppStatisticsNode hbasNode = new HipsActionsByAppStatisticsNode();
			RecentHipsActivityNode autoUpdateNode = new RecentHipsActivityNode();
			HipsActionsByComputerNode autoUpdateByMachineNode = new HipsActionsByComputerNode();

			HipsActionsByApplicationNode appStatNode = new HipsActionsByApplicationNode(); 
			HipsActionsByActionNode viruTypeStatNode = new HipsActionsByActionNode(); 
			HipsExceptionRequestsNode exceptionRequestNode = new HipsExceptionRequestsNode(HipsExceptionRequestsNode.RequestType.ApplicationControl);
			
			// This array's order is the order shown, since SortChildren returns false.
			Nodes.AddRange(new TreeListNode[] 
			{hbasNode, autoUpdateNode, autoUpdateByMachineNode, appStatNode, viruTypeStatNode, exceptionRequestNode });
		
		}


	}
}
