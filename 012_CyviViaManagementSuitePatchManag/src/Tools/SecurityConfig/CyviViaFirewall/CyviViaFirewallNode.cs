/*
 * Tree node that lists the firewall configurations for one owner and opens CyviViaFirewallForm to
 * create or edit them. Only a node built with mainPatchForm set is stored in NodeInstance, which
 * the manager refreshes after each save. Editing reloads the behavior first, switches the form to
 * read-only when the user lacks edit rights, and refreshes the node's list after OK.
 */
using System;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Diagnostics;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall
{	
	using CyviViaFirewall = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall;

	internal class CyviViaFirewallNode : SettingsChildNode
	{
		/// <summary>
		/// Static, so the most recently built main-form node wins. It stays null until such a node
		/// is built, and the manager checks for that.
		/// </summary>
		public static CyviViaFirewallNode NodeInstance;
		
		private string _configFilePath = string.Empty;
        public  string ConfigFilePath { get{ return _configFilePath; } set{ _configFilePath = value; } }

		/// <summary>
		/// An ownerID of -1 is passed on to the base node when no owner is given.
		/// </summary>
		public CyviViaFirewallNode () : this(-1) { }

		public CyviViaFirewallNode (int ownerID) : this(false, ownerID) { }

		/// <summary>
		/// The behavior type passed to the base identifies which stored behaviors this node lists.
		/// </summary>
		public CyviViaFirewallNode (bool mainPatchForm, int ownerID) : base(ownerID, (int)BehaviorTypeEnum.CyviViaFirewall)
		{
			this.Text = PatchResources.GetString("CyviViaFirewall.SettingsNodeName");
            this.ImageIndex			= (int)PmSecImages.pmsLDFNode;
            this.SelectedImageIndex = (int)PmSecImages.pmsLDFNode;
			
			if (mainPatchForm)
				NodeInstance = this;

            // These rights govern whether the user may view, edit or deploy. HasEditRights below
            // is checked against them.
            this.ViewRight		= DALSALORRights.CyviViaFirewall_View;
            this.EditRight		= DALSALORRights.CyviViaFirewall_Edit;
            this.DeployRight	= DALSALORRights.CyviViaFirewall_Deploy;
		}

		/// <summary>
		/// The behavior is reloaded before the form opens, so the form shows the stored state
		/// rather than stale edits. The list is refreshed only when the form returns OK.
		/// </summary>
		public DialogResult EditConfiguration(CyviViaFirewall ldf)
		{
			ldf.Refresh();
			
			CyviViaFirewallForm	dlg = new CyviViaFirewallForm(this, ldf);

			if (!HasEditRights)
				MakeReadOnly.ApplyReadOnlyMode(dlg, null, !HasEditRights);

			DialogResult result = dlg.ShowDialog();
			if (result == DialogResult.OK)
				Refresh(true);

			return result;
		}

		/// <summary>
		/// Clears Owner and assigns this node's OwnerID, so a new configuration belongs to the node
		/// it was created under.
		/// </summary>
		public void NewConfiguration(CyviViaFirewall ldf)
		{
			ldf.Owner		= null;
            ldf.OwnerID     = this.OwnerID;

			EditConfiguration(ldf);
		}

		protected override void HandleNewMenuClick(object sender, System.EventArgs e)
		{
			CyviViaFirewall	behavior = CyviViaFirewall.GetNewBehavior();
	
			NewConfiguration(behavior);
		}

		public override bool				CanExport					{ get { return PatchForm.HasSecurityEditOrDeployRight; } }

		/// <summary>
		/// The first argument of each column is the key of the field it shows, and the last is its
		/// width in pixels.
		/// </summary>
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
