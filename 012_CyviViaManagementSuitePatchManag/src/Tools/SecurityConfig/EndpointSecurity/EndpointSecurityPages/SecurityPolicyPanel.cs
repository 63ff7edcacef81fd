/*
 * Edits a default security policy in place through check boxes and drop-downs. OnLoad takes the
 * policy from the panel manager, and LoadSettings fills the learning-list combo and four behavior
 * combos from AgentBehavior.GetBehaviors, each under its own type code. Check-box handlers enable
 * or disable the matching combo and manage button; the HIPS and firewall handlers also write their
 * flag straight into the policy and re-evaluate the trusted-file-list panel. Manage buttons open
 * ManageAgentBehaviors and then reload the combo. SaveSettings copies every flag and selected guid
 * back to the policy. OnLoad must run before ShowPanel, painting or any handler, because these all
 * read pm and securityPolicy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Settings;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	using TrustedFileList = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList;
	using DeviceControl = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
	using CyviViaFirewall = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall;

	/// <summary>
	/// Summary description for SecurityPolicyPanel.
	/// </summary>
	public class SecurityPolicyPanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
	{
        /// <summary>
        /// Set in OnLoad from PanelManager; supplies the default policy and the
        /// associatedAppFileLists count used by updateFileListsEnabledStatus.
        /// </summary>
        private EndpointSecurityManager pm;
		private System.Windows.Forms.Panel panelPolicies;
		private System.Windows.Forms.CheckBox checkBoxUseDeviceControl;
		private System.Windows.Forms.CheckBox checkBoxUseCyviViaFirewall;
		private System.Windows.Forms.CheckBox checkBoxUseHIPS;
		private System.Windows.Forms.Button buttonManageDeviceControl;
		private System.Windows.Forms.Label labelSeparator1;
		private System.Windows.Forms.ComboBox comboBoxCyviViaFirewallConfigs;
		private System.Windows.Forms.Label labelComponents;
		private System.Windows.Forms.Button buttonManageCyviViaFirewall;
		private System.Windows.Forms.ComboBox comboBoxHIPSConfigs;
		private System.Windows.Forms.Button buttonManageHIPS;
		private System.Windows.Forms.ComboBox comboBoxDeviceControlConfigs;
		private System.Windows.Forms.Panel panelTrustedFileLists;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label applicationFileListsLabel;
		private System.Windows.Forms.ComboBox appFileListsCombo;
		private System.Windows.Forms.Button viewButton;
		private System.Windows.Forms.Label labelApplicationFileLists;
		private System.Windows.Forms.Label labelSeparator2;
		private System.Windows.Forms.Button buttonManageAM;
		private System.Windows.Forms.CheckBox checkBoxUseApplicationManager;
		private System.Windows.Forms.ComboBox comboBoxAMConfigs;

        public List<TrustedFileList> trustedFileLists;

        /// <summary>
        /// Type codes passed to AgentBehavior.GetBehaviors, ManageAgentBehaviors and FindWithGuid;
        /// each combo is filled and managed under exactly one of them.
        /// </summary>
        private const int BehaviorTypeHips = 4;
        private const int BehaviorTypeDeviceControl = 8;
        private const int BehaviorTypeCyviViaFirewall = 13;
        private const int BehaviorTypeTrustedFileList = 15;
        private const int BehaviorTypeApplicationManager = 55;
        /// <summary>
        /// Behaviors with this owner ID are listed for every user by ShouldShowOwnerID.
        /// </summary>
        private const int SystemOwnerID = 1;

		private void LoadSettings()
		{
			//populate with list of manageable trusted file lists
			ArrayList lists = AgentBehavior.GetBehaviors(BehaviorTypeTrustedFileList);
			foreach (TrustedFileList list in lists)
			{
				// A list goes into the combo if the user may edit it, or if it is the policy's
				// current learning list, so the saved choice still shows for users without edit
				// rights.
				if (list.UserHasEditRight() || list.Guid == securityPolicy.LearningListGuid)
				{
					appFileListsCombo.Items.Add(list);
				}

				//then select appropriate learning list
				if (list.Guid == securityPolicy.LearningListGuid)
				{
					// Setting SelectedItem raises appFileListsCombo_SelectedIndexChanged, which
					// writes the same guid back to the policy.
					appFileListsCombo.SelectedItem = list;
				}
			}
			// Each assignment raises CheckedChanged only when the value changes; the HIPS and
			// firewall handlers then write the same flag back and read pm, which is why OnLoad
			// sets pm first.
			checkBoxUseDeviceControl.Checked = securityPolicy.UseDeviceControl;
            checkBoxUseHIPS.Checked = securityPolicy.UseHIPS;
			checkBoxUseCyviViaFirewall.Checked = securityPolicy.UseCyviViaFirewall;
            checkBoxUseApplicationManager.Checked = securityPolicy.UseValroTro;

            //load stuff
            LoadBehaviorSettings(comboBoxDeviceControlConfigs, BehaviorTypeDeviceControl, securityPolicy.DeviceControlGuid);
            // Each combo is given the policy's stored guid, so LoadBehaviorSettings selects that
            // behavior, or index 0 if it is not among the behaviors shown to this user.
            LoadBehaviorSettings(comboBoxHIPSConfigs, BehaviorTypeHips, securityPolicy.HIPSGuid);
            LoadBehaviorSettings(comboBoxCyviViaFirewallConfigs, BehaviorTypeCyviViaFirewall, securityPolicy.CyviViaFirewallGuid);
            LoadBehaviorSettings(comboBoxAMConfigs, BehaviorTypeApplicationManager, securityPolicy.ValroTroGuid);
		}

        /// <summary>
        /// Depends on every combo having a selection, which LoadBehaviorSettings sets up by falling
        /// back to index 0.
        /// </summary>
        public void SaveSettings()
        {
            securityPolicy.UseDeviceControl = checkBoxUseDeviceControl.Checked;
            securityPolicy.UseHIPS = checkBoxUseHIPS.Checked;
            securityPolicy.UseCyviViaFirewall = checkBoxUseCyviViaFirewall.Checked;
            securityPolicy.UseValroTro = checkBoxUseApplicationManager.Checked;

            // Each cast must match the item type that GetBehaviors returns for that combo's type
            // code.
            securityPolicy.DeviceControlGuid = ((DeviceControl)comboBoxDeviceControlConfigs.SelectedItem).Guid;
            securityPolicy.HIPSGuid = ((HipsState)comboBoxHIPSConfigs.SelectedItem).Guid;
            securityPolicy.CyviViaFirewallGuid = ((CyviViaFirewall)comboBoxCyviViaFirewallConfigs.SelectedItem).Guid;
            securityPolicy.ValroTroGuid = ((ValroTroBehavior)comboBoxAMConfigs.SelectedItem).Guid;
        }

		public SecurityPolicyPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityPolicyPanel));
            this.panelPolicies = new System.Windows.Forms.Panel();
            this.buttonManageAM = new System.Windows.Forms.Button();
            this.checkBoxUseApplicationManager = new System.Windows.Forms.CheckBox();
            this.comboBoxAMConfigs = new System.Windows.Forms.ComboBox();
            this.checkBoxUseDeviceControl = new System.Windows.Forms.CheckBox();
            this.checkBoxUseCyviViaFirewall = new System.Windows.Forms.CheckBox();
            this.checkBoxUseHIPS = new System.Windows.Forms.CheckBox();
            this.buttonManageDeviceControl = new System.Windows.Forms.Button();
            this.labelSeparator1 = new System.Windows.Forms.Label();
            this.comboBoxCyviViaFirewallConfigs = new System.Windows.Forms.ComboBox();
            this.labelComponents = new System.Windows.Forms.Label();
            this.buttonManageCyviViaFirewall = new System.Windows.Forms.Button();
            this.comboBoxHIPSConfigs = new System.Windows.Forms.ComboBox();
            this.buttonManageHIPS = new System.Windows.Forms.Button();
            this.comboBoxDeviceControlConfigs = new System.Windows.Forms.ComboBox();
            this.panelTrustedFileLists = new System.Windows.Forms.Panel();
            this.labelApplicationFileLists = new System.Windows.Forms.Label();
            this.applicationFileListsLabel = new System.Windows.Forms.Label();
            this.labelSeparator2 = new System.Windows.Forms.Label();
            this.appFileListsCombo = new System.Windows.Forms.ComboBox();
            this.viewButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelPolicies.SuspendLayout();
            this.panelTrustedFileLists.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPolicies
            // 
            this.panelPolicies.Controls.Add(this.buttonManageAM);
            this.panelPolicies.Controls.Add(this.checkBoxUseApplicationManager);
            this.panelPolicies.Controls.Add(this.comboBoxAMConfigs);
            this.panelPolicies.Controls.Add(this.checkBoxUseDeviceControl);
            this.panelPolicies.Controls.Add(this.checkBoxUseCyviViaFirewall);
            this.panelPolicies.Controls.Add(this.checkBoxUseHIPS);
            this.panelPolicies.Controls.Add(this.buttonManageDeviceControl);
            this.panelPolicies.Controls.Add(this.labelSeparator1);
            this.panelPolicies.Controls.Add(this.comboBoxCyviViaFirewallConfigs);
            this.panelPolicies.Controls.Add(this.labelComponents);
            this.panelPolicies.Controls.Add(this.buttonManageCyviViaFirewall);
            this.panelPolicies.Controls.Add(this.comboBoxHIPSConfigs);
            this.panelPolicies.Controls.Add(this.buttonManageHIPS);
            this.panelPolicies.Controls.Add(this.comboBoxDeviceControlConfigs);
            resources.ApplyResources(this.panelPolicies, "panelPolicies");
            this.panelPolicies.Name = "panelPolicies";
            // 
            // buttonManageAM
            // 
            resources.ApplyResources(this.buttonManageAM, "buttonManageAM");
            this.buttonManageAM.Name = "buttonManageAM";
            this.buttonManageAM.UseVisualStyleBackColor = true;
            this.buttonManageAM.Click += new System.EventHandler(this.buttonManageAM_Click);
            // 
            // checkBoxUseApplicationManager
            // 
            resources.ApplyResources(this.checkBoxUseApplicationManager, "checkBoxUseApplicationManager");
            this.checkBoxUseApplicationManager.Name = "checkBoxUseApplicationManager";
            this.checkBoxUseApplicationManager.UseVisualStyleBackColor = true;
            this.checkBoxUseApplicationManager.CheckedChanged += new System.EventHandler(this.checkBoxUseApplicationManager_CheckedChanged);
            // 
            // comboBoxAMConfigs
            // 
            this.comboBoxAMConfigs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAMConfigs, "comboBoxAMConfigs");
            this.comboBoxAMConfigs.Name = "comboBoxAMConfigs";
            this.comboBoxAMConfigs.SelectedIndexChanged += new System.EventHandler(this.comboBoxBehavior_SelectedIndexChanged);
            // 
            // checkBoxUseDeviceControl
            // 
            resources.ApplyResources(this.checkBoxUseDeviceControl, "checkBoxUseDeviceControl");
            this.checkBoxUseDeviceControl.Name = "checkBoxUseDeviceControl";
            this.checkBoxUseDeviceControl.UseVisualStyleBackColor = true;
            this.checkBoxUseDeviceControl.CheckedChanged += new System.EventHandler(this.checkBoxUseDeviceControl_CheckedChanged);
            // 
            // checkBoxUseCyviViaFirewall
            // 
            resources.ApplyResources(this.checkBoxUseCyviViaFirewall, "checkBoxUseCyviViaFirewall");
            this.checkBoxUseCyviViaFirewall.Name = "checkBoxUseCyviViaFirewall";
            this.checkBoxUseCyviViaFirewall.UseVisualStyleBackColor = true;
            this.checkBoxUseCyviViaFirewall.CheckedChanged += new System.EventHandler(this.checkBoxUseCyviViaFirewall_CheckedChanged);
            // 
            // checkBoxUseHIPS
            // 
            resources.ApplyResources(this.checkBoxUseHIPS, "checkBoxUseHIPS");
            this.checkBoxUseHIPS.Name = "checkBoxUseHIPS";
            this.checkBoxUseHIPS.UseVisualStyleBackColor = true;
            this.checkBoxUseHIPS.CheckedChanged += new System.EventHandler(this.checkBoxUseHIPS_CheckedChanged);
            // 
            // buttonManageDeviceControl
            // 
            resources.ApplyResources(this.buttonManageDeviceControl, "buttonManageDeviceControl");
            this.buttonManageDeviceControl.Name = "buttonManageDeviceControl";
            this.buttonManageDeviceControl.UseVisualStyleBackColor = true;
            this.buttonManageDeviceControl.Click += new System.EventHandler(this.buttonManageDeviceControl_Click);
            // 
            // labelSeparator1
            // 
            this.labelSeparator1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelSeparator1, "labelSeparator1");
            this.labelSeparator1.Name = "labelSeparator1";
            // 
            // comboBoxCyviViaFirewallConfigs
            // 
            this.comboBoxCyviViaFirewallConfigs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCyviViaFirewallConfigs, "comboBoxCyviViaFirewallConfigs");
            this.comboBoxCyviViaFirewallConfigs.Name = "comboBoxCyviViaFirewallConfigs";
            this.comboBoxCyviViaFirewallConfigs.SelectedIndexChanged += new System.EventHandler(this.comboBoxBehavior_SelectedIndexChanged);
            // 
            // labelComponents
            // 
            resources.ApplyResources(this.labelComponents, "labelComponents");
            this.labelComponents.Name = "labelComponents";
            // 
            // buttonManageCyviViaFirewall
            // 
            resources.ApplyResources(this.buttonManageCyviViaFirewall, "buttonManageCyviViaFirewall");
            this.buttonManageCyviViaFirewall.Name = "buttonManageCyviViaFirewall";
            this.buttonManageCyviViaFirewall.UseVisualStyleBackColor = true;
            this.buttonManageCyviViaFirewall.Click += new System.EventHandler(this.buttonManageCyviViaFirewall_Click);
            // 
            // comboBoxHIPSConfigs
            // 
            this.comboBoxHIPSConfigs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxHIPSConfigs, "comboBoxHIPSConfigs");
            this.comboBoxHIPSConfigs.Name = "comboBoxHIPSConfigs";
            this.comboBoxHIPSConfigs.SelectedIndexChanged += new System.EventHandler(this.comboBoxBehavior_SelectedIndexChanged);
            // 
            // buttonManageHIPS
            // 
            resources.ApplyResources(this.buttonManageHIPS, "buttonManageHIPS");
            this.buttonManageHIPS.Name = "buttonManageHIPS";
            this.buttonManageHIPS.UseVisualStyleBackColor = true;
            this.buttonManageHIPS.Click += new System.EventHandler(this.buttonManageHIPS_Click);
            // 
            // comboBoxDeviceControlConfigs
            // 
            this.comboBoxDeviceControlConfigs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxDeviceControlConfigs, "comboBoxDeviceControlConfigs");
            this.comboBoxDeviceControlConfigs.Name = "comboBoxDeviceControlConfigs";
            this.comboBoxDeviceControlConfigs.SelectedIndexChanged += new System.EventHandler(this.comboBoxBehavior_SelectedIndexChanged);
            // 
            // panelTrustedFileLists
            // 
            this.panelTrustedFileLists.Controls.Add(this.labelApplicationFileLists);
            this.panelTrustedFileLists.Controls.Add(this.applicationFileListsLabel);
            this.panelTrustedFileLists.Controls.Add(this.labelSeparator2);
            this.panelTrustedFileLists.Controls.Add(this.appFileListsCombo);
            this.panelTrustedFileLists.Controls.Add(this.viewButton);
            resources.ApplyResources(this.panelTrustedFileLists, "panelTrustedFileLists");
            this.panelTrustedFileLists.Name = "panelTrustedFileLists";
            // 
            // labelApplicationFileLists
            // 
            resources.ApplyResources(this.labelApplicationFileLists, "labelApplicationFileLists");
            this.labelApplicationFileLists.Name = "labelApplicationFileLists";
            // 
            // applicationFileListsLabel
            // 
            this.applicationFileListsLabel.AllowDrop = true;
            resources.ApplyResources(this.applicationFileListsLabel, "applicationFileListsLabel");
            this.applicationFileListsLabel.Name = "applicationFileListsLabel";
            // 
            // labelSeparator2
            // 
            this.labelSeparator2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelSeparator2, "labelSeparator2");
            this.labelSeparator2.Name = "labelSeparator2";
            // 
            // appFileListsCombo
            // 
            this.appFileListsCombo.AllowDrop = true;
            this.appFileListsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.appFileListsCombo.FormattingEnabled = true;
            resources.ApplyResources(this.appFileListsCombo, "appFileListsCombo");
            this.appFileListsCombo.Name = "appFileListsCombo";
            this.appFileListsCombo.SelectedIndexChanged += new System.EventHandler(this.appFileListsCombo_SelectedIndexChanged);
            // 
            // viewButton
            // 
            resources.ApplyResources(this.viewButton, "viewButton");
            this.viewButton.Name = "viewButton";
            this.viewButton.UseVisualStyleBackColor = true;
            this.viewButton.Click += new System.EventHandler(this.onClick);
            // 
            // SecurityPolicyPanel
            // 
            this.Controls.Add(this.panelTrustedFileLists);
            this.Controls.Add(this.panelPolicies);
            this.Name = "SecurityPolicyPanel";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.onPaint);
            this.panelPolicies.ResumeLayout(false);
            this.panelPolicies.PerformLayout();
            this.panelTrustedFileLists.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The policy object taken from pm in OnLoad; the handlers and SaveSettings change it
        /// directly.
        /// </summary>
        SecurityPolicy securityPolicy;

        #region Overriden PanelObject Methods
        public override String TreeNodeName
        {
            get
            {
                return PatchResources.GetString(@"TreeNodeName.DefaultPolicy");
            }
        }

        public override bool OnLoad()
        {
            // pm and securityPolicy are assigned before LoadSettings because the CheckedChanged
            // and SelectedIndexChanged events that LoadSettings triggers use both.
            pm = (EndpointSecurityManager)PanelManager;
            securityPolicy = pm.agentBehavior.DefaultPolicy;
            LoadSettings();
            return true;
        }

		/// <summary>
		/// Check-box setters raise no event when the value is unchanged, so a box loaded as false
		/// never ran its handler. Calling each handler here with null arguments brings the combos
		/// and buttons into line with the boxes before the panel shows.
		/// </summary>
		public override void ShowPanel()
		{
			checkBoxUseDeviceControl_CheckedChanged(null, null);
			checkBoxUseHIPS_CheckedChanged(null, null);
			checkBoxUseCyviViaFirewall_CheckedChanged(null, null);
            checkBoxUseApplicationManager_CheckedChanged(null, null);
			base.ShowPanel();
		}
        #endregion

        /// <summary>
        /// Admins and the system owner ID see every behavior. Other users see only the behaviors
        /// that DBConsoleUser.IsMine reports for them.
        /// </summary>
        bool ShouldShowOwnerID(int ownerID)
        {
            if (((TreeListNodeEx)Global.MainForm.User).IsAdmin || ownerID == SystemOwnerID)
                return true;
            else
                return DBConsoleUser.IsMine(ownerID);
        }

        /// <summary>
        /// Rebuilds the combo from scratch. With a guid given, the visible behavior with that guid
        /// is selected; with null, the item flagged Default is selected, and the last one wins if
        /// several are flagged. Example: guid null, items A (not default) and B (default), so B is
        /// selected. If nothing is selected, index 0 is used.
        /// </summary>
        void LoadBehaviorSettings(ComboBox comboBox, int behaviorType, string selectedBehaviorGuid)
        {
            comboBox.Items.Clear();

            ArrayList lists = AgentBehavior.GetBehaviors(behaviorType);

            foreach (AgentBehavior agentBehavior in lists)
            {
                if (ShouldShowOwnerID(agentBehavior.OwnerIDAsInt))
                {
                    // add a behavior to the drop down box
                    comboBox.Items.Add(agentBehavior);

                    // select the selected guid
                    // if no selected guid is passed into this function, use the default
                    if(selectedBehaviorGuid != null)
                    {
                        if(selectedBehaviorGuid == agentBehavior.Guid)
                        {
                            comboBox.SelectedItem = agentBehavior;
                        }
                    }
                    else if(agentBehavior.Default)
                    {
                        comboBox.SelectedItem = agentBehavior;
                    }
                }
            }

            // make sure that the drop down box is wide enough to show the full agent behavior name.
            comboBox.DropDownWidth = MeasureDropDownWidth(comboBox);

            // Covers a guid that is not among the visible behaviors, and a null guid when no
            // visible behavior is flagged Default.
            if(comboBox.SelectedItem == null)
            {
                comboBox.SelectedIndex = 0;
            }
        }

		public bool ValidateInput()
		{
            return true;
		}

        public override HelpIDs HelpID
        {
            get
            {
                return (HelpIDs)HelpIDs.MANAGE_ENDPOINT_SECURITY_MANAGEMENT_DLG_SECURITY_POLICY;
            }
        }

        #region HIPS

        private void ShowHipsInstallWarning()
		{
		}
        #endregion

        #region Event Handlers

        /// <summary>
        /// Unlike the device-control and application-manager handlers, this one and the firewall
        /// one store the flag in the policy immediately and re-evaluate the trusted-file-list
        /// panel, because that panel depends on these two boxes.
        /// </summary>
        private void checkBoxUseHIPS_CheckedChanged(object sender, System.EventArgs e)
		{
			updateFileListsEnabledStatus();
			securityPolicy.UseHIPS = checkBoxUseHIPS.Checked;
			comboBoxHIPSConfigs.Enabled = checkBoxUseHIPS.Checked;
			buttonManageHIPS.Enabled = checkBoxUseHIPS.Checked;

			if (checkBoxUseHIPS.Checked && Visible)
			{
				ShowHipsInstallWarning();
			}
		}

		private void checkBoxUseCyviViaFirewall_CheckedChanged(object sender, System.EventArgs e)
		{
			updateFileListsEnabledStatus();
            securityPolicy.UseCyviViaFirewall = checkBoxUseCyviViaFirewall.Checked;
			comboBoxCyviViaFirewallConfigs.Enabled = checkBoxUseCyviViaFirewall.Checked;
			buttonManageCyviViaFirewall.Enabled = checkBoxUseCyviViaFirewall.Checked;
		}

		/// <summary>
		/// This flag, and the application-manager one, reach the policy only through SaveSettings.
		/// </summary>
		private void checkBoxUseDeviceControl_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxDeviceControlConfigs.Enabled = checkBoxUseDeviceControl.Checked;
			buttonManageDeviceControl.Enabled = checkBoxUseDeviceControl.Checked;
        }

        private void checkBoxUseApplicationManager_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxAMConfigs.Enabled = checkBoxUseApplicationManager.Checked;
			buttonManageAM.Enabled = checkBoxUseApplicationManager.Checked;
        }

        /// <summary>
        /// Passes the current selection's name and guid to the dialog, then reloads the combo in
        /// both outcomes so it matches the behaviors as stored after the dialog closes. OK selects
        /// the dialog's chosen guid; any other result restores the previous one.
        /// </summary>
        private void manageConfigurations(ComboBox comboBox, int behaviorType, string behaviorGuid)
        {
			string name = ((AgentBehavior)comboBox.SelectedItem).Name;
            ManageAgentBehaviors manageAgentBehaviors = new ManageAgentBehaviors(name, behaviorType, behaviorGuid);
            DialogResult okClicked = manageAgentBehaviors.ShowDialog();

            // was OK button clicked?
            if (DialogResult.OK == okClicked)
            {
                LoadBehaviorSettings(comboBox, behaviorType, manageAgentBehaviors.SelectedAgentBehaviorGuid);
            }
            else
            {
                LoadBehaviorSettings(comboBox, behaviorType, behaviorGuid);
            }
        }
        
        private void buttonManageHIPS_Click(object sender, System.EventArgs e)
		{
            // The selection's guid is read before the dialog opens, because manageConfigurations
            // clears and reloads the combo afterwards.
            manageConfigurations(comboBoxHIPSConfigs, BehaviorTypeHips, ((HipsState)comboBoxHIPSConfigs.SelectedItem).Guid);
		}

		private void buttonManageCyviViaFirewall_Click(object sender, System.EventArgs e)
		{
            manageConfigurations(comboBoxCyviViaFirewallConfigs, BehaviorTypeCyviViaFirewall, ((CyviViaFirewall)comboBoxCyviViaFirewallConfigs.SelectedItem).Guid);
		}

		private void buttonManageDeviceControl_Click(object sender, System.EventArgs e)
		{
            manageConfigurations(comboBoxDeviceControlConfigs, BehaviorTypeDeviceControl, ((DeviceControl)comboBoxDeviceControlConfigs.SelectedItem).Guid);
		}

        private void buttonManageAM_Click(object sender, EventArgs e)
        {
            manageConfigurations(comboBoxAMConfigs, BehaviorTypeApplicationManager, ((ValroTroBehavior)comboBoxAMConfigs.SelectedItem).Guid);
        }

		private int MeasureDropDownWidth(ComboBox comboBox)
		{
			// The purpose of this function is to determine the maximum width of the items inside the drop down
			// box.  This is needed because it is possible for an item to be wider than the edit portion
			// of the drop down box.  Therefore we need to make the drop down wide enough to show information
			// in it.
			Label label = new Label();
			// AutoSize makes the label's width follow its text, so after each Text change
			// Size.Width is that text's rendered width in the combo's font.
			label.AutoSize = true;
			label.Font = comboBox.Font;

			// UseCompatibleTextRendering = true does not give us an accurate measurement so we make it false
			label.UseCompatibleTextRendering = false;
			// The label is placed on the combo's parent and hidden; Dispose below removes it again
			// once measuring is done.
			comboBox.Parent.Controls.Add(label);
			label.Visible = false;

			int maximumWidth = 0;
			foreach (object item in comboBox.Items)
			{
				label.Text = item.ToString();
				int itemTextWidth = label.Size.Width;

				// if the width of the item is greater than the maximum found so far.....
				if (itemTextWidth > maximumWidth)
				{
					// ... then save this item as the maximum
					maximumWidth = itemTextWidth;
				}
			}

			// The widest text is kept only if it exceeds the box by more than 10 pixels. Example:
			// box 150 and widest 158 gives 158 <= 160, so the width stays 150; widest 175 gives
			// 175.
			label.Dispose();

			// Make sure to add a little padding to the measured size.  If we don't do this then sometimes
			// we end up a scroll bar.

			// -------------------------
			// | Very Long Behavior... ||
			// |-----------------------|
			// |12345678901234||        |
			// -------------------------
			// If we don't have padding then we have the boundary condition.

			// If the maximum width is just slightly larger than the width of the drop down box then
			// don't change it because the maximum size is too small of a difference to cause a problem.
			if (maximumWidth <= comboBox.Width + 10)
			{
				return comboBox.Width;
			}
			else
			{
				return maximumWidth;
			}
		}

		/// <summary>
		/// All four behavior combos share this handler; the tooltip shows the selected behavior's
		/// full text, which a narrow box may cut off.
		/// </summary>
		private void comboBoxBehavior_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Add a tooltip to the control
			ComboBox control = sender as ComboBox;
			if (control != null)
			{
				toolTip1.SetToolTip(control, control.SelectedItem.ToString());
			}
		}
        #endregion

        /// <summary>
        /// Enabled only when at most one application file list is associated and HIPS or the
        /// firewall is checked. Example: with a count of 2 the panel stays disabled whatever the
        /// boxes say.
        /// </summary>
        private void updateFileListsEnabledStatus()
		{
			// The text file lists panel should only enabled if there is no file list
			// and if a lockdown component is selected.

			// Check if a list was set in the Import Security Settings Tool, if so no onscreen changes should be made
			panelTrustedFileLists.Enabled = (pm.agentBehavior.associatedAppFileLists.Count <= 1)
				&& (checkBoxUseHIPS.Checked || checkBoxUseCyviViaFirewall.Checked);
		}

        /// <summary>
        /// The list is fetched again by guid before opening the form, so TrustedFileListForm gets
        /// the object FindWithGuid returns rather than the combo's instance.
        /// </summary>
        private void onClick(object sender, EventArgs e)
        {
			TrustedFileList list = appFileListsCombo.SelectedItem as TrustedFileList;
			list = (TrustedFileList)TrustedFileList.FindWithGuid(BehaviorTypeTrustedFileList, list.Guid);
			System.Windows.Forms.Form dialog = new TrustedFileListForm(null, list);
			dialog.ShowDialog();
        }

		/// <summary>
		/// Writes straight into the policy. This also fires when LoadSettings or onPaint sets
		/// SelectedItem, in which case it stores the guid the policy already holds.
		/// </summary>
		void appFileListsCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			securityPolicy.LearningListGuid = ((TrustedFileList)appFileListsCombo.SelectedItem).Guid;
		}

        /// <summary>
        /// Runs on every paint: it re-evaluates the panel's enabled state and, while the panel is
        /// enabled, reselects the combo entry whose guid equals the policy's learning list. It
        /// stops at the first match and leaves the selection alone when none matches.
        /// </summary>
        private void onPaint(object sender, PaintEventArgs e)
        {
            updateFileListsEnabledStatus();

            if (panelTrustedFileLists.Enabled)
            {
                foreach (object item in appFileListsCombo.Items)
                {
                    if (this.securityPolicy.LearningListGuid == ((TrustedFileList)item).Guid)
                    {
                        appFileListsCombo.SelectedItem = item;
                        return;
                    }
                }
            }
        }
    }
}
