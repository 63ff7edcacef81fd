/*
 * A settings page for removable-volume access. It offers one of four radio choices (allow, read
 * only, encrypt, block), a learn-plugged-volumes flag, low-level disk protection, the encryption
 * password-hint and size settings, and an optional user notification message. OnLoad stores the
 * panel manager, and LoadSettings and SaveSettings then copy these values between the controls and
 * the manager's agentBehavior. A label lists the interfaces currently marked blocked; it is
 * rebuilt on load and again each time the panel is shown. The exceptions dialogs write into
 * agentBehavior directly when closed with OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.PanelObjectInterface;


namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class StorageDevicesPanel : PanelObject
    {
		#region Private variables
        private System.Windows.Forms.GroupBox groupBoxRemovableVolumes;
        private System.Windows.Forms.RadioButton radioButtonBlock;
        private System.Windows.Forms.RadioButton radioButtonReadOnly;
        private System.Windows.Forms.RadioButton radioButtonAllow;
        private System.Windows.Forms.RadioButton radioButtonEncryption;
        private System.Windows.Forms.GroupBox groupBoxNotification;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.CheckBox checkBoxDisplayMessage;
        private System.Windows.Forms.Button buttonExceptions;
        private System.Windows.Forms.GroupBox groupBoxEncryptionOptions;
        private System.Windows.Forms.CheckBox checkBoxAllowPasswordHints;
        private System.Windows.Forms.Label labelMB;
        private System.Windows.Forms.NumericUpDown numericUpDownStorageSpace;
        private System.Windows.Forms.Label labelEncryptionStorageSpace;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelInterfaceWarning;
        private System.Windows.Forms.CheckBox checkBoxProtectLowLevelDiskAccess;
		private System.Windows.Forms.CheckBox checkBoxLearnPluggedVolumes;
		#endregion

		/// <summary>
		/// Set in OnLoad. Every load, save, warning and handler method reads it, so they can only
		/// run after OnLoad.
		/// </summary>
		DeviceControlSettingsPanelManager pm;
		
        public StorageDevicesPanel()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageDevicesPanel));
            this.groupBoxRemovableVolumes = new System.Windows.Forms.GroupBox();
			this.checkBoxLearnPluggedVolumes = new System.Windows.Forms.CheckBox();
			this.checkBoxProtectLowLevelDiskAccess = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelInterfaceWarning = new System.Windows.Forms.Label();
            this.buttonExceptions = new System.Windows.Forms.Button();
            this.radioButtonEncryption = new System.Windows.Forms.RadioButton();
            this.radioButtonBlock = new System.Windows.Forms.RadioButton();
            this.radioButtonReadOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonAllow = new System.Windows.Forms.RadioButton();
            this.groupBoxEncryptionOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxAllowPasswordHints = new System.Windows.Forms.CheckBox();
			this.labelMB = new System.Windows.Forms.Label();
			this.numericUpDownStorageSpace = new System.Windows.Forms.NumericUpDown();
			this.labelEncryptionStorageSpace = new System.Windows.Forms.Label();
            this.groupBoxNotification = new System.Windows.Forms.GroupBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.checkBoxDisplayMessage = new System.Windows.Forms.CheckBox();
            this.groupBoxRemovableVolumes.SuspendLayout();
            this.groupBoxEncryptionOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStorageSpace)).BeginInit();
            this.groupBoxNotification.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRemovableVolumes
            // 
			this.groupBoxRemovableVolumes.Controls.Add(this.checkBoxLearnPluggedVolumes);
            this.groupBoxRemovableVolumes.Controls.Add(this.checkBoxProtectLowLevelDiskAccess);
            this.groupBoxRemovableVolumes.Controls.Add(this.label2);
            this.groupBoxRemovableVolumes.Controls.Add(this.labelInterfaceWarning);
            this.groupBoxRemovableVolumes.Controls.Add(this.buttonExceptions);
            this.groupBoxRemovableVolumes.Controls.Add(this.radioButtonEncryption);
            this.groupBoxRemovableVolumes.Controls.Add(this.radioButtonBlock);
            this.groupBoxRemovableVolumes.Controls.Add(this.radioButtonReadOnly);
            this.groupBoxRemovableVolumes.Controls.Add(this.radioButtonAllow);
            resources.ApplyResources(this.groupBoxRemovableVolumes, "groupBoxRemovableVolumes");
            this.groupBoxRemovableVolumes.Name = "groupBoxRemovableVolumes";
            this.groupBoxRemovableVolumes.TabStop = false;
			// 
			// checkBoxLearnPluggedVolumes
			// 
			this.checkBoxLearnPluggedVolumes.Checked = true;
			this.checkBoxLearnPluggedVolumes.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxLearnPluggedVolumes, "checkBoxLearnPluggedVolumes");
			this.checkBoxLearnPluggedVolumes.Name = "checkBoxLearnPluggedVolumes";
			this.checkBoxLearnPluggedVolumes.UseVisualStyleBackColor = true;
			// 
            // checkBoxProtectLowLevelDiskAccess
            // 
            resources.ApplyResources(this.checkBoxProtectLowLevelDiskAccess, "checkBoxProtectLowLevelDiskAccess");
            this.checkBoxProtectLowLevelDiskAccess.Name = "checkBoxProtectLowLevelDiskAccess";
            this.checkBoxProtectLowLevelDiskAccess.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelInterfaceWarning
            // 
            resources.ApplyResources(this.labelInterfaceWarning, "labelInterfaceWarning");
            this.labelInterfaceWarning.Name = "labelInterfaceWarning";
            // 
            // buttonExceptions
            // 
            resources.ApplyResources(this.buttonExceptions, "buttonExceptions");
            this.buttonExceptions.Name = "buttonExceptions";
            this.buttonExceptions.UseVisualStyleBackColor = true;
            this.buttonExceptions.Click += new System.EventHandler(this.buttonExceptions_Click);
            // 
            // radioButtonEncryption
            // 
            resources.ApplyResources(this.radioButtonEncryption, "radioButtonEncryption");
            this.radioButtonEncryption.Name = "radioButtonEncryption";
            this.radioButtonEncryption.TabStop = true;
            this.radioButtonEncryption.UseVisualStyleBackColor = true;
            // 
            // radioButtonBlock
            // 
            resources.ApplyResources(this.radioButtonBlock, "radioButtonBlock");
            this.radioButtonBlock.Name = "radioButtonBlock";
            this.radioButtonBlock.TabStop = true;
            this.radioButtonBlock.UseVisualStyleBackColor = true;
            // 
            // radioButtonReadOnly
            // 
            resources.ApplyResources(this.radioButtonReadOnly, "radioButtonReadOnly");
            this.radioButtonReadOnly.Name = "radioButtonReadOnly";
            this.radioButtonReadOnly.TabStop = true;
            this.radioButtonReadOnly.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllow
            // 
            resources.ApplyResources(this.radioButtonAllow, "radioButtonAllow");
            this.radioButtonAllow.Name = "radioButtonAllow";
            this.radioButtonAllow.TabStop = true;
            this.radioButtonAllow.UseVisualStyleBackColor = true;
            this.radioButtonAllow.CheckedChanged += new System.EventHandler(this.radioButtonAllow_CheckedChanged);
            // 
            // groupBoxEncryptionOptions
            // 
            this.groupBoxEncryptionOptions.Controls.Add(this.checkBoxAllowPasswordHints);
            this.groupBoxEncryptionOptions.Controls.Add(this.labelMB);
            this.groupBoxEncryptionOptions.Controls.Add(this.numericUpDownStorageSpace);
            this.groupBoxEncryptionOptions.Controls.Add(this.labelEncryptionStorageSpace);
            resources.ApplyResources(this.groupBoxEncryptionOptions, "groupBoxEncryptionOptions");
            this.groupBoxEncryptionOptions.Name = "groupBoxEncryptionOptions";
            this.groupBoxEncryptionOptions.TabStop = false;
            // 
            // checkBoxAllowPasswordHints
            // 
            resources.ApplyResources(this.checkBoxAllowPasswordHints, "checkBoxAllowPasswordHints");
            this.checkBoxAllowPasswordHints.Name = "checkBoxAllowPasswordHints";
            this.checkBoxAllowPasswordHints.UseVisualStyleBackColor = true;
            // 
            // labelMB
            // 
            resources.ApplyResources(this.labelMB, "labelMB");
            this.labelMB.Name = "labelMB";
            // 
            // numericUpDownStorageSpace
            // 
            resources.ApplyResources(this.numericUpDownStorageSpace, "numericUpDownStorageSpace");
            this.numericUpDownStorageSpace.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownStorageSpace.Name = "numericUpDownStorageSpace";
            // 
            // labelEncryptionStorageSpace
            // 
            resources.ApplyResources(this.labelEncryptionStorageSpace, "labelEncryptionStorageSpace");
            this.labelEncryptionStorageSpace.Name = "labelEncryptionStorageSpace";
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
            // StorageDevicesPanel
            // 
            this.Controls.Add(this.groupBoxEncryptionOptions);
            this.Controls.Add(this.groupBoxNotification);
            this.Controls.Add(this.groupBoxRemovableVolumes);
            this.Name = "StorageDevicesPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxRemovableVolumes.ResumeLayout(false);
            this.groupBoxEncryptionOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStorageSpace)).EndInit();
            this.groupBoxNotification.ResumeLayout(false);
            this.groupBoxNotification.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("DeviceControlPanels.Volumes"); }
		}

		public override bool OnLoad()
		{
			pm = (DeviceControlSettingsPanelManager)PanelManager;
            
			LoadSettings();

			return true;
		}

		public override void ShowPanel()
		{
			// Rebuilt before the base call shows the panel, so the warning reflects the interface
			// table as it is now, not as it was at load time.
			SetInterfaceWarning();
			base.ShowPanel();
		}

        public void LoadSettings()
		{
            // A stored value matching none of these cases leaves the radios unchanged.
            // SaveSettings then saves whichever one is checked, or Block if none is.
            switch (pm.agentBehavior.StorageAccess)
            {
                case VolumeAccess.Allow:
                    radioButtonAllow.Checked = true;
                    break;
                case VolumeAccess.Encrypt:
                    radioButtonEncryption.Checked = true;
                    break;
                case VolumeAccess.ReadOnly:
                    radioButtonReadOnly.Checked = true;
                    break;
                case VolumeAccess.Block:
                    radioButtonBlock.Checked = true;
                    break;
            }

			// Must follow the radio switch. Checking or unchecking Allow fires
			// radioButtonAllow_CheckedChanged, which forces this box to true, so setting it
			// afterward keeps the stored value.
			checkBoxLearnPluggedVolumes.Checked = pm.agentBehavior.LearnPluggedVolumes;
            checkBoxProtectLowLevelDiskAccess.Checked = pm.agentBehavior.ProtectLowLevelDiskAccess;
            checkBoxAllowPasswordHints.Checked = pm.agentBehavior.EncryptionPasswordHint;
            // The Minimum is left at its default of 0, so the stored size must lie in 0..999999 or
            // the NumericUpDown throws.
            numericUpDownStorageSpace.Value = pm.agentBehavior.EncryptionMaxFileSize;
            checkBoxDisplayMessage.Checked = pm.agentBehavior.VolumeNotify;
            textBoxMessage.Text = pm.agentBehavior.VolumeNotificationMessage;

			SetInterfaceWarning();
		}
		
		private void SetInterfaceWarning()
		{
			// Refreshes the manager's interface table before it is read below.
			pm.UpdateInterfaceTable();

            ArrayList blockedInterfaces = new ArrayList();
			
			foreach (InterfaceEntry iType in pm.agentBehavior.InterfaceTable)
			{
				// The entry's Type name forms the resource key; for example, a Type named Foo
				// looks up "DeviceControl.Interface.Foo".
				if (iType.Blocked)
                    blockedInterfaces.Add(PatchResources.GetString("DeviceControl.Interface." + iType.Type.ToString()));
			}

			if (blockedInterfaces.Count > 0)
			{
				string blockedInterfaceNames = "";

				// Joins the names with ", ". For example, blocked A and B give "A, B", which is
				// appended to the warning text after two spaces.
				foreach (string interfaceName in blockedInterfaces)
				{
					if (string.IsNullOrEmpty(blockedInterfaceNames))
						blockedInterfaceNames = interfaceName;
					else
						blockedInterfaceNames = blockedInterfaceNames + ", " + interfaceName;
				}

				labelInterfaceWarning.Text = PatchResources.GetString("DeviceControl.InterfaceWarning") + "  " + blockedInterfaceNames;
			}
			else
				labelInterfaceWarning.Text = "";
		}
		
		public bool ValidateInput()
		{
			return true;
		}
		
		public void SaveSettings()
		{
			// Tests Allow, ReadOnly and Encryption in that order. Anything else, including no
			// radio being checked, saves Block.
			if (radioButtonAllow.Checked)
                pm.agentBehavior.StorageAccess = VolumeAccess.Allow;
			else if (radioButtonReadOnly.Checked)
                pm.agentBehavior.StorageAccess = VolumeAccess.ReadOnly;
			else if (radioButtonEncryption.Checked)
                pm.agentBehavior.StorageAccess = VolumeAccess.Encrypt;
			else
                pm.agentBehavior.StorageAccess = VolumeAccess.Block;

			pm.agentBehavior.LearnPluggedVolumes = checkBoxLearnPluggedVolumes.Checked;
			pm.agentBehavior.ProtectLowLevelDiskAccess = checkBoxProtectLowLevelDiskAccess.Checked;
            pm.agentBehavior.EncryptionPasswordHint = checkBoxAllowPasswordHints.Checked;
            // Truncates any fractional part of the decimal value to an int.
            pm.agentBehavior.EncryptionMaxFileSize = (int)numericUpDownStorageSpace.Value;
            pm.agentBehavior.VolumeNotify = checkBoxDisplayMessage.Checked;
			pm.agentBehavior.VolumeNotificationMessage = textBoxMessage.Text;
		}
		
		public override HelpIDs HelpID
		{
			get { return HelpIDs.csh_PermittedActions_StorageDevicesPanel; }
		}
		
        private void cbNotifyUser_CheckedChanged(object sender, System.EventArgs e)
        {
            // Keeps the message editable only while the notification is switched on.
            textBoxMessage.Enabled = checkBoxDisplayMessage.Checked;
        }

        private void buttonExceptions_Click(object sender, System.EventArgs e)
        {
            // Starts from the current StorageExceptions. On OK the dialog's result replaces that
            // list immediately, independent of SaveSettings; any other result leaves it untouched.
            ExceptionsForm exceptions = ExceptionsForm.GetNewVolumeExceptionsForm(pm.agentBehavior.StorageExceptions);

            DialogResult result = exceptions.ShowDialog();

            if (result == DialogResult.OK)
            {
                pm.agentBehavior.StorageExceptions = exceptions.GetExceptions();
            }
        }

        private void buttonCdDvdExceptions_Click(object sender, System.EventArgs e)
        {
            // Follows the same OK-only replacement as buttonExceptions_Click, but applies it to
            // DriveExceptions through the CD/DVD form.
            ExceptionsForm exceptions = ExceptionsForm.GetNewCdDvdExceptionsForm(pm.agentBehavior.DriveExceptions);

            DialogResult result = exceptions.ShowDialog();

            if (result == DialogResult.OK)
            {
                pm.agentBehavior.DriveExceptions = exceptions.GetExceptions();
            }
        }

		private void radioButtonAllow_CheckedChanged(object sender, System.EventArgs e)
		{
			// Hidden while Allow is selected. Any change of the Allow radio, whether selecting or
			// leaving it, resets the box to checked, so moving away from Allow always shows it
			// checked.
			checkBoxLearnPluggedVolumes.Visible = !radioButtonAllow.Checked;
			checkBoxLearnPluggedVolumes.Checked = true;
		}
    }
}
