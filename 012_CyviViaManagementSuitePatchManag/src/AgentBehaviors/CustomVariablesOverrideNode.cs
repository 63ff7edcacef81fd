using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	/// <summary>
	/// The settings node of the custom-variable override configurations, edited with EditCustomVariablesForm.
	/// </summary>
	public class CustomVariablesOverrideNode : SettingsChildNode
	{
		public static CustomVariablesOverrideNode NodeInstance;

		public CustomVariablesOverrideNode()
			: this(-1)
		{ }

		public CustomVariablesOverrideNode(int ownerID)
			: this(false, ownerID)
		{ }

		public CustomVariablesOverrideNode(bool mainPatchForm, int ownerID)
			: base(ownerID, (int)BehaviorTypeEnum.CustomVariablesOverride)
		{
			this.Text = PatchResources.GetString("GroupName.CustomVariablesOverride");
			this.ImageIndex = 79;
			this.SelectedImageIndex = 79;
			if (mainPatchForm)
				NodeInstance = this;

			this.ViewRight = DALSALORRights.PatchTask_View;
			this.EditRight = DALSALORRights.PatchTask_Edit;
			this.DeployRight = DALSALORRights.PatchTask_Deploy;
		}

		protected override void HandleNewMenuClick(object sender, System.EventArgs e)
		{
			AgentBehavior newBehavior = AgentBehavior.GetNewBehavior((int)BehaviorTypeEnum.CustomVariablesOverride);
			newBehavior.OwnerID = this.OwnerID;
			using (EditCustomVariablesForm form = new EditCustomVariablesForm(this, newBehavior))
				form.ShowDialog();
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
		}
	}
}
