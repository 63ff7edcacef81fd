/*
 * Settings-tree node for trusted file lists, built on SettingsChildNode with the TrustedFileList
 * behavior type and the security configuration view, edit and deploy rights. Editing opens
 * TrustedFileListForm modally, switching it to read-only mode when the user lacks edit rights. A
 * new list gets a fresh behavior with its owner cleared and this node's OwnerID, then opens the
 * same way. OnInitializeColumns gives the list view its keyed columns.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// The settings node of the trusted file lists: lists the stored lists and opens a list in
	/// TrustedFileListForm, the way the endpoint security node does for its configurations.
	/// </summary>
	internal class TrustedFileListNode : SettingsChildNode
	{
		/// <summary>
		/// Set only by a constructor called with mainPatchForm true, and each such construction
		/// overwrites it; other nodes leave it unchanged.
		/// </summary>
		public static TrustedFileListNode NodeInstance;

		/// <summary>
		/// Chains to the owner-id constructor with -1 and mainPatchForm false.
		/// </summary>
		public TrustedFileListNode() : this(-1) { }

		public TrustedFileListNode(int ownerID) : this(false, ownerID)
		{
		}

		public TrustedFileListNode(bool mainPatchForm, int ownerID) : base(ownerID, (int)BehaviorTypeEnum.TrustedFileList)
		{
			Text = PatchResources.GetString("TrustedFileList.SettingsNodeName");
			ImageIndex = 122;
			SelectedImageIndex = 122;

			if (mainPatchForm)
			{
				NodeInstance = this;
			}

			ViewRight = DALSALORRights.PatchAndComplianceSecurityConfigView;
			EditRight = DALSALORRights.PatchAndComplianceSecurityConfigEdit;
			DeployRight = DALSALORRights.PatchAndComplianceSecurityConfigDeploy;
		}

		public DialogResult EditConfiguration(PatchBiz.AgentBehaviors.TrustedFileList fileList)
		{
			TrustedFileListForm f = new TrustedFileListForm(this, fileList);
			// The form is shown either way, and only users without edit rights get the read-only
			// mode.
			if (!HasEditRights)
			{
				WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(f, null, !HasEditRights);
			}
			// Returns the form's result; saving, if any, happens inside TrustedFileListForm.
			return f.ShowDialog();
		}

		public void NewConfiguration(PatchBiz.AgentBehaviors.TrustedFileList fileList)
		{
			// Clearing Owner before setting OwnerID ties the new list to this node's owner alone.
			fileList.Owner = null;
			fileList.OwnerID = this.OwnerID;
			EditConfiguration(fileList);
		}

		protected override void HandleNewMenuClick(object sender, EventArgs e)
		{
			// The cast relies on GetNewBehavior returning a TrustedFileList for this behavior
			// type.
			NewConfiguration((PatchBiz.AgentBehaviors.TrustedFileList)AgentBehavior.GetNewBehavior((int)BehaviorTypeEnum.TrustedFileList));
		}

		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			listView.Columns.Add("Guid", PatchResources.GetString("ColumnHeader.ID"), 125);
			listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 240);
			listView.Columns.Add("Owner", PatchResources.GetString("ColumnHeader.Owner"), 150);
			listView.Columns.Add("LastSavedBy", PatchResources.GetString("ColumnHeader.LastSavedBy"), 150);
			listView.Columns.Add("LastSavedDate", PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
			listView.Columns.Add("SourceCore", PatchResources.GetString("ColumnHeader.SourceCore"), 150);
			listView.Columns.Add("Revision", PatchResources.GetString("ColumnHeader.Revision"), 45);
			listView.Columns.Add("SyncEnabledAsString", Resources.GetString("ColumnHeader.SyncEnabled"), 80);
		}
	}
}
