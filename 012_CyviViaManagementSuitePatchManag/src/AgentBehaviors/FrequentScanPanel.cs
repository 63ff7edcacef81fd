/*
 * Edits a behavior's high-frequency scan settings through a HighFreqLocalSchedulerItem. OnLoad
 * fills the item from the behavior, hands it to the scheduler control and copies its group,
 * auto-fix, enabled flag and override behavior into the controls. OnOk reads the item back from
 * the scheduler, writes the controls' values into it and saves it to the behavior. The enable
 * checkbox sits outside panelFreq, so it stays usable while it disables everything else.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Repairs;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;
using CyviVia.ManagementSuite.WinConsole.Tools.Wizard;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	public class FrequentScanPanel : AgentBehaviorBasePanel
	{
		protected const string HighFrequencyGroupKey = "highfreq_group";
		protected const string HighFrequencyImmediateRepairKey = "highfreq_immedaiterepair";
		protected const string HighFrequencyEnabledKey = "highfreq_enabled";
		protected const string HighFrequencyBehaviorOverrideKey = "highfreq_behavioroverride";

		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.CheckBox cbImmediateRepair;
		private System.Windows.Forms.Button bGroupPicker;
		public System.Windows.Forms.TextBox customGroup;
		private System.Windows.Forms.CheckBox cbDoHighFreqScan;
		private CommonTaskSettings abSettingsOverride;
		private System.Windows.Forms.Panel panelFreq;
		private CyviVia.ManagementSuite.WinConsole.Tools.Scripts.SchedulerPanel scheduler1;

		public FrequentScanPanel()
		{
			InitializeComponent();
		}

		public override string TreeNodeName { get { return PatchResources2.TreeNode_FrequentScanPanel; } }
		public override string HelpUrl { get { string sHelpURL = string.Format(PatchResources.HelpURL, "FreqScanPanel"); return sHelpURL; } }

		/// <summary>
		/// With scanning enabled, a group and at least one trigger (schedule, IP address change or
		/// user login) are both required; with scanning disabled, nothing is checked.
		/// </summary>
		internal override bool ValidateInput()
		{
			ILocalSchedulerSettings loc_sched_itf = this.scheduler1.CompleteSettings;

			if (this.cbDoHighFreqScan.Checked)
			{
				if (string.IsNullOrEmpty(this.CustomGroupGuidOrID))
				{
					StyledMessageBox.Show(PatchResources2.HighFreqNoScanGroup, PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}
				if (!loc_sched_itf.ScheduleDrivenEnabled && !loc_sched_itf.IPAddressChangedEnabled && !loc_sched_itf.UserLoginEvent)
				{
					StyledMessageBox.Show(PatchResources2.HighFreqNoSchedule, PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The group's Guid or ID is kept in the text box's Tag, while Text shows its distinguished
		/// name; an empty value stores "" in both, which the getter returns as "" and ValidateInput
		/// treats like null.
		/// </summary>
		string CustomGroupGuidOrID
		{
			get { return customGroup.Tag == null ? null : customGroup.Tag.ToString(); }
			set 
			{
				if (string.IsNullOrEmpty(value))
				{
					customGroup.Tag = "";
					customGroup.Text = "";
				}
				else
				{
					customGroup.Tag = value;
					customGroup.Text = AgentBehavior.GetDistinguishedGroupName(customGroup.Tag.ToString());
				}
			}
		}

		bool ImmediateRepair
		{
			get { return this.cbImmediateRepair.Checked; }
			set { this.cbImmediateRepair.Checked = value; }
		}

		bool EnableHighFrequencyScan
		{
			get { return this.cbDoHighFreqScan.Checked; }
			set { this.cbDoHighFreqScan.Checked = value; }
		}

		/// <summary>
		/// The getter yields null when no behavior is selected; the setter ignores null or empty,
		/// so the null BehaviorGuid set by LoadBehaviors remains in that case.
		/// </summary>
		string BehaviorSettingsOverride
		{
			get { return this.abSettingsOverride.BehaviorSelected == null ? null : this.abSettingsOverride.BehaviorSelected.Guid; }
			set
			{
				if (!string.IsNullOrEmpty(value))
					this.abSettingsOverride.BehaviorGuid = value;
			}
		}

		public override bool OnLoad()
		{
			// LoadBehaviors resets the override control before the stored behavior Guid is applied
			// further down, so a saved override is not cleared afterwards.
			this.LoadBehaviors();
			this.abSettingsOverride.ConfigureButtonText = PatchResources2.FrequentScanConfigureButtonText;
			HighFreqLocalSchedulerItem item = new HighFreqLocalSchedulerItem();
			item.LoadFromBehavior(pm.agentBehavior); //& load specific stuff
			(this.scheduler1.CompleteSettings) = item;
			this.CustomGroupGuidOrID = item.SelectedGroup;
			this.ImmediateRepair = item.AutoFix;
			this.EnableHighFrequencyScan = item.SchedulingEnabled; 
			this.BehaviorSettingsOverride = item.SelectedBehavior;
			// Setting Checked raises CheckedChanged only when the value changes, so this explicit
			// call covers a box that was already in the loaded state.
			this.UpdateFormState();
			
			return true;
		}

		public override bool OnOk()
		{
			// The cast expects the scheduler to return a HighFreqLocalSchedulerItem, as assigned
			// in OnLoad; the values held only in this panel's controls are copied in before
			// saving.
			HighFreqLocalSchedulerItem item = (HighFreqLocalSchedulerItem)this.scheduler1.CompleteSettings;
			item.SchedulingEnabled = this.EnableHighFrequencyScan;
			item.SelectedBehavior = this.BehaviorSettingsOverride;
			item.SelectedGroup = this.CustomGroupGuidOrID;
			item.AutoFix = this.ImmediateRepair;
			item.SaveToBehavior(pm.agentBehavior);
			return true;
		}


		void UpdateFormState()
		{
			this.panelFreq.Enabled = this.EnableHighFrequencyScan;
			
		}


		/// <summary>
		/// The picker opens on the current selection; only OK replaces it, and the Guid of the
		/// chosen group is stored.
		/// </summary>
		private void bGroupPicker_Click(object sender, EventArgs e)
		{

			GroupPicker groupPicker = new GroupPicker(this.CustomGroupGuidOrID, true);
			if (DialogResult.OK == groupPicker.ShowDialog())
			{
				this.CustomGroupGuidOrID = groupPicker.SelectedGroup.Guid;
			}
		}

		private void cbDoHighFreqScan_CheckedChanged(object sender, EventArgs e)
		{
			UpdateFormState();
		}

		/// <summary>
		/// Restricts the override control to scanning-settings behaviors and starts it with no
		/// behavior selected.
		/// </summary>
		private void LoadBehaviors()
		{
			this.abSettingsOverride.BehaviorType = AgentBehavior.TypeEnum.ScanningSettings;
			this.abSettingsOverride.SetGroupBoxLabel(PatchResources2.FreqScanPanel_OverrideSettings);
			this.abSettingsOverride.BehaviorGuid = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrequentScanPanel));
			this.cbImmediateRepair = new System.Windows.Forms.CheckBox();
			this.bGroupPicker = new System.Windows.Forms.Button();
			this.customGroup = new System.Windows.Forms.TextBox();
			this.cbDoHighFreqScan = new System.Windows.Forms.CheckBox();
			this.abSettingsOverride = new CommonTaskSettings();
			this.panelFreq = new System.Windows.Forms.Panel();
			this.scheduler1 = new CyviVia.ManagementSuite.WinConsole.Tools.Scripts.SchedulerPanel();
			this.panelFreq.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbImmediateRepair
			// 
			resources.ApplyResources(this.cbImmediateRepair, "cbImmediateRepair");
			this.cbImmediateRepair.Name = "cbImmediateRepair";
			// 
			// bGroupPicker
			// 
			resources.ApplyResources(this.bGroupPicker, "bGroupPicker");
			this.bGroupPicker.Name = "bGroupPicker";
			this.bGroupPicker.Tag = "0";
			this.bGroupPicker.Click += new System.EventHandler(this.bGroupPicker_Click);
			// 
			// customGroup
			// 
			resources.ApplyResources(this.customGroup, "customGroup");
			this.customGroup.Name = "customGroup";
			this.customGroup.ReadOnly = true;
			this.customGroup.TabStop = false;
			// 
			// cbDoHighFreqScan
			// 
			resources.ApplyResources(this.cbDoHighFreqScan, "cbDoHighFreqScan");
			this.cbDoHighFreqScan.Name = "cbDoHighFreqScan";
			this.cbDoHighFreqScan.UseVisualStyleBackColor = true;
			this.cbDoHighFreqScan.CheckedChanged += new System.EventHandler(this.cbDoHighFreqScan_CheckedChanged);
			// 
			// abSettingsOverride
			// 
			this.abSettingsOverride.BehaviorGuid = null;
			this.abSettingsOverride.BehaviorName = "AgentBehavior";
			this.abSettingsOverride.BehaviorSelected = null;
			this.abSettingsOverride.BehaviorType = AgentBehavior.TypeEnum.ScanningSettings;
			resources.ApplyResources(this.abSettingsOverride, "abSettingsOverride");
			this.abSettingsOverride.Name = "abSettingsOverride";
			this.abSettingsOverride.TaskSettingsType = default(AgentBehavior.TaskSettingsTypeEnum);
			// 
			// panelFreq
			// 
			this.panelFreq.Controls.Add(this.scheduler1);
			this.panelFreq.Controls.Add(this.abSettingsOverride);
			this.panelFreq.Controls.Add(this.customGroup);
			this.panelFreq.Controls.Add(this.cbImmediateRepair);
			this.panelFreq.Controls.Add(this.bGroupPicker);
			resources.ApplyResources(this.panelFreq, "panelFreq");
			this.panelFreq.Name = "panelFreq";
			// 
			// scheduler1
			// 
			resources.ApplyResources(this.scheduler1, "scheduler1");
			this.scheduler1.Name = "scheduler1";
			// 
			// FrequentScanPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelFreq);
			this.Controls.Add(this.cbDoHighFreqScan);
			this.Name = "FrequentScanPanel";
			this.panelFreq.ResumeLayout(false);
			this.panelFreq.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
