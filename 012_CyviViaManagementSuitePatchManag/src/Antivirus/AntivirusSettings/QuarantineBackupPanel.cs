/*
 * Edits an agent's antivirus quarantine and backup settings: the quarantine folder size limit,
 * whether suspicious or infected objects may be restored (optionally behind a password), and
 * automatic purge ages for quarantine and backup files. OnLoad takes the panel manager, fills the
 * controls from pm.agentBehavior through LoadSettings, then runs each checkbox handler so enabled
 * states match the loaded values. ValidateInput checks the restore password rule, and SaveSettings
 * writes the control values back into the same agentBehavior store. The restore password moves
 * through textBoxRestorePwd.Tag and _bRestorePasswordChanged, so a stored value that cannot be
 * decrypted here can be written back unchanged.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PanelObjectInterface;
using System.ComponentModel;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	/// <summary>
	/// Panel class to set Agent Antivirus quarantine and backup settings
	/// </summary>
	public class QuarantineBackupPanel : PanelObject
	{
		/// <summary>
		/// Set by every TextChanged on the password box. SaveSettings uses it to tell whether the
		/// placeholder text still stands for the stored value kept in Tag.
		/// </summary>
		private bool _bRestorePasswordChanged;
		private GroupBox groupBoxQFolderSize;
		private NumericUpDown maxQuarantineSizeSpinner;
		private Label label6;
		private Label label4;
		private CheckBox _cbLimitQuarantineFolder;
		private GroupBox groupBoxQRestoreObj;
		private CheckBox checkBoxRestoreInfectedObj;
		private CheckBox checkBoxRestoreSuspiciousObj;
		private GroupBox groupBoxPurgingFiles;
		private NumericUpDown maxQuarantineFileAgeSpinner;
		private Label labelDaysBackup;
		private Label labelPurgeBackupFiles;
		private NumericUpDown maxBackupFileAgeSpinner;
		private Label labelDaysQuarantine;
		private Label labelPurgeQuarantineFiles;
		private CheckBox checkBoxAutoPurgeBackup;
		private ErrorProvider errorProvider;
		private System.ComponentModel.IContainer components;
		private CheckBox checkBoxAutoPurgeQuarantine;
		private Label labelRestorePwd;
		private TextBox textBoxRestorePwd;
		private CheckBox checkBoxRestorePwdRequired;

		/// <summary>
		/// Assigned in OnLoad. LoadSettings, ValidateInput and SaveSettings all dereference it, so
		/// they need OnLoad to have run first.
		/// </summary>
		private AntivirusSettingsPanelManager pm;

		public QuarantineBackupPanel()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarantineBackupPanel));
			this.groupBoxQFolderSize = new System.Windows.Forms.GroupBox();
			this.maxQuarantineSizeSpinner = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this._cbLimitQuarantineFolder = new System.Windows.Forms.CheckBox();
			this.groupBoxQRestoreObj = new System.Windows.Forms.GroupBox();
			this.labelRestorePwd = new System.Windows.Forms.Label();
			this.textBoxRestorePwd = new System.Windows.Forms.TextBox();
			this.checkBoxRestorePwdRequired = new System.Windows.Forms.CheckBox();
			this.checkBoxRestoreInfectedObj = new System.Windows.Forms.CheckBox();
			this.checkBoxRestoreSuspiciousObj = new System.Windows.Forms.CheckBox();
			this.groupBoxPurgingFiles = new System.Windows.Forms.GroupBox();
			this.maxQuarantineFileAgeSpinner = new System.Windows.Forms.NumericUpDown();
			this.labelDaysBackup = new System.Windows.Forms.Label();
			this.labelPurgeBackupFiles = new System.Windows.Forms.Label();
			this.maxBackupFileAgeSpinner = new System.Windows.Forms.NumericUpDown();
			this.labelDaysQuarantine = new System.Windows.Forms.Label();
			this.labelPurgeQuarantineFiles = new System.Windows.Forms.Label();
			this.checkBoxAutoPurgeBackup = new System.Windows.Forms.CheckBox();
			this.checkBoxAutoPurgeQuarantine = new System.Windows.Forms.CheckBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBoxQFolderSize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.maxQuarantineSizeSpinner)).BeginInit();
			this.groupBoxQRestoreObj.SuspendLayout();
			this.groupBoxPurgingFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.maxQuarantineFileAgeSpinner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maxBackupFileAgeSpinner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxQFolderSize
			// 
			this.groupBoxQFolderSize.Controls.Add(this.maxQuarantineSizeSpinner);
			this.groupBoxQFolderSize.Controls.Add(this.label6);
			this.groupBoxQFolderSize.Controls.Add(this.label4);
			this.groupBoxQFolderSize.Controls.Add(this._cbLimitQuarantineFolder);
			resources.ApplyResources(this.groupBoxQFolderSize, "groupBoxQFolderSize");
			this.groupBoxQFolderSize.Name = "groupBoxQFolderSize";
			this.groupBoxQFolderSize.TabStop = false;
			// 
			// maxQuarantineSizeSpinner
			// 
			resources.ApplyResources(this.maxQuarantineSizeSpinner, "maxQuarantineSizeSpinner");
			this.maxQuarantineSizeSpinner.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.maxQuarantineSizeSpinner.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxQuarantineSizeSpinner.Name = "maxQuarantineSizeSpinner";
			this.maxQuarantineSizeSpinner.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.maxQuarantineSizeSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.spinner_KeyPress);
			this.maxQuarantineSizeSpinner.KeyUp += new System.Windows.Forms.KeyEventHandler(this.maxQuarantineSizeSpinner_KeyUp);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// _cbLimitQuarantineFolder
			// 
			resources.ApplyResources(this._cbLimitQuarantineFolder, "_cbLimitQuarantineFolder");
			this._cbLimitQuarantineFolder.Name = "_cbLimitQuarantineFolder";
			this._cbLimitQuarantineFolder.CheckedChanged += new System.EventHandler(this._cbLimitQuarantineFolder_CheckedChanged);
			// 
			// groupBoxQRestoreObj
			// 
			this.groupBoxQRestoreObj.Controls.Add(this.labelRestorePwd);
			this.groupBoxQRestoreObj.Controls.Add(this.textBoxRestorePwd);
			this.groupBoxQRestoreObj.Controls.Add(this.checkBoxRestorePwdRequired);
			this.groupBoxQRestoreObj.Controls.Add(this.checkBoxRestoreInfectedObj);
			this.groupBoxQRestoreObj.Controls.Add(this.checkBoxRestoreSuspiciousObj);
			resources.ApplyResources(this.groupBoxQRestoreObj, "groupBoxQRestoreObj");
			this.groupBoxQRestoreObj.Name = "groupBoxQRestoreObj";
			this.groupBoxQRestoreObj.TabStop = false;
			// 
			// labelRestorePwd
			// 
			resources.ApplyResources(this.labelRestorePwd, "labelRestorePwd");
			this.labelRestorePwd.Name = "labelRestorePwd";
			// 
			// textBoxRestorePwd
			// 
			resources.ApplyResources(this.textBoxRestorePwd, "textBoxRestorePwd");
			this.textBoxRestorePwd.Name = "textBoxRestorePwd";
			this.textBoxRestorePwd.TextChanged += new System.EventHandler(this.textBoxRestorePwd_TextChanged);
			// 
			// checkBoxRestorePwdRequired
			// 
			resources.ApplyResources(this.checkBoxRestorePwdRequired, "checkBoxRestorePwdRequired");
			this.checkBoxRestorePwdRequired.Name = "checkBoxRestorePwdRequired";
			this.checkBoxRestorePwdRequired.CheckedChanged += new System.EventHandler(this.checkBoxRestorePwdRequired_CheckedChanged);
			// 
			// checkBoxRestoreInfectedObj
			// 
			resources.ApplyResources(this.checkBoxRestoreInfectedObj, "checkBoxRestoreInfectedObj");
			this.checkBoxRestoreInfectedObj.Name = "checkBoxRestoreInfectedObj";
			this.checkBoxRestoreInfectedObj.CheckedChanged += new System.EventHandler(this.checkBoxRestoreInfectedObj_CheckedChanged);
			// 
			// checkBoxRestoreSuspiciousObj
			// 
			resources.ApplyResources(this.checkBoxRestoreSuspiciousObj, "checkBoxRestoreSuspiciousObj");
			this.checkBoxRestoreSuspiciousObj.Name = "checkBoxRestoreSuspiciousObj";
			this.checkBoxRestoreSuspiciousObj.CheckedChanged += new System.EventHandler(this.checkBoxRestoreSuspiciousObj_CheckedChanged);
			// 
			// groupBoxPurgingFiles
			// 
			this.groupBoxPurgingFiles.Controls.Add(this.maxQuarantineFileAgeSpinner);
			this.groupBoxPurgingFiles.Controls.Add(this.labelDaysBackup);
			this.groupBoxPurgingFiles.Controls.Add(this.labelPurgeBackupFiles);
			this.groupBoxPurgingFiles.Controls.Add(this.maxBackupFileAgeSpinner);
			this.groupBoxPurgingFiles.Controls.Add(this.labelDaysQuarantine);
			this.groupBoxPurgingFiles.Controls.Add(this.labelPurgeQuarantineFiles);
			this.groupBoxPurgingFiles.Controls.Add(this.checkBoxAutoPurgeBackup);
			this.groupBoxPurgingFiles.Controls.Add(this.checkBoxAutoPurgeQuarantine);
			resources.ApplyResources(this.groupBoxPurgingFiles, "groupBoxPurgingFiles");
			this.groupBoxPurgingFiles.Name = "groupBoxPurgingFiles";
			this.groupBoxPurgingFiles.TabStop = false;
			// 
			// maxQuarantineFileAgeSpinner
			// 
			resources.ApplyResources(this.maxQuarantineFileAgeSpinner, "maxQuarantineFileAgeSpinner");
			this.maxQuarantineFileAgeSpinner.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.maxQuarantineFileAgeSpinner.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxQuarantineFileAgeSpinner.Name = "maxQuarantineFileAgeSpinner";
			this.maxQuarantineFileAgeSpinner.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.maxQuarantineFileAgeSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.spinner_KeyPress);
			this.maxQuarantineFileAgeSpinner.KeyUp += new System.Windows.Forms.KeyEventHandler(this.maxQuarantineFileAgeSpinner_KeyUp);
			// 
			// labelDaysBackup
			// 
			resources.ApplyResources(this.labelDaysBackup, "labelDaysBackup");
			this.labelDaysBackup.Name = "labelDaysBackup";
			// 
			// labelPurgeBackupFiles
			// 
			resources.ApplyResources(this.labelPurgeBackupFiles, "labelPurgeBackupFiles");
			this.labelPurgeBackupFiles.Name = "labelPurgeBackupFiles";
			// 
			// maxBackupFileAgeSpinner
			// 
			resources.ApplyResources(this.maxBackupFileAgeSpinner, "maxBackupFileAgeSpinner");
			this.maxBackupFileAgeSpinner.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.maxBackupFileAgeSpinner.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxBackupFileAgeSpinner.Name = "maxBackupFileAgeSpinner";
			this.maxBackupFileAgeSpinner.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.maxBackupFileAgeSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.spinner_KeyPress);
			this.maxBackupFileAgeSpinner.KeyUp += new System.Windows.Forms.KeyEventHandler(this.maxBackupFileAgeSpinner_KeyUp);
			// 
			// labelDaysQuarantine
			// 
			resources.ApplyResources(this.labelDaysQuarantine, "labelDaysQuarantine");
			this.labelDaysQuarantine.Name = "labelDaysQuarantine";
			// 
			// labelPurgeQuarantineFiles
			// 
			resources.ApplyResources(this.labelPurgeQuarantineFiles, "labelPurgeQuarantineFiles");
			this.labelPurgeQuarantineFiles.Name = "labelPurgeQuarantineFiles";
			// 
			// checkBoxAutoPurgeBackup
			// 
			resources.ApplyResources(this.checkBoxAutoPurgeBackup, "checkBoxAutoPurgeBackup");
			this.checkBoxAutoPurgeBackup.Name = "checkBoxAutoPurgeBackup";
			this.checkBoxAutoPurgeBackup.UseVisualStyleBackColor = true;
			this.checkBoxAutoPurgeBackup.CheckedChanged += new System.EventHandler(this.checkBoxAutoPurgeBackup_CheckedChanged);
			// 
			// checkBoxAutoPurgeQuarantine
			// 
			resources.ApplyResources(this.checkBoxAutoPurgeQuarantine, "checkBoxAutoPurgeQuarantine");
			this.checkBoxAutoPurgeQuarantine.Name = "checkBoxAutoPurgeQuarantine";
			this.checkBoxAutoPurgeQuarantine.UseVisualStyleBackColor = true;
			this.checkBoxAutoPurgeQuarantine.CheckedChanged += new System.EventHandler(this.checkBoxAutoPurgeQuarantine_CheckedChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// QuarantineBackupPanel
			// 
			this.Controls.Add(this.groupBoxQFolderSize);
			this.Controls.Add(this.groupBoxQRestoreObj);
			this.Controls.Add(this.groupBoxPurgingFiles);
			this.Name = "QuarantineBackupPanel";
			resources.ApplyResources(this, "$this");
			this.groupBoxQFolderSize.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.maxQuarantineSizeSpinner)).EndInit();
			this.groupBoxQRestoreObj.ResumeLayout(false);
			this.groupBoxQRestoreObj.PerformLayout();
			this.groupBoxPurgingFiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.maxQuarantineFileAgeSpinner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maxBackupFileAgeSpinner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

        }

		/// <summary>
		/// Property for node name in tree view
		/// </summary>
		public override string TreeNodeName { get { return PatchResources.GetString("AntivirusSettings.QuarantineBackupNodeName"); } }

		/// <summary>
		/// Responds to panel initialisation
		/// </summary>
		public override System.Boolean OnLoad()
		{
			// A direct cast, so a PanelManager of any other type throws InvalidCastException.
			pm = (AntivirusSettingsPanelManager)PanelManager;

			LoadSettings();

			// The handlers are called directly because setting Checked in LoadSettings raises
			// CheckedChanged only when the value actually changes. None of them reads sender or e,
			// so passing null is harmless.
			_cbLimitQuarantineFolder_CheckedChanged(null, null);

			checkBoxRestorePwdRequired_CheckedChanged(null, null);

            checkBoxAutoPurgeQuarantine_CheckedChanged(null, null);
            checkBoxAutoPurgeBackup_CheckedChanged(null, null);

            UpdateRestoringObjectsStates();

			// Cleared last because the Text assignments in LoadSettings, and any clearing in
			// UpdateRestoringObjectsStates, raise TextChanged and would otherwise mark the
			// password as edited.
			_bRestorePasswordChanged = false;
			
			return true;
		}

		/// <summary>
		/// Loads quarantine and backup settings from the database
		/// </summary>
		public void LoadSettings()
		{
			//load quarantine folder limit state
			_cbLimitQuarantineFolder.Checked = pm.agentBehavior.GetBool("QuarantineFolderLimitEnabled");
			// When the limit is off, the stored size is not read and the spinner keeps its default
			// of 50, within its range of 1 to 9999.
			if (_cbLimitQuarantineFolder.Checked)
			{
				maxQuarantineSizeSpinner.Value = pm.agentBehavior.GetIntValue("QuarantineFolderLimit", 50);
			}

            //load check box state
            checkBoxRestoreSuspiciousObj.Checked = pm.agentBehavior.GetBool("AVRestoreSuspiciousObjEnabled");
            // These two are set before the password is loaded. Their handlers call
            // UpdateRestoringObjectsStates, which empties the password box when both are
            // unchecked, so filling it earlier would be wiped out.
            checkBoxRestoreInfectedObj.Checked = pm.agentBehavior.GetBool("AVRestoreInfectedObjEnabled");

			checkBoxRestorePwdRequired.Checked = pm.agentBehavior.GetBool("AVRestorePwdRequired");
			if (checkBoxRestorePwdRequired.Checked)
			{
                // On a core database the stored password is decrypted for display. Otherwise the
                // box shows the placeholder, and the raw stored value goes into Tag for
                // SaveSettings to reuse.
                if (DBCache.db.IsCore)
                        textBoxRestorePwd.Text = pm.agentBehavior.GetUnEncryptedValue("AVRestorePwd");                       
                else
                {
                    textBoxRestorePwd.Text = DataStrings.DecryptNotAvailable;
                    textBoxRestorePwd.Tag = pm.agentBehavior.GetValue("AVRestorePwd");
                }
                
				// Only read-only mode masks the password. In editable mode it is shown as plain
				// text.
				if (pm.ReadOnly)
				{
					textBoxRestorePwd.PasswordChar = '*';
				}
			}

            checkBoxAutoPurgeQuarantine.Checked = pm.agentBehavior.GetBool("QuarantineFilePurgeEnabled");
            if (checkBoxAutoPurgeQuarantine.Checked)
            {
                maxQuarantineFileAgeSpinner.Value = pm.agentBehavior.GetIntValue("QuarantineMaxFileAge", 30);
            }

            checkBoxAutoPurgeBackup.Checked = pm.agentBehavior.GetBool("BackupFilePurgeEnabled");
            if (checkBoxAutoPurgeBackup.Checked)
            {
                maxBackupFileAgeSpinner.Value = pm.agentBehavior.GetIntValue("BackupMaxFileAge", 30);
            }
		}


		/// <summary>
		/// Fails only when a restore option is on, a password is required, and the box is empty.
		/// The placeholder counts as non-empty. On failure it switches to this panel, focuses the
		/// box and shows the resource error text.
		/// </summary>
		public bool ValidateInput()
		{
			bool bSucceeded = true;

			if ((checkBoxRestoreSuspiciousObj.Checked || checkBoxRestoreInfectedObj.Checked) &&
				checkBoxRestorePwdRequired.Checked && (textBoxRestorePwd.Text.Length == 0))
			{
				pm.SelectPanel(AntivirusSettingsForm.Panels.QuarantineBackup);
				textBoxRestorePwd.Focus();
				errorProvider.SetError(textBoxRestorePwd, PatchResources.GetString("Antivirus.RestorePwd.Empty"));
				bSucceeded = false;
			}

			return bSucceeded;
		}

		/// <summary>
		/// Writes value for settings to the database
		/// </summary>
		public void SaveSettings()
		{
            //write limit quarantine folder settings
            pm.agentBehavior.AddPair("QuarantineFolderLimitEnabled", _cbLimitQuarantineFolder.Checked);
            if (_cbLimitQuarantineFolder.Checked)
            {
                pm.agentBehavior.AddPair("QuarantineFolderLimit", maxQuarantineSizeSpinner.Value.ToString());
            }

            //write restoring object settings          
            pm.agentBehavior.AddPair("AVRestoreSuspiciousObjEnabled", checkBoxRestoreSuspiciousObj.Checked);
            pm.agentBehavior.AddPair("AVRestoreInfectedObjEnabled", checkBoxRestoreInfectedObj.Checked);
            // Password settings are written only when at least one restore option is on. Otherwise
            // no AVRestorePwdRequired or AVRestorePwd pair is added here.
            if ((checkBoxRestoreSuspiciousObj.Checked == true) ||
                (checkBoxRestoreInfectedObj.Checked == true))
            {
                pm.agentBehavior.AddPair("AVRestorePwdRequired", checkBoxRestorePwdRequired.Checked);
                                
                if (checkBoxRestorePwdRequired.Checked == true)
                {
                    // Example: on a non-core database the box loads with the placeholder and the
                    // flag is false, so the stored value from Tag is written as-is with AddPair.
                    // If the user types anything, even the placeholder text itself, the flag
                    // becomes true and the typed text is stored through AddPairEncrypted.
                    if ((textBoxRestorePwd.Text.CompareTo(DataStrings.DecryptNotAvailable) == 0) && _bRestorePasswordChanged == false)
                    {
                        pm.agentBehavior.AddPair("AVRestorePwd", textBoxRestorePwd.Tag.ToString());
                    }
                    else
                    {
                        pm.agentBehavior.AddPairEncrypted("AVRestorePwd", textBoxRestorePwd.Text);
                    }
                  
                }
            }

            //write purging files settings
            pm.agentBehavior.AddPair("QuarantineFilePurgeEnabled", checkBoxAutoPurgeQuarantine.Checked);
            // Each purge age is written only while its purge option is checked, matching the
            // spinner being enabled only then.
            if (checkBoxAutoPurgeQuarantine.Checked)
            {
                pm.agentBehavior.AddPair("QuarantineMaxFileAge", maxQuarantineFileAgeSpinner.Value.ToString());
            }
            pm.agentBehavior.AddPair("BackupFilePurgeEnabled", checkBoxAutoPurgeBackup.Checked);
            if (checkBoxAutoPurgeBackup.Checked)
            {
                pm.agentBehavior.AddPair("BackupMaxFileAge", maxBackupFileAgeSpinner.Value.ToString());
            }
		}

		// Gets this panel's help ID.
		public override HelpIDs HelpID { get { return HelpIDs.ss_QuarBackup_Panel; } }
		
		private void _cbLimitQuarantineFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			maxQuarantineSizeSpinner.Enabled = _cbLimitQuarantineFolder.Checked;
		}

        private void maxQuarantineSizeSpinner_KeyUp(object sender, KeyEventArgs e)
        {
            decimal Num = maxQuarantineSizeSpinner.Value;
        }

        private void maxQuarantineFileAgeSpinner_KeyUp(object sender, KeyEventArgs e)
        {
            decimal Num = maxQuarantineFileAgeSpinner.Value;        
        }

        private void maxBackupFileAgeSpinner_KeyUp(object sender, KeyEventArgs e)
        {
            decimal Num = maxBackupFileAgeSpinner.Value;        
        }

		/// <summary>
		/// Shared by all three spinners. Setting Handled drops the key, so a decimal separator or a
		/// minus sign never reaches the spinner's text.
		/// </summary>
		private void spinner_KeyPress(object sender, KeyPressEventArgs e)
		{
			//prevent input invalid floating point and negative numbers
			if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// The password checkbox is usable only while at least one restore option is on, and the
        /// box and label follow its checked state. Turning both restore options off empties the
        /// box. That raises TextChanged and sets _bRestorePasswordChanged, so the Tag value is no
        /// longer reused on save.
        /// </summary>
        private void UpdateRestoringObjectsStates()
        {
            if (checkBoxRestoreInfectedObj.Checked == true || checkBoxRestoreSuspiciousObj.Checked == true)
            {
                checkBoxRestorePwdRequired.Enabled = true;

                textBoxRestorePwd.Enabled = checkBoxRestorePwdRequired.Checked;
                labelRestorePwd.Enabled = checkBoxRestorePwdRequired.Checked;
            }
            else
            {
                checkBoxRestorePwdRequired.Enabled = false;

                textBoxRestorePwd.Enabled = false;
                labelRestorePwd.Enabled = false;
                textBoxRestorePwd.Text = "";
            }
        }
                
        /// <summary>
        /// Both restore checkboxes and the password checkbox share one state routine, so any of
        /// them re-evaluates the whole group.
        /// </summary>
        private void checkBoxRestoreSuspiciousObj_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRestoringObjectsStates();           
        }

        private void checkBoxRestoreInfectedObj_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRestoringObjectsStates();
        }

        private void checkBoxRestorePwdRequired_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRestoringObjectsStates();              
        }

        /// <summary>
        /// A disabled spinner's value is not saved, because SaveSettings checks the same checkbox.
        /// </summary>
        private void checkBoxAutoPurgeQuarantine_CheckedChanged(object sender, EventArgs e)
        {
            maxQuarantineFileAgeSpinner.Enabled = checkBoxAutoPurgeQuarantine.Checked;                        
        }

        private void checkBoxAutoPurgeBackup_CheckedChanged(object sender, EventArgs e)
        {
            maxBackupFileAgeSpinner.Enabled = checkBoxAutoPurgeBackup.Checked;  
        }
                
        /// <summary>
        /// Programmatic changes also set this flag, which is why OnLoad resets it after loading.
        /// </summary>
        private void textBoxRestorePwd_TextChanged(object sender, EventArgs e)
        {
            _bRestorePasswordChanged = true;
        }
	}
}
