/*
 * Shows the patch user-feedback agent-behavior settings: a master checkbox that gates the hide-UI
 * and report-good-apps options, and a timeout inside a group that is usable only while reporting
 * good apps is on. OnLoad copies stored values from pm.agentBehavior into the controls. It then
 * calls both CheckedChanged handlers directly so that enabled states match the loaded values.
 * Turning an option off clears the options that depend on it and resets the timeout to the value
 * captured at the start of OnLoad.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using GlacialComponents.Controls;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data.Cache;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	public class PatchFeedbackPanel : CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentBehaviorBasePanel
	{
		public System.Windows.Forms.CheckBox checkBoxEnablePatchUserFeedback;
		private System.Windows.Forms.Label lblPatchFeedbackExplanation;
		public System.Windows.Forms.CheckBox checkBoxPatchUserFeedbackHideUI;
		private System.Windows.Forms.Label labelgoodAppsDesc;
		private System.Windows.Forms.Label lblPatchFeedbackUIExplanation;
		public System.Windows.Forms.CheckBox checkBoxReportGoodApps;
		private System.Windows.Forms.Label labelGoodAppsLocation;
		private System.Windows.Forms.GroupBox groupBoxUserFeedbackOptions;
		public System.Windows.Forms.NumericUpDown numericUpDownTimeoutGoodPatches;
		private System.Windows.Forms.Label label1TimeoutForGoodPatches;
		private System.Windows.Forms.GroupBox groupBoxTimeoutForGoodPatches;
		private System.Windows.Forms.Label label2TimeoutForGoodPatches;
		private System.Windows.Forms.Label labelNote;
		/// <summary>
		/// The timeout the control holds before OnLoad applies stored settings. The
		/// report-good-apps handler restores it whenever reporting is unchecked.
		/// </summary>
		private decimal numericUpDownTimeoutGoodPatchesDefaultValue;
		public PatchFeedbackPanel()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchFeedbackPanel));
            this.checkBoxEnablePatchUserFeedback = new System.Windows.Forms.CheckBox();
            this.lblPatchFeedbackExplanation = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.checkBoxPatchUserFeedbackHideUI = new System.Windows.Forms.CheckBox();
            this.labelgoodAppsDesc = new System.Windows.Forms.Label();
            this.lblPatchFeedbackUIExplanation = new System.Windows.Forms.Label();
            this.checkBoxReportGoodApps = new System.Windows.Forms.CheckBox();
            this.labelGoodAppsLocation = new System.Windows.Forms.Label();
            this.groupBoxUserFeedbackOptions = new System.Windows.Forms.GroupBox();
            this.groupBoxTimeoutForGoodPatches = new System.Windows.Forms.GroupBox();
            this.label1TimeoutForGoodPatches = new System.Windows.Forms.Label();
            this.numericUpDownTimeoutGoodPatches = new System.Windows.Forms.NumericUpDown();
            this.label2TimeoutForGoodPatches = new System.Windows.Forms.Label();
            this.groupBoxUserFeedbackOptions.SuspendLayout();
            this.groupBoxTimeoutForGoodPatches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeoutGoodPatches)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxEnablePatchUserFeedback
            // 
            resources.ApplyResources(this.checkBoxEnablePatchUserFeedback, "checkBoxEnablePatchUserFeedback");
            this.checkBoxEnablePatchUserFeedback.Name = "checkBoxEnablePatchUserFeedback";
            this.checkBoxEnablePatchUserFeedback.CheckedChanged += new System.EventHandler(this.checkBoxEnablePatchUserFeedback_CheckedChanged);
            // 
            // lblPatchFeedbackExplanation
            // 
            resources.ApplyResources(this.lblPatchFeedbackExplanation, "lblPatchFeedbackExplanation");
            this.lblPatchFeedbackExplanation.Name = "lblPatchFeedbackExplanation";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // checkBoxPatchUserFeedbackHideUI
            // 
            resources.ApplyResources(this.checkBoxPatchUserFeedbackHideUI, "checkBoxPatchUserFeedbackHideUI");
            this.checkBoxPatchUserFeedbackHideUI.Name = "checkBoxPatchUserFeedbackHideUI";
            // 
            // labelgoodAppsDesc
            // 
            resources.ApplyResources(this.labelgoodAppsDesc, "labelgoodAppsDesc");
            this.labelgoodAppsDesc.Name = "labelgoodAppsDesc";
            // 
            // lblPatchFeedbackUIExplanation
            // 
            resources.ApplyResources(this.lblPatchFeedbackUIExplanation, "lblPatchFeedbackUIExplanation");
            this.lblPatchFeedbackUIExplanation.Name = "lblPatchFeedbackUIExplanation";
            // 
            // checkBoxReportGoodApps
            // 
            resources.ApplyResources(this.checkBoxReportGoodApps, "checkBoxReportGoodApps");
            this.checkBoxReportGoodApps.Name = "checkBoxReportGoodApps";
            this.checkBoxReportGoodApps.CheckedChanged += new System.EventHandler(this.checkBoxReportGoodApps_CheckedChanged);
            // 
            // labelGoodAppsLocation
            // 
            resources.ApplyResources(this.labelGoodAppsLocation, "labelGoodAppsLocation");
            this.labelGoodAppsLocation.Name = "labelGoodAppsLocation";
            // 
            // groupBoxUserFeedbackOptions
            // 
            this.groupBoxUserFeedbackOptions.Controls.Add(this.groupBoxTimeoutForGoodPatches);
            this.groupBoxUserFeedbackOptions.Controls.Add(this.labelGoodAppsLocation);
            this.groupBoxUserFeedbackOptions.Controls.Add(this.checkBoxReportGoodApps);
            this.groupBoxUserFeedbackOptions.Controls.Add(this.lblPatchFeedbackUIExplanation);
            this.groupBoxUserFeedbackOptions.Controls.Add(this.labelgoodAppsDesc);
            this.groupBoxUserFeedbackOptions.Controls.Add(this.checkBoxPatchUserFeedbackHideUI);
            resources.ApplyResources(this.groupBoxUserFeedbackOptions, "groupBoxUserFeedbackOptions");
            this.groupBoxUserFeedbackOptions.Name = "groupBoxUserFeedbackOptions";
            this.groupBoxUserFeedbackOptions.TabStop = false;
            // 
            // groupBoxTimeoutForGoodPatches
            // 
            this.groupBoxTimeoutForGoodPatches.Controls.Add(this.label1TimeoutForGoodPatches);
            this.groupBoxTimeoutForGoodPatches.Controls.Add(this.numericUpDownTimeoutGoodPatches);
            this.groupBoxTimeoutForGoodPatches.Controls.Add(this.label2TimeoutForGoodPatches);
            resources.ApplyResources(this.groupBoxTimeoutForGoodPatches, "groupBoxTimeoutForGoodPatches");
            this.groupBoxTimeoutForGoodPatches.Name = "groupBoxTimeoutForGoodPatches";
            this.groupBoxTimeoutForGoodPatches.TabStop = false;
            // 
            // label1TimeoutForGoodPatches
            // 
            resources.ApplyResources(this.label1TimeoutForGoodPatches, "label1TimeoutForGoodPatches");
            this.label1TimeoutForGoodPatches.Name = "label1TimeoutForGoodPatches";
            // 
            // numericUpDownTimeoutGoodPatches
            // 
            this.numericUpDownTimeoutGoodPatches.DecimalPlaces = 2;
            this.numericUpDownTimeoutGoodPatches.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericUpDownTimeoutGoodPatches, "numericUpDownTimeoutGoodPatches");
            this.numericUpDownTimeoutGoodPatches.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownTimeoutGoodPatches.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDownTimeoutGoodPatches.Name = "numericUpDownTimeoutGoodPatches";
            this.numericUpDownTimeoutGoodPatches.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label2TimeoutForGoodPatches
            // 
            resources.ApplyResources(this.label2TimeoutForGoodPatches, "label2TimeoutForGoodPatches");
            this.label2TimeoutForGoodPatches.Name = "label2TimeoutForGoodPatches";
            // 
            // PatchFeedbackPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxUserFeedbackOptions);
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.checkBoxEnablePatchUserFeedback);
            this.Controls.Add(this.lblPatchFeedbackExplanation);
            this.Name = "PatchFeedbackPanel";
            this.groupBoxUserFeedbackOptions.ResumeLayout(false);
            this.groupBoxTimeoutForGoodPatches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeoutGoodPatches)).EndInit();
            this.ResumeLayout(false);

		}

        public override string TreeNodeName
        {
			get { return PatchResources.GetString("AgentBehavior.PatchFeedback"); }
		}
		
		public override bool OnLoad()
		{
			// This must run before any stored value is applied, or the saved timeout would become
			// the reset value.
			numericUpDownTimeoutGoodPatchesDefaultValue = numericUpDownTimeoutGoodPatches.Value;
			checkBoxEnablePatchUserFeedback.Checked = pm.agentBehavior.GetBool("EnablePatchFeedback");
			checkBoxPatchUserFeedbackHideUI.Checked = pm.agentBehavior.GetBool("PatchFeedbackHideUI");
			// Setting Checked raises CheckedChanged only when the value changes, so this direct
			// call makes sure the dependent controls' enabled state is set. It runs before
			// ReportGoodApps is loaded.
			checkBoxEnablePatchUserFeedback_CheckedChanged(null, null);
			checkBoxReportGoodApps.Checked = pm.agentBehavior.GetBool("PatchFeedbackReportGoodApps");

			// If there is no stored value, the control keeps its designer value. Decimal.Parse
			// uses the current culture and throws on text that is not numeric.
			if(pm.agentBehavior.GetValue("PatchFeedbackGoodAppsTimeout") != null)
			{
				numericUpDownTimeoutGoodPatches.Value = Decimal.Parse(pm.agentBehavior.GetValue("PatchFeedbackGoodAppsTimeout"));
			}
			// If reporting is off, this call resets the timeout just loaded back to the captured
			// default.
			checkBoxReportGoodApps_CheckedChanged(null, null);

			return true;
		}

        private void checkBoxEnablePatchUserFeedback_CheckedChanged(object sender, System.EventArgs e)
        {
            checkBoxPatchUserFeedbackHideUI.Enabled = checkBoxEnablePatchUserFeedback.Checked;
            checkBoxReportGoodApps.Enabled = checkBoxEnablePatchUserFeedback.Checked;
            if (!checkBoxEnablePatchUserFeedback.Checked)
            {
                // Unchecking these raises their own handlers. Clearing ReportGoodApps disables the
                // timeout group and resets the timeout.
                checkBoxPatchUserFeedbackHideUI.Checked = false;
                checkBoxReportGoodApps.Checked = false;
            }
        }

        private void checkBoxReportGoodApps_CheckedChanged(object sender, System.EventArgs e)
        {
            // Disabling the group also disables the numeric control and labels inside it.
            groupBoxTimeoutForGoodPatches.Enabled = checkBoxReportGoodApps.Checked;
            if (!checkBoxReportGoodApps.Checked)
            {
				numericUpDownTimeoutGoodPatches.Value = numericUpDownTimeoutGoodPatchesDefaultValue;
			}
        }
    }
}
