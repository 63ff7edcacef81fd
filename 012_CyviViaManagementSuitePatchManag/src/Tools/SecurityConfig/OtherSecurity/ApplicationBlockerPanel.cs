/*
 * Shows two application-blocker checkboxes and stores them as boolean behavior settings. OnLoad
 * casts PanelManager into pm, reads both values (missing keys give true) and syncs the enabled
 * state. OnOkInternal writes the values back. The panel shows only when the manager reports the
 * feature as licensed. pm is assigned only in OnLoad, so OnOkInternal and IsPanelActive depend on
 * OnLoad having run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
    public class ApplicationBlockerPanel : OtherSecuritySettingsPanelBase
    {
        /// <summary>
        /// Stays null until OnLoad runs.
        /// </summary>
        OtherSecurityPanelManager pm;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.CheckBox checkBoxEnableAppBlocker;
        private System.Windows.Forms.CheckBox checkBoxNotifyUser;

        public ApplicationBlockerPanel():base()
        {
            InitializeComponent();
        }

        protected override string HelpPageString
        {
            get
            {
                return "OtherSecuritySettings_ApplicationBlocker";
            }
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.OtherSecurityBehavior_ApplicationBlocker; }
        }

        public override bool OnLoad()
        {
            pm = (OtherSecurityPanelManager)PanelManager;

            checkBoxEnableAppBlocker.Checked = pm.Behavior.GetBool("AppBlocker_Enable", true);
            checkBoxNotifyUser.Checked = pm.Behavior.GetBool("AppBlocker_Notify", true);

                // Setting Checked raises CheckedChanged only when the value changes. Calling the
                // handler directly makes the notify box match even when the loaded value equals
                // the designer default of true.
                checkBoxEnableAppBlocker_CheckedChanged(null, null);

            return true;
        }

        protected override bool OnOkInternal()
        {
            // Notify is always saved as false when enable is off, because the handler clears it.
            pm.Behavior.AddPair("AppBlocker_Enable", checkBoxEnableAppBlocker.Checked);
            pm.Behavior.AddPair("AppBlocker_Notify", checkBoxNotifyUser.Checked);
            
            return true;	
        }

        protected override bool ValidateFields()
        {
            return true;
        }

        public override bool IsPanelActive()
        {
            return pm.IsAppBlockerLicensed;
        }

        private void checkBoxEnableAppBlocker_CheckedChanged(object sender, EventArgs e)
        {
            // The notify option only applies while blocking is on. Turning blocking off also
            // unchecks notify, so the pair saved is never "disabled but notify".
            checkBoxNotifyUser.Enabled = checkBoxEnableAppBlocker.Checked;

            if (!checkBoxEnableAppBlocker.Checked)
            {
                checkBoxNotifyUser.Checked = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationBlockerPanel));
            this.labelDescription = new System.Windows.Forms.Label();
            this.checkBoxEnableAppBlocker = new System.Windows.Forms.CheckBox();
            this.checkBoxNotifyUser = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // checkBoxEnableAppBlocker
            // 
            this.checkBoxEnableAppBlocker.Checked = true;
            this.checkBoxEnableAppBlocker.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxEnableAppBlocker, "checkBoxEnableAppBlocker");
            this.checkBoxEnableAppBlocker.Name = "checkBoxEnableAppBlocker";
            this.checkBoxEnableAppBlocker.UseVisualStyleBackColor = true;
            this.checkBoxEnableAppBlocker.CheckedChanged += new System.EventHandler(this.checkBoxEnableAppBlocker_CheckedChanged);
            // 
            // checkBoxNotifyUser
            // 
            this.checkBoxNotifyUser.Checked = true;
            this.checkBoxNotifyUser.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxNotifyUser, "checkBoxNotifyUser");
            this.checkBoxNotifyUser.Name = "checkBoxNotifyUser";
            this.checkBoxNotifyUser.UseVisualStyleBackColor = true;
            // 
            // ApplicationBlockerPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxEnableAppBlocker);
            this.Controls.Add(this.checkBoxNotifyUser);
            this.Controls.Add(this.labelDescription);
            this.Name = "ApplicationBlockerPanel";
            this.ResumeLayout(false);

        }
    }
}
