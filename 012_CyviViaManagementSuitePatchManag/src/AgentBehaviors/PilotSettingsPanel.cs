/*
 * Edits the pilot-group setting of an agent behavior: a checkbox turns the pilot scan on, a group
 * picker chooses the group, and a scheduler panel holds its schedule. OnLoad reads the group and
 * schedule from pm.agentBehavior, ValidateInput refuses an enabled pilot scan that has no group,
 * and SaveSettings writes them back. The chosen group's Guid is kept in textBoxPilotGroup.Tag,
 * while its Text shows the display name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	/// <summary>
	/// Summary description for PilotSettingsPanel.
	/// </summary>
	public class PilotSettingsPanel : AgentBehaviorBasePanel
	{
		private System.Windows.Forms.ToolTip toolTip1;
		private IContainer components;
		private CyviVia.ManagementSuite.WinConsole.Tools.Scripts.SchedulerPanel scheduler1;
		private System.Windows.Forms.Button buttonPilotGroup;
		public System.Windows.Forms.TextBox textBoxPilotGroup;
		public System.Windows.Forms.CheckBox _cbPilot;
		private System.Windows.Forms.Label label20;
		public LocalSchedulerHelper _pilotHelper = new LocalSchedulerHelper();

		public PilotSettingsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PilotSettingsPanel));
			this.buttonPilotGroup = new System.Windows.Forms.Button();
			this.textBoxPilotGroup = new System.Windows.Forms.TextBox();
			this._cbPilot = new System.Windows.Forms.CheckBox();
			this.label20 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.scheduler1 = new CyviVia.ManagementSuite.WinConsole.Tools.Scripts.SchedulerPanel();
			this.SuspendLayout();
			// 
			// buttonPilotGroup
			// 
			resources.ApplyResources(this.buttonPilotGroup, "buttonPilotGroup");
			this.buttonPilotGroup.Name = "buttonPilotGroup";
			this.buttonPilotGroup.Tag = "0";
			this.buttonPilotGroup.Click += new System.EventHandler(this.buttonPilotGroup_Click);
			// 
			// textBoxPilotGroup
			// 
			resources.ApplyResources(this.textBoxPilotGroup, "textBoxPilotGroup");
			this.textBoxPilotGroup.Name = "textBoxPilotGroup";
			this.textBoxPilotGroup.ReadOnly = true;
			this.textBoxPilotGroup.TabStop = false;
			// 
			// _cbPilot
			// 
			resources.ApplyResources(this._cbPilot, "_cbPilot");
			this._cbPilot.Name = "_cbPilot";
			this._cbPilot.CheckedChanged += new System.EventHandler(this._cbPilot_CheckedChanged);
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// scheduler1
			// 
			resources.ApplyResources(this.scheduler1, "scheduler1");
			this.scheduler1.Name = "scheduler1";
			// 
			// PilotSettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.scheduler1);
			this.Controls.Add(this.buttonPilotGroup);
			this.Controls.Add(this.textBoxPilotGroup);
			this.Controls.Add(this._cbPilot);
			this.Controls.Add(this.label20);
			this.Name = "PilotSettingsPanel";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public override string TreeNodeName
		{
			get
			{
				return (PatchBiz.PatchResources.GetString("AgentBehavior.PilotNodeName"));
			}
		}

		/// <summary>
		/// Builds the schedule from whichever format the behavior holds. If
		/// PilotSchedule_timed_enabled is present, this marks the older format, and
		/// PilotSchedulerItem loads it itself. Otherwise _pilotHelper reads schedule data stored
		/// under PilotGroup. If neither is present, an empty PilotSchedulerItem is returned.
		/// </summary>
		private ILocalSchedulerSettings PilotSchedule
		{
			get
			{
				string schedType = this.pm.agentBehavior.GetValue("PilotSchedule_timed_enabled");
				if (schedType != null) // old remote scheduler
				{
					PilotSchedulerItem psi = new PilotSchedulerItem();
					psi.LoadFromBehavior(this.pm.agentBehavior);
					return psi;
				}
				else
				{
					// quit if we're not using the new local scheduler format
					if (!_pilotHelper.BehaviorContainsScheduleInfo("PilotGroup", this.pm.agentBehavior))
						return new PilotSchedulerItem();

					// load new local sceduler format
					_pilotHelper.ReadScheduleDataFromBehavior("PilotGroup", this.pm.agentBehavior);

					return _pilotHelper.ReturnILocalSchedulerSettings<PilotSchedulerItem>();
				}
			}
		}

		private bool DoPilotScan
		{
			get
			{
				return _cbPilot.Checked;
			}
			set
			{
				_cbPilot.Checked = value;
			}
		}

		private string PilotGroup
		{
			get
			{
				// Returns null when no group has been picked or loaded, and ValidateInput treats
				// that as a missing group.
				if (this.textBoxPilotGroup.Tag != null)
				{
					return (this.textBoxPilotGroup.Tag as string);
				}
				return (null);
			}

			set
			{
				this.textBoxPilotGroup.Tag = value;
				this.textBoxPilotGroup.Text = CyviVia.ManagementSuite.Data.AgentBehavior.GetDistinguishedGroupName(value);
			}
		}
		public override bool OnLoad()
		{
            // The pilot scan counts as enabled exactly when a PilotGroup value is stored.
            DoPilotScan = (this.pm.agentBehavior.GetValue("PilotGroup") != null);
			this.scheduler1.CompleteSettings = this.PilotSchedule;

			if (DoPilotScan)
			{
                PilotGroup = this.pm.agentBehavior.GetValue("PilotGroup");
			}
			return (true);
		}
		internal override bool ValidateInput()
		{
			if (DoPilotScan && String.IsNullOrEmpty(this.PilotGroup))
			{
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("EditAgentBehavior.MustSpecifyCustomGroupInPilotTab"),
					PatchBiz.PatchResources.GetString("EditAgentBehavior.CustomGroupRequired.Caption"),
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return (false);
			}
			return (true);
		}

		public void _cbPilot_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBoxPilotGroup.Enabled = this.DoPilotScan;
			this.buttonPilotGroup.Enabled = this.DoPilotScan;
			this.scheduler1.Enabled = this.DoPilotScan;
		}

		private void buttonPilotGroup_Click(object sender, System.EventArgs e)
		{
			GroupPicker gp = new GroupPicker(this.PilotGroup, true);
			if (DialogResult.OK == gp.ShowDialog())
			{
				// Only the Guid is stored; the setter derives the displayed name from it.
				this.PilotGroup = gp.SelectedGroup.Guid;
			}
		}

		public void SaveSettings(AgentBehavior _ab)
		{
			if (this.DoPilotScan)
			{
                // The group pair goes to the _ab argument, while the schedule below is written to
                // pm.agentBehavior.
                _ab.AddPair("PilotGroup", this.PilotGroup);
			}

			// The schedule is saved even when the pilot scan is off, with SchedulingEnabled set to
			// false.
			PilotSchedulerItem psi = this.scheduler1.CompleteSettings as PilotSchedulerItem;
			psi.SchedulingEnabled = DoPilotScan;
			psi.SaveToBehavior(this.pm.agentBehavior);
		}
	}
}
