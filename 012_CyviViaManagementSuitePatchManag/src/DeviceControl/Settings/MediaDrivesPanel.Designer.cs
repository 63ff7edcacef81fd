using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class MediaDrivesPanel : PanelObject
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxNotification;
        private TextBox textBoxMessage;
        private CheckBox checkBoxDisplayMessage;
        private GroupBox groupBoxCdDvd;
        private Button buttonCdDvdExceptions;
        private RadioButton radioButtonCdDvdBlock;
        private RadioButton radioButtonDenyBurn;
        private RadioButton radioButtonCdDvdAllow;
        private DeviceControlSettingsPanelManager pm;

        public MediaDrivesPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDrivesPanel));
            this.groupBoxNotification = new System.Windows.Forms.GroupBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.checkBoxDisplayMessage = new System.Windows.Forms.CheckBox();
            this.groupBoxCdDvd = new System.Windows.Forms.GroupBox();
            this.buttonCdDvdExceptions = new System.Windows.Forms.Button();
            this.radioButtonCdDvdBlock = new System.Windows.Forms.RadioButton();
            this.radioButtonDenyBurn = new System.Windows.Forms.RadioButton();
            this.radioButtonCdDvdAllow = new System.Windows.Forms.RadioButton();
            this.groupBoxNotification.SuspendLayout();
            this.groupBoxCdDvd.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxNotification
            // 
            this.groupBoxNotification.Controls.Add(this.textBoxMessage);
            this.groupBoxNotification.Controls.Add(this.checkBoxDisplayMessage);
            resources.ApplyResources(this.groupBoxNotification, "groupBoxNotification");
            this.groupBoxNotification.Name = "groupBoxNotification";
            this.groupBoxNotification.TabStop = false;
            // 
            // textBoxMessage
            // 
            resources.ApplyResources(this.textBoxMessage, "textBoxMessage");
            this.textBoxMessage.Name = "textBoxMessage";
            // 
            // checkBoxDisplayMessage
            // 
            resources.ApplyResources(this.checkBoxDisplayMessage, "checkBoxDisplayMessage");
            this.checkBoxDisplayMessage.Name = "checkBoxDisplayMessage";
            this.checkBoxDisplayMessage.UseVisualStyleBackColor = true;
            this.checkBoxDisplayMessage.CheckedChanged += new System.EventHandler(this.cbNotifyUser_CheckedChanged);
            // 
            // groupBoxCdDvd
            // 
            this.groupBoxCdDvd.Controls.Add(this.buttonCdDvdExceptions);
            this.groupBoxCdDvd.Controls.Add(this.radioButtonCdDvdBlock);
            this.groupBoxCdDvd.Controls.Add(this.radioButtonDenyBurn);
            this.groupBoxCdDvd.Controls.Add(this.radioButtonCdDvdAllow);
            resources.ApplyResources(this.groupBoxCdDvd, "groupBoxCdDvd");
            this.groupBoxCdDvd.Name = "groupBoxCdDvd";
            this.groupBoxCdDvd.TabStop = false;
            // 
            // buttonCdDvdExceptions
            // 
            resources.ApplyResources(this.buttonCdDvdExceptions, "buttonCdDvdExceptions");
            this.buttonCdDvdExceptions.Name = "buttonCdDvdExceptions";
            this.buttonCdDvdExceptions.UseVisualStyleBackColor = true;
            this.buttonCdDvdExceptions.Click += new System.EventHandler(this.buttonCdDvdExceptions_Click);
            // 
            // radioButtonCdDvdBlock
            // 
            resources.ApplyResources(this.radioButtonCdDvdBlock, "radioButtonCdDvdBlock");
            this.radioButtonCdDvdBlock.Name = "radioButtonCdDvdBlock";
            this.radioButtonCdDvdBlock.TabStop = true;
            this.radioButtonCdDvdBlock.UseVisualStyleBackColor = true;
            // 
            // radioButtonDenyBurn
            // 
            resources.ApplyResources(this.radioButtonDenyBurn, "radioButtonDenyBurn");
            this.radioButtonDenyBurn.Name = "radioButtonDenyBurn";
            this.radioButtonDenyBurn.TabStop = true;
            this.radioButtonDenyBurn.UseVisualStyleBackColor = true;
            // 
            // radioButtonCdDvdAllow
            // 
            resources.ApplyResources(this.radioButtonCdDvdAllow, "radioButtonCdDvdAllow");
            this.radioButtonCdDvdAllow.Name = "radioButtonCdDvdAllow";
            this.radioButtonCdDvdAllow.TabStop = true;
            this.radioButtonCdDvdAllow.UseVisualStyleBackColor = true;
            // 
            // MediaDrivesPanel
            // 
            this.Controls.Add(this.groupBoxCdDvd);
            this.Controls.Add(this.groupBoxNotification);
            this.Name = "MediaDrivesPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxNotification.ResumeLayout(false);
            this.groupBoxNotification.PerformLayout();
            this.groupBoxCdDvd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("DeviceControlPanels.MediaDrives");
            }
        }

        public override bool OnLoad()
        {
            pm = (DeviceControlSettingsPanelManager)PanelManager;

            LoadSettings();

            return true;
        }

        public override void ShowPanel()
        {
            base.ShowPanel();
        }

        public void LoadSettings()
        {
            switch (pm.agentBehavior.CdDvdAccess)
            {
                case VolumeAccess.Allow:
                    radioButtonCdDvdAllow.Checked = true;
                    break;

                case VolumeAccess.Deny:
                    radioButtonDenyBurn.Checked = true;
                    break;

                case VolumeAccess.Block:
                    radioButtonCdDvdBlock.Checked = true;
                    break;
            }

            checkBoxDisplayMessage.Checked = pm.agentBehavior.MediaDriveNotify;
            textBoxMessage.Text = pm.agentBehavior.MediaDriveNotificationMessage;
        }

        public bool ValidateInput()
        {
            return true;
        }

        public void SaveSettings()
        {
            if (radioButtonCdDvdAllow.Checked)
            {
                pm.agentBehavior.CdDvdAccess = VolumeAccess.Allow;
            }
            else if (radioButtonDenyBurn.Checked)
            {
                pm.agentBehavior.CdDvdAccess = VolumeAccess.Deny;
            }
            else
            {
                pm.agentBehavior.CdDvdAccess = VolumeAccess.Block;
            }

            pm.agentBehavior.MediaDriveNotify = checkBoxDisplayMessage.Checked;
            pm.agentBehavior.MediaDriveNotificationMessage = textBoxMessage.Text;
        }

        public override WinConsole.Help.HelpIDs HelpID
        {
            get
            {
                return HelpIDs.DeviceControlSettingsMediaDrivesPanel;
            }
        }

        private void cbNotifyUser_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMessage.Enabled = checkBoxDisplayMessage.Checked;
        }

        private void buttonExceptions_Click(object sender, EventArgs e)
        {
            ExceptionsForm form = ExceptionsForm.GetNewVolumeExceptionsForm(pm.agentBehavior.StorageExceptions);
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                pm.agentBehavior.StorageExceptions = form.GetExceptions();
            }
        }

        private void buttonCdDvdExceptions_Click(object sender, EventArgs e)
        {
            ExceptionsForm form = ExceptionsForm.GetNewCdDvdExceptionsForm(pm.agentBehavior.DriveExceptions);
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                pm.agentBehavior.DriveExceptions = form.GetExceptions();
            }
        }
    }
}
