/*
 * Shows and loads the MSI-related agent behavior settings: the original package folder, a username
 * and password, a run-as user and password, and the ignore-overwrite flag. OnLoad copies the
 * stored values from pm.agentBehavior into the controls. The two password boxes show plain text
 * only when DBCache.db.IsCore is true; otherwise they show a placeholder and keep the stored value
 * in Tag. TextChanged handlers raise the two change flags, and OnLoad clears them last so that
 * only the user's edits count.
 */
namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.Base;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchManagement;

    public class MSISettingsPanel : AgentBehaviorBasePanel
    {
        /// <summary>
        /// Set by textBoxPassword_TextChanged and cleared at the end of OnLoad, so it is true only
        /// after the user edits the password box.
        /// </summary>
        internal bool bPasswordChanged;
        /// <summary>
        /// Same rule as bPasswordChanged, for the run-as password box.
        /// </summary>
        internal bool bRunAsPasswordChanged;
        private GroupBox groupBox3;
        public CheckBox checkBoxIgnoreOverwriteOem;
        private System.Windows.Forms.Label label9;
        public TextBox textBoxPassword;
        public TextBox textBoxUsername;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label label6;
        public TextBox textBoxOriginalPackageLocation;
        private GroupBox groupBox4;
        private System.Windows.Forms.Label label3;
        public TextBox textBoxRunAsPassword;
        public TextBox textBoxRunAsUser;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private OpenFileDialog openFileDialog;
        private ToolTip toolTip1;
        private IContainer components;
        private System.Windows.Forms.Label label1;

        public MSISettingsPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSISettingsPanel));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxIgnoreOverwriteOem = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxOriginalPackageLocation = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxRunAsPassword = new System.Windows.Forms.TextBox();
            this.textBoxRunAsUser = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxIgnoreOverwriteOem);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.textBoxPassword);
            this.groupBox3.Controls.Add(this.textBoxUsername);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.buttonBrowse);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.textBoxOriginalPackageLocation);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // checkBoxIgnoreOverwriteOem
            // 
            resources.ApplyResources(this.checkBoxIgnoreOverwriteOem, "checkBoxIgnoreOverwriteOem");
            this.checkBoxIgnoreOverwriteOem.Name = "checkBoxIgnoreOverwriteOem";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // textBoxUsername
            // 
            resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
            this.textBoxUsername.Name = "textBoxUsername";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxOriginalPackageLocation
            // 
            resources.ApplyResources(this.textBoxOriginalPackageLocation, "textBoxOriginalPackageLocation");
            this.textBoxOriginalPackageLocation.Name = "textBoxOriginalPackageLocation";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.textBoxRunAsPassword);
            this.groupBox4.Controls.Add(this.textBoxRunAsUser);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.label15);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxRunAsPassword
            // 
            resources.ApplyResources(this.textBoxRunAsPassword, "textBoxRunAsPassword");
            this.textBoxRunAsPassword.Name = "textBoxRunAsPassword";
            this.textBoxRunAsPassword.TextChanged += new System.EventHandler(this.textBoxRunAsPassword_TextChanged);
            // 
            // textBoxRunAsUser
            // 
            resources.ApplyResources(this.textBoxRunAsUser, "textBoxRunAsUser");
            this.textBoxRunAsUser.Name = "textBoxRunAsUser";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MSISettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Name = "MSISettingsPanel";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        #region AgentBehaviorBasePanel implementation
        /// <summary>
        /// Localized caption for this panel's tree node.
        /// </summary>
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("AgentBehavior.MSINodeName"); }
        }
        #endregion



        #region AgentBehaviorBasePanel interface
        public override bool OnLoad()
        {
            textBoxOriginalPackageLocation.Text = ((EAgentBehavior)pm.agentBehavior).GetValue("OriginalMSILocation");
            textBoxUsername.Text = ((EAgentBehavior)pm.agentBehavior).GetValue("Username");
            // Without IsCore the password is not decrypted here, so the box cannot show it.
            if (DBCache.db.IsCore)
                textBoxPassword.Text = pm.agentBehavior.GetUnEncryptedValue("Password");
            else
            {
                // The placeholder text is what the user sees, while Tag keeps the raw stored value
                // so it is still on hand if the box is never edited.
                textBoxPassword.Text = DataStrings.DecryptNotAvailable;
                textBoxPassword.Tag = ((EAgentBehavior)pm.agentBehavior).GetValue("Password");
            }

            textBoxRunAsUser.Text = ((EAgentBehavior)pm.agentBehavior).GetValue("RunAsUser");
            if (DBCache.db.IsCore)
                textBoxRunAsPassword.Text = pm.agentBehavior.GetUnEncryptedValue("RunAsPassword");
            else
            {
                textBoxRunAsPassword.Text = DataStrings.DecryptNotAvailable;
                textBoxRunAsPassword.Tag = ((EAgentBehavior)pm.agentBehavior).GetValue("RunAsPassword");
            }

            checkBoxIgnoreOverwriteOem.Checked = ((EAgentBehavior)pm.agentBehavior).GetBool("ignoreoverwriteoem");
            // Assigning Text above can raise TextChanged and set both flags, so they are reset
            // only after every box has been filled.
            bPasswordChanged = false;
            bRunAsPasswordChanged = false;
            return true;
        }

        #endregion

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Clears the "openFileDialog" name set in InitializeComponent so the dialog opens
            // without a prefilled file name.
            openFileDialog.FileName = "";
            // Only the folder of the chosen file is kept; for example, "C:\pkgs\app.msi" becomes
            // "C:\pkgs".
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                textBoxOriginalPackageLocation.Text = openFileDialog.FileName.Substring(0, openFileDialog.FileName.LastIndexOf("\\"));
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            this.bPasswordChanged = true;
        }

        private void textBoxRunAsPassword_TextChanged(object sender, EventArgs e)
        {
            this.bRunAsPasswordChanged = true;
        }
    }
}
