/*
 * Settings tree node that lists scan-and-repair agent behaviors and creates new ones. The
 * constructors chain to the three-argument one, which sets the text, icon and view, edit and
 * deploy rights. Only a node built with mainPatchForm set is stored in the static NodeInstance.
 * OnInitializeColumns adds the ShowUI, Prompt and Scan columns only to that node's list view. The
 * New menu opens AgentBehaviorForm on a fresh behavior that has this node's owner.
 */
using System;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for ScanAndRepairNode.
	/// </summary>
	public class ScanAndRepairNode : SettingsChildNode
	{
		public static ScanAndRepairNode NodeInstance;

		/// <summary>
		/// Uses owner -1 and does not register as the main instance.
		/// </summary>
		public ScanAndRepairNode()
			: this(-1)
		{ }

		public ScanAndRepairNode(int ownerID)
			: this(false, ownerID)
		{ }

		public ScanAndRepairNode(bool mainPatchForm, int ownerID)
			: base(ownerID, 0)
		{
			this.Text = PatchResources.GetString("GroupName.ScanAndRepair");
			this.ImageIndex = 78;
			this.SelectedImageIndex = 78;
			// A later node built with mainPatchForm set replaces the stored instance.
			if (mainPatchForm)
				NodeInstance = this;

			this.ViewRight = DALSALORRights.PatchTask_View;
			this.EditRight = DALSALORRights.PatchTask_Edit;
			this.DeployRight = DALSALORRights.PatchTask_Deploy;
		}

		protected override void HandleNewMenuClick(object sender, System.EventArgs e)
		{
			// create a new scan and repair
			AgentBehavior newBehavior = AgentBehavior.GetNewBehavior(0);
			// The new behavior takes this node's owner, so it is created under the same owner as
			// the node.
			newBehavior.OwnerID = this.OwnerID;

			AgentBehaviors.AgentBehaviorForm form = new AgentBehaviors.AgentBehaviorForm(this, newBehavior, HasEditRights);
			DialogResult result = form.ShowDialog();
		}

		public override bool CanExport
		{
			// Export needs both the base permission and a patch edit or deploy right.
			get { return base.CanExport && PatchForm.HasPatchEditOrDeployRight; }
		}

		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			listView.Columns.Add("Guid", PatchResources.GetString("ColumnHeader.ID"), 125);
			listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 240);
			listView.Columns.Add("Owner", PatchResources.GetString("ColumnHeader.Owner"), 180);
			listView.Columns.Add("LastSavedBy", PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
			listView.Columns.Add("LastSavedDate", PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
			listView.Columns.Add("SourceCore", PatchResources.GetString("ColumnHeader.SourceCore"), 150);
			listView.Columns.Add("Revision", PatchResources.GetString("ColumnHeader.Revision"), 45);
			listView.Columns.Add("SyncEnabledAsString", Resources.GetString("ColumnHeader.SyncEnabled"), 80);
			// Other list views get only the first eight columns.
			if (NodeInstance != null && listView == NodeInstance.ListView)
			{
				listView.Columns.Add("ShowUI", PatchResources.GetString("ColumnHeader.ShowUI"), 70);
				listView.Columns.Add("Prompt", PatchResources.GetString("ColumnHeader.Prompt"), 90);
				listView.Columns.Add("Scan", PatchResources.GetString("ColumnHeader.ScanSettings"), 450);
			}
		}
	}
}
