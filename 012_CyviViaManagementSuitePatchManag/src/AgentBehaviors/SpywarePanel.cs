/*
 * Loads the spyware-monitoring overrides of an agent behavior into checkboxes and keeps their
 * enabled states linked: the override box enables the settings group, and the monitor box enables
 * its two sub-options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	public class SpywarePanel : AgentBehaviorBasePanel
	{
		internal System.Windows.Forms.CheckBox checkBoxUnknownAppPrompt;
		internal System.Windows.Forms.CheckBox checkBoxNotifySpyware;
		internal System.Windows.Forms.CheckBox checkBoxMonitorSpyware;
		private System.Windows.Forms.RichTextBox richTextBox1;
		internal System.Windows.Forms.CheckBox checkBoxOverride;
		internal System.Windows.Forms.GroupBox GroupBoxSettings;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
		private IContainer components;

		public SpywarePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpywarePanel));
			this.checkBoxUnknownAppPrompt = new System.Windows.Forms.CheckBox();
			this.checkBoxNotifySpyware = new System.Windows.Forms.CheckBox();
			this.checkBoxMonitorSpyware = new System.Windows.Forms.CheckBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.checkBoxOverride = new System.Windows.Forms.CheckBox();
			this.GroupBoxSettings = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.GroupBoxSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxUnknownAppPrompt
			// 
			resources.ApplyResources(this.checkBoxUnknownAppPrompt, "checkBoxUnknownAppPrompt");
			this.checkBoxUnknownAppPrompt.Name = "checkBoxUnknownAppPrompt";
			// 
			// checkBoxNotifySpyware
			// 
			resources.ApplyResources(this.checkBoxNotifySpyware, "checkBoxNotifySpyware");
			this.checkBoxNotifySpyware.Name = "checkBoxNotifySpyware";
			// 
			// checkBoxMonitorSpyware
			// 
			resources.ApplyResources(this.checkBoxMonitorSpyware, "checkBoxMonitorSpyware");
			this.checkBoxMonitorSpyware.Name = "checkBoxMonitorSpyware";
			this.checkBoxMonitorSpyware.CheckedChanged += new System.EventHandler(this.checkBoxMonitorSpyware_CheckedChanged);
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.TabStop = false;
			// 
			// checkBoxOverride
			// 
			resources.ApplyResources(this.checkBoxOverride, "checkBoxOverride");
			this.checkBoxOverride.Name = "checkBoxOverride";
			this.checkBoxOverride.UseVisualStyleBackColor = true;
			this.checkBoxOverride.CheckedChanged += new System.EventHandler(this.checkBoxOverride_CheckedChanged);
			// 
			// GroupBoxSettings
			// 
			this.GroupBoxSettings.Controls.Add(this.checkBoxNotifySpyware);
			this.GroupBoxSettings.Controls.Add(this.checkBoxMonitorSpyware);
			this.GroupBoxSettings.Controls.Add(this.checkBoxUnknownAppPrompt);
			resources.ApplyResources(this.GroupBoxSettings, "GroupBoxSettings");
			this.GroupBoxSettings.Name = "GroupBoxSettings";
			this.GroupBoxSettings.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// SpywarePanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.GroupBoxSettings);
			this.Controls.Add(this.checkBoxOverride);
			this.Controls.Add(this.richTextBox1);
			this.Name = "SpywarePanel";
			this.GroupBoxSettings.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public override bool OnLoad()
		{
			this.toolTip1.SetToolTip(this.checkBoxOverride, PatchBiz.PatchResources.GetString("Message_NotMac"));

			// An empty or missing watchForSpyware value means no override, so every box keeps its
			// designer default; setting Checked here raises the CheckedChanged handlers whenever
			// it changes the value.
			if (!string.IsNullOrEmpty(this.pm.agentBehavior.GetValue("watchForSpyware")))
			{
				this.checkBoxOverride.Checked = true;
				this.checkBoxMonitorSpyware.Checked = this.pm.agentBehavior.GetBool("watchForSpyware");
				// The two sub-options are read only while monitoring is on; otherwise they keep
				// their current values.
				if (this.checkBoxMonitorSpyware.Checked)
				{
					this.checkBoxUnknownAppPrompt.Checked = this.pm.agentBehavior.GetBool("promptForUnknownApps");
					this.checkBoxNotifySpyware.Checked = this.pm.agentBehavior.GetBool("warnWhenSpywareBlocked");
				}
			}
			
			return (true);
		}

		internal void checkBoxOverride_CheckedChanged(object sender, System.EventArgs e)
		{
			this.GroupBoxSettings.Enabled = this.checkBoxOverride.Checked;
		}

		internal void checkBoxMonitorSpyware_CheckedChanged(object sender, System.EventArgs e)
		{
			bool doEnable = this.checkBoxMonitorSpyware.Checked;
			this.checkBoxNotifySpyware.Enabled = doEnable;
			this.checkBoxUnknownAppPrompt.Enabled = doEnable;
		}

	}
}
