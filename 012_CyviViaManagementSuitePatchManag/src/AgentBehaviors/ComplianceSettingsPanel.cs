/*
 * Shows and loads the compliance behavior settings: scheduled and network-triggered scans, repair
 * options, an 802.1x option, and failure-scan options that depend on an AV license. OnLoad copies
 * values from pm.agentBehavior into the controls. It then calls the two CheckedChanged handlers
 * directly, so dependent controls are enabled or disabled to match. The controls are public
 * fields, so code outside the class can read and set them. ValidateInput accepts any state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	public class ComplianceSettingsPanel : AgentBehaviorBasePanel
	{
		private System.Windows.Forms.GroupBox groupBoxAVSettings;
		public System.Windows.Forms.CheckBox checkBoxLTACheck;
		private System.Windows.Forms.Label label18;
		public System.Windows.Forms.CheckBox checkBoxCompliance;
		private System.Windows.Forms.GroupBox groupBox7;
		public System.Windows.Forms.CheckBox checkBox8021x;
		private System.Windows.Forms.Label label17;
		public System.Windows.Forms.CheckBox checkBoxAutoFixCompliance;
		public System.Windows.Forms.CheckBox checkBoxRepairAllDetectedItemsCompliance;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label16;
		public System.Windows.Forms.CheckBox checkBoxUserIPAddr;
		public System.Windows.Forms.CheckBox checkBoxScanCompliance;
		public System.Windows.Forms.CheckBox checkBoxUser;
		private System.Windows.Forms.Label labelEvery;
		/// <summary>
		/// DropDownList style limits the choice to the six entries loaded from resources.
		/// </summary>
		public System.Windows.Forms.ComboBox comboBoxFrequency;
		public System.Windows.Forms.CheckBox checkBoxScanAfterNetworkEvent;
		public System.Windows.Forms.CheckBox checkBoxRemoveAgentConfig;
		public System.Windows.Forms.CheckBox defaultSettingCheck;
		private System.Windows.Forms.ToolTip toolTip1;
		private IContainer components;

		public ComplianceSettingsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComplianceSettingsPanel));
			this.groupBoxAVSettings = new System.Windows.Forms.GroupBox();
			this.checkBoxLTACheck = new System.Windows.Forms.CheckBox();
			this.label18 = new System.Windows.Forms.Label();
			this.checkBoxCompliance = new System.Windows.Forms.CheckBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.checkBox8021x = new System.Windows.Forms.CheckBox();
			this.label17 = new System.Windows.Forms.Label();
			this.checkBoxAutoFixCompliance = new System.Windows.Forms.CheckBox();
			this.checkBoxRepairAllDetectedItemsCompliance = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.checkBoxUserIPAddr = new System.Windows.Forms.CheckBox();
			this.checkBoxScanCompliance = new System.Windows.Forms.CheckBox();
			this.checkBoxUser = new System.Windows.Forms.CheckBox();
			this.labelEvery = new System.Windows.Forms.Label();
			this.comboBoxFrequency = new System.Windows.Forms.ComboBox();
			this.checkBoxScanAfterNetworkEvent = new System.Windows.Forms.CheckBox();
			this.checkBoxRemoveAgentConfig = new System.Windows.Forms.CheckBox();
			this.defaultSettingCheck = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxAVSettings.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxAVSettings
			// 
			this.groupBoxAVSettings.Controls.Add(this.checkBoxLTACheck);
			this.groupBoxAVSettings.Controls.Add(this.label18);
			this.groupBoxAVSettings.Controls.Add(this.checkBoxCompliance);
			resources.ApplyResources(this.groupBoxAVSettings, "groupBoxAVSettings");
			this.groupBoxAVSettings.Name = "groupBoxAVSettings";
			this.groupBoxAVSettings.TabStop = false;
			// 
			// checkBoxLTACheck
			// 
			resources.ApplyResources(this.checkBoxLTACheck, "checkBoxLTACheck");
			this.checkBoxLTACheck.Name = "checkBoxLTACheck";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// checkBoxCompliance
			// 
			resources.ApplyResources(this.checkBoxCompliance, "checkBoxCompliance");
			this.checkBoxCompliance.Name = "checkBoxCompliance";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.checkBox8021x);
			this.groupBox7.Controls.Add(this.label17);
			this.groupBox7.Controls.Add(this.checkBoxAutoFixCompliance);
			this.groupBox7.Controls.Add(this.checkBoxRepairAllDetectedItemsCompliance);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// checkBox8021x
			// 
			resources.ApplyResources(this.checkBox8021x, "checkBox8021x");
			this.checkBox8021x.Name = "checkBox8021x";
			this.checkBox8021x.UseVisualStyleBackColor = true;
			this.checkBox8021x.CheckedChanged += new System.EventHandler(this.checkBox8021x_CheckedChanged);
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// checkBoxAutoFixCompliance
			// 
			resources.ApplyResources(this.checkBoxAutoFixCompliance, "checkBoxAutoFixCompliance");
			this.checkBoxAutoFixCompliance.Checked = true;
			this.checkBoxAutoFixCompliance.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAutoFixCompliance.Name = "checkBoxAutoFixCompliance";
			// 
			// checkBoxRepairAllDetectedItemsCompliance
			// 
			resources.ApplyResources(this.checkBoxRepairAllDetectedItemsCompliance, "checkBoxRepairAllDetectedItemsCompliance");
			this.checkBoxRepairAllDetectedItemsCompliance.Name = "checkBoxRepairAllDetectedItemsCompliance";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label16);
			this.groupBox5.Controls.Add(this.checkBoxUserIPAddr);
			this.groupBox5.Controls.Add(this.checkBoxScanCompliance);
			this.groupBox5.Controls.Add(this.checkBoxUser);
			this.groupBox5.Controls.Add(this.labelEvery);
			this.groupBox5.Controls.Add(this.comboBoxFrequency);
			this.groupBox5.Controls.Add(this.checkBoxScanAfterNetworkEvent);
			this.groupBox5.Controls.Add(this.checkBoxRemoveAgentConfig);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// checkBoxUserIPAddr
			// 
			resources.ApplyResources(this.checkBoxUserIPAddr, "checkBoxUserIPAddr");
			this.checkBoxUserIPAddr.Name = "checkBoxUserIPAddr";
			// 
			// checkBoxScanCompliance
			// 
			resources.ApplyResources(this.checkBoxScanCompliance, "checkBoxScanCompliance");
			this.checkBoxScanCompliance.Name = "checkBoxScanCompliance";
			this.checkBoxScanCompliance.CheckedChanged += new System.EventHandler(this.checkBoxScanCompliance_CheckedChanged);
			// 
			// checkBoxUser
			// 
			resources.ApplyResources(this.checkBoxUser, "checkBoxUser");
			this.checkBoxUser.Name = "checkBoxUser";
			// 
			// labelEvery
			// 
			resources.ApplyResources(this.labelEvery, "labelEvery");
			this.labelEvery.Name = "labelEvery";
			// 
			// comboBoxFrequency
			// 
			this.comboBoxFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxFrequency, "comboBoxFrequency");
			this.comboBoxFrequency.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrequency.Items"),
            resources.GetString("comboBoxFrequency.Items1"),
            resources.GetString("comboBoxFrequency.Items2"),
            resources.GetString("comboBoxFrequency.Items3"),
            resources.GetString("comboBoxFrequency.Items4"),
            resources.GetString("comboBoxFrequency.Items5")});
			this.comboBoxFrequency.Name = "comboBoxFrequency";
			// 
			// checkBoxScanAfterNetworkEvent
			// 
			resources.ApplyResources(this.checkBoxScanAfterNetworkEvent, "checkBoxScanAfterNetworkEvent");
			this.checkBoxScanAfterNetworkEvent.Name = "checkBoxScanAfterNetworkEvent";
			this.checkBoxScanAfterNetworkEvent.CheckedChanged += new System.EventHandler(this.checkBoxScanAfterNetworkEvent_CheckedChanged);
			// 
			// checkBoxRemoveAgentConfig
			// 
			resources.ApplyResources(this.checkBoxRemoveAgentConfig, "checkBoxRemoveAgentConfig");
			this.checkBoxRemoveAgentConfig.Name = "checkBoxRemoveAgentConfig";
			// 
			// defaultSettingCheck
			// 
			resources.ApplyResources(this.defaultSettingCheck, "defaultSettingCheck");
			this.defaultSettingCheck.Name = "defaultSettingCheck";
			this.defaultSettingCheck.UseVisualStyleBackColor = true;
			// 
			// ComplianceSettingsPanel
			// 
			this.Controls.Add(this.defaultSettingCheck);
			this.Controls.Add(this.groupBoxAVSettings);
			this.Controls.Add(this.groupBox7);
			this.Controls.Add(this.groupBox5);
			this.Name = "ComplianceSettingsPanel";
			resources.ApplyResources(this, "$this");
			this.groupBoxAVSettings.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public override string TreeNodeName
		{
			get
			{
				return (PatchBiz.PatchResources.GetString("AgentBehavior.ComplianceNodeName"));
			}
		}

		public override bool OnLoad()
		{
			toolTip1.SetToolTip(this.groupBox5, PatchBiz.PatchResources.GetString("Message_NotMac"));
			toolTip1.SetToolTip(this.groupBox7, PatchBiz.PatchResources.GetString("Message_NotMac"));
			toolTip1.SetToolTip(this.groupBoxAVSettings, PatchBiz.PatchResources.GetString("Message_NotMac"));

			defaultSettingCheck.Checked = false;
			defaultSettingCheck.Visible = false;

			checkBoxRemoveAgentConfig.Checked = (bool)this.pm.agentBehavior.GetBool("Compliance_RemoveAgentConfigSchedule");

			// A frequency of 0, which is also the value returned when the key is absent, means no
			// scheduled scan, so the schedule checkbox, user option and combo keep their current
			// values.
			int scanFrequency = this.pm.agentBehavior.GetIntValue("Compliance_ScanFrequency", 0);
			if (scanFrequency != 0)
			{
				checkBoxScanCompliance.Checked = true;
				checkBoxUser.Checked = (bool)this.pm.agentBehavior.GetBool("Compliance_HFScanWhenUserLoggedIn");
				comboBoxFrequency.SelectedIndex = AgentBehaviorForm.ConvertFrequencySecondsToIndex(scanFrequency);
			}

			// The user-IP option is read only when network-event scanning is on; otherwise it is
			// left as it is.
			if ((bool)this.pm.agentBehavior.GetBool("Compliance_ScanAfterNetworkEvent"))
			{
				checkBoxScanAfterNetworkEvent.Checked = true;
				checkBoxUserIPAddr.Checked = (bool)this.pm.agentBehavior.GetBool("Compliance_HFScanWhenUserLoggedInIpAddr");
			}

			checkBoxRepairAllDetectedItemsCompliance.Checked = (bool)this.pm.agentBehavior.GetBool("FixNow");
			checkBoxAutoFixCompliance.Checked = (bool)this.pm.agentBehavior.GetBool("autofix");

			// The handlers are called directly, with null arguments they ignore, because setting
			// Checked raises CheckedChanged only when the value changes; without these calls, a
			// box that stayed unchecked would leave its dependent controls in their designer
			// state.
			checkBoxScanCompliance_CheckedChanged(null, null);
			checkBoxScanAfterNetworkEvent_CheckedChanged(null, null);

			//AV Stuff...
			checkBoxCompliance.Checked = (bool)this.pm.agentBehavior.GetBool("ComplianceScanOnFailure");
			checkBoxLTACheck.Checked = (bool)this.pm.agentBehavior.GetBool("LTAScanOnFailure");
			// Without an AV license the stored failure-scan values are still shown, but the whole
			// group is disabled so they cannot be edited.
			if (!PatchBiz.GlobalBiz.CyviViaAVIsLicensed)
			{
				this.groupBoxAVSettings.Enabled = false;
			}

			return (true);
		}

		internal override bool ValidateInput()
		{
			return (true);
		}

		private void checkBoxScanCompliance_CheckedChanged(object sender, EventArgs e)
		{
			bool doScheduledScan = checkBoxScanCompliance.Checked;
			this.labelEvery.Enabled = doScheduledScan;
			this.comboBoxFrequency.Enabled = doScheduledScan;
			// With no selection yet (index -1, as when the frequency is 0 on load), the first
			// entry is selected so the combo never shows blank.
			if (comboBoxFrequency.SelectedIndex < 0)
			{
				comboBoxFrequency.SelectedIndex = 0;
			}
			this.checkBoxUser.Enabled = checkBoxScanCompliance.Checked;
		}

		private void checkBoxScanAfterNetworkEvent_CheckedChanged(object sender, EventArgs e)
		{
			this.checkBoxUserIPAddr.Enabled = checkBoxScanAfterNetworkEvent.Checked;
		}

		private void checkBox8021x_CheckedChanged(object sender, EventArgs e)
		{
			// Delegates to pm.Update8021xImpactedControls, so this panel itself changes no control
			// here.
			pm.Update8021xImpactedControls();
		}
	}
}
