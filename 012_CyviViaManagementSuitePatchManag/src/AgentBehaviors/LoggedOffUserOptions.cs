/*
 * Chooses what an install does when no user is logged on: fail, continue, or run at the next
 * logon. It stores the choice in the behavior as two "True"/"False" pairs, "LoggedOffUserFailInst"
 * and "LoggedOffUserRunAtNextLogon". Continue is recorded as both pairs being "False". The fail
 * option is refused while the prompt panel's wait-for-user-response option is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class LoggedOffUserOptions : AgentBehaviorBasePanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonFailInstallation;
        private System.Windows.Forms.GroupBox groupBoxLoggedOffUserBehavior;
        private System.Windows.Forms.RadioButton radioButtonContinueInstallation;
        private System.Windows.Forms.Label labelLoggedOffUserOptions;
        private System.Windows.Forms.RadioButton radioButtonRunAtNextLogon;

        public bool IsFailInstallChecked
        {
            get
            {
                return radioButtonFailInstallation.Checked;
            }
        }

        public LoggedOffUserOptions() : base()
        {
            InitializeComponent();
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.TreeNode_LoggedOffUser; }
        }

        /// <summary>
        /// With no stored fail value, continue is selected. Otherwise "true" in any case selects
        /// fail and "false" selects continue, while any other text leaves both unchecked. For
        /// example, "TRUE" checks fail.
        /// </summary>
        public override bool OnLoad()
        {
            string sFailIfUserLoggedOff = pm.agentBehavior.GetValue("LoggedOffUserFailInst");
            if (sFailIfUserLoggedOff == null)
            {
                radioButtonFailInstallation.Checked = false;
                radioButtonContinueInstallation.Checked = true;
            }
            else
            {
                radioButtonFailInstallation.Checked = (String.Compare(sFailIfUserLoggedOff, "True", true) == 0);
                radioButtonContinueInstallation.Checked = (String.Compare(sFailIfUserLoggedOff, "False", true) == 0);
            }
            string sHandleInstallAtNextLogon = pm.agentBehavior.GetValue("LoggedOffUserRunAtNextLogon");
            // Checking run-at-next-logon here unchecks the other radio buttons in the same group
            // box, so it overrides the earlier choice.
            if (!String.IsNullOrEmpty(sHandleInstallAtNextLogon) && sHandleInstallAtNextLogon.ToLowerInvariant() == "true")
            {
                radioButtonRunAtNextLogon.Checked = true;
            }

            return true;
        }

        /// <summary>
        /// Both keys are always written, so continue is saved as "False" for fail and "False" for
        /// next logon.
        /// </summary>
        public void SaveSettings()
        {
            
            pm.agentBehavior.SetPair("LoggedOffUserFailInst", radioButtonFailInstallation.Checked ? "True" : "False");
            pm.agentBehavior.SetPair("LoggedOffUserRunAtNextLogon", radioButtonRunAtNextLogon.Checked ? "True" : "False");
        }

        public override string HelpUrl { get { return string.Format(PatchResources.HelpURL, "SWD_LoggedOffUserOptions"); } }

        /// <summary>
        /// Failing the install conflicts with waiting for a user response. The user may jump to the
        /// prompt panel to change that, but in either case the selection falls back to continue.
        /// </summary>
        private void radioButtonFailInstallation_Click(object sender, EventArgs e)
        {
            if (this.radioButtonFailInstallation.Checked && pm._promptPanel.IsWaitForUserResponseChecked)
            {
                string message = PatchResources.GetString("AgentBehavior.PromptPanel.UncheckWaitForUserResponse");
                if (MessageBox.Show(message, "", MessageBoxButtons.YesNo)==DialogResult.Yes)
                    pm.SelectPanel(pm._promptPanel);
                
                this.radioButtonFailInstallation.Checked = false;
                radioButtonContinueInstallation.Checked = true;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggedOffUserOptions));
            this.radioButtonFailInstallation = new System.Windows.Forms.RadioButton();
            this.groupBoxLoggedOffUserBehavior = new System.Windows.Forms.GroupBox();
            this.radioButtonRunAtNextLogon = new System.Windows.Forms.RadioButton();
            this.radioButtonContinueInstallation = new System.Windows.Forms.RadioButton();
            this.labelLoggedOffUserOptions = new System.Windows.Forms.Label();
            this.groupBoxLoggedOffUserBehavior.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonFailInstallation
            // 
            resources.ApplyResources(this.radioButtonFailInstallation, "radioButtonFailInstallation");
            this.radioButtonFailInstallation.Name = "radioButtonFailInstallation";
            this.radioButtonFailInstallation.TabStop = true;
            this.radioButtonFailInstallation.UseVisualStyleBackColor = true;
            this.radioButtonFailInstallation.Click += new System.EventHandler(this.radioButtonFailInstallation_Click);
            // 
            // groupBoxLoggedOffUserBehavior
            // 
            this.groupBoxLoggedOffUserBehavior.Controls.Add(this.radioButtonRunAtNextLogon);
            this.groupBoxLoggedOffUserBehavior.Controls.Add(this.radioButtonContinueInstallation);
            this.groupBoxLoggedOffUserBehavior.Controls.Add(this.radioButtonFailInstallation);
            resources.ApplyResources(this.groupBoxLoggedOffUserBehavior, "groupBoxLoggedOffUserBehavior");
            this.groupBoxLoggedOffUserBehavior.Name = "groupBoxLoggedOffUserBehavior";
            this.groupBoxLoggedOffUserBehavior.TabStop = false;
            // 
            // radioButtonRunAtNextLogon
            // 
            resources.ApplyResources(this.radioButtonRunAtNextLogon, "radioButtonRunAtNextLogon");
            this.radioButtonRunAtNextLogon.Name = "radioButtonRunAtNextLogon";
            this.radioButtonRunAtNextLogon.TabStop = true;
            this.radioButtonRunAtNextLogon.UseVisualStyleBackColor = true;
            // 
            // radioButtonContinueInstallation
            // 
            resources.ApplyResources(this.radioButtonContinueInstallation, "radioButtonContinueInstallation");
            this.radioButtonContinueInstallation.Name = "radioButtonContinueInstallation";
            this.radioButtonContinueInstallation.TabStop = true;
            this.radioButtonContinueInstallation.UseVisualStyleBackColor = true;
            // 
            // labelLoggedOffUserOptions
            // 
            resources.ApplyResources(this.labelLoggedOffUserOptions, "labelLoggedOffUserOptions");
            this.labelLoggedOffUserOptions.Name = "labelLoggedOffUserOptions";
            // 
            // LoggedOffUserOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLoggedOffUserBehavior);
            this.Controls.Add(this.labelLoggedOffUserOptions);
            this.Name = "LoggedOffUserOptions";
            this.groupBoxLoggedOffUserBehavior.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
