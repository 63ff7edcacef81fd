/*
 * Root tree node for device control. It creates its four child nodes once, on the first
 * OnShowTreeNodes call, and keeps them in the order added because child sorting is turned off.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
	public class DeviceControlRootNode : TreeListNode
	{
		public DeviceControlRootNode():base()
		{
			this.Text = PatchResources.GetString("DeviceControl.Title");
			this.ImageIndex = (int)PmSecImages.DeviceControl;
			this.SelectedImageIndex = this.ImageIndex;
		}

		public override bool CanViewAsReport 
		{ 
			get { return false; }
		}

		public override bool CanConfigureColumns 
		{ 
			get { return false; }
		}

		public override bool SortChildren
		{
			get { return false; }
		}


		protected override void OnShowTreeNodes()
		{
			// Children already exist after the first call, so returning here stops duplicates from
			// being added on later calls.
			if (this.Nodes.Count > 0)
				return;

            this.Nodes.Add(new BlockedStorageDevicesNode());
            this.Nodes.Add(new BlockedCdDvdDevicesNode());
            this.Nodes.Add(new OtherBlockedDevicesNode());
            this.Nodes.Add(new ShadowCopyNode());
		}

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            ((System.Windows.Forms.ListView)listView).SmallImageList = PatchForm.LoadViewImageList();
            
            // The small image list is set before the base method runs, so it is already in place
            // during base column setup.
            base.OnInitializeColumns (listView);
        }
    }
}
