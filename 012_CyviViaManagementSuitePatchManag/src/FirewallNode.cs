using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration;
using System.Collections;
using CyviVia.ManagementSuite;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Tree node that lists saved firewall profiles and opens the firewall editor for new ones.
	/// </summary>
	internal class FirewallNode : SettingsChildNode
	{
		/// <summary>
		/// This is only set by a node built with mainPatchForm true. It stays null until such a
		/// node exists, and the last one built replaces any earlier one.
		/// </summary>
		public static FirewallNode NodeInstance;

		public FirewallNode()
			: this(-1)
		{
		}

		public FirewallNode(int ownerID)
			: this(false, ownerID)
		{
		}

		public FirewallNode(bool mainPatchForm, int ownerID)
			: base(ownerID, (int)BehaviorTypeEnum.Firewall)
		{
			this.Text = PatchResources.GetString("GroupName.WindowsFirewall");
			base.ImageIndex = 101;
			base.SelectedImageIndex = 101;

			//We know that we are creating the main patch management tree so lets
			//set the reference in the class so that other parts of the code
			//that may need the reference can get to it easily.
			if (mainPatchForm)
				NodeInstance = this;

			ViewRight = (DALSALORRights)(PatchConstants.FirewallViewRight);
			EditRight = (DALSALORRights)(PatchConstants.FirewallEditRight);
			DeployRight = (DALSALORRights)(PatchConstants.FirewallDeployRight);
		}

		protected override void HandleNewMenuClick(object sender, EventArgs e)
		{
			AgentBehavior newBehavior = AgentBehavior.GetNewBehavior(AgentBehaviorType.Firewall);
			newBehavior.OwnerID = this.OwnerID;
			using (FirewallTypeForm frmType = new FirewallTypeForm())
			{
				// Nothing is created unless the type form is closed with OK.
				if (DialogResult.OK == frmType.ShowDialog())
				{
					//based on who clicked the submenu, set the OSType to the appropirate type to showcase
					if (frmType.FirewallConfigurationType == AgentBehavior.FirewallType.WindowsFirewall)
						newBehavior.OSType = AgentBehavior.FirewallType.WindowsFirewall.ToString();
					else
						newBehavior.OSType = AgentBehavior.FirewallType.WindowsFirewallConfigurationProvider.ToString();

					//Load the behavior defaults so that the editor shows the default values
					//of the new behavior.
					newBehavior.LoadBehaviorDefaults();

					//get the editor
					FirewallSettingsForm newForm = new FirewallSettingsForm(this, newBehavior);

					// The editor is not disposed here, and the list is not refreshed from its
					// result.
					newForm.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating if the node supports copy-export.
		/// </summary>
		/// <value><c>true</c> if this instance can export; otherwise, <c>false</c>.</value>
		public override bool CanExport
		{
			get
			{
				// An owner ID of zero or below never allows export. The parameterless constructor
				// passes -1.
				if (this.OwnerID <= 0)
					return false;

				return PatchForm.HasSecurityEditOrDeployRight;
			}
		}
		
		#region List Items
		/// <summary>
		/// Dynamically adds column headers for the List View based on the node type being selected
		/// </summary>
		/// <param name="listView">The ListView that we are adding the columns to.</param>
		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			listView.Columns.Add("Guid", PatchResources.GetString("ColumnHeader.ID"), 125);
			listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("Owner", PatchResources.GetString("ColumnHeader.Owner"), 180);
            listView.Columns.Add("LastSavedBy", PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
            listView.Columns.Add("LastSavedDate", PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
            listView.Columns.Add("SourceCore", PatchResources.GetString("ColumnHeader.SourceCore"), 150);
			listView.Columns.Add("Revision", PatchResources.GetString("ColumnHeader.Revision"), 45);
            listView.Columns.Add("SyncEnabledAsString", CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.SyncEnabled"), 80);
            // Unlike the antivirus list, this list has an extra OSType column. It shows the type
            // chosen in the type form when the profile was created.
            listView.Columns.Add("OSType", PatchResources.GetString("ColumnHeader.OSType"), 150);
		}

		/// <summary>
		/// This method gets ran before the listview gets dynamically populated when clicking on a node.  It
		/// clears the default Windows Firewall behavior ID so that the toolbar button is not left enabled
		/// after changing views to another node.
		/// </summary>
		/// <param name="items">The items.</param>
		protected override void OnShowListItems(ArrayList items)
		{
			// The default firewall behavior ID is cleared before the list is filled. This keeps
			// the default-behavior toolbar button from staying enabled from an earlier view. The
			// ID is written only when one is already set.
			string DefBehId = EAgentBehavior.GetDefaultBehaviorID(AgentBehaviorType.Firewall);
			if (!String.IsNullOrEmpty(DefBehId))
				EAgentBehavior.SetDefaultBehaviorID(AgentBehaviorType.Firewall, "");

			// The base population runs after the clear, so the items are shown with no default ID
			// set.
			base.OnShowListItems(items);
		}
		
		#endregion

	} //class FirewallNode

} //namespace CyviVia.ManagementSuite.PatchManagement
