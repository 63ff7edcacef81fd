/*
 * Whitelisting panel of the Hips settings sheet, plus HipsScripts, a dialog that picks script
 * interpreter names. OnLoad takes the HipsState from the panel manager, copies its whitelist
 * options into the checkboxes with _ignoreCheckChanges set, then runs the enable cascade once. The
 * enable box gates exe lock, reputation and scripts; reputation gates bad-reputation handling and
 * the trust button; scripts gates the scripts button. Checking reputation asks for consent while
 * the TrustedFileGatherInfoOK setting is 0, and a refusal unchecks it. The two buttons write into
 * the HipsState when their modal dialogs return OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;
using System.Linq;


namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    public class WhitelistingPanel : PanelObject
    {
        /// <summary>
        /// Assigned in OnLoad; both button handlers dereference it, so they depend on OnLoad having
        /// run first.
        /// </summary>
        private HipsSettingsPanelManager pm;
        private ImageList imageList1;
        private GroupBox groupBoxProtectionSettings;
        private Button buttonScripts;
        internal CheckBox checkBoxScripts;
        internal CheckBox chbxTreadBadReputation;
        private Label label1;
        private Button buttonTrustSettings;
        internal CheckBox checkBoxRequestFileReputation;
        public CheckBox checkBoxWhiteListExeLock;
        private Label labelWhiteListDescription;
        public CheckBox checkBoxEnableWhiteList;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// While true, checking the reputation box skips the consent prompt. It is set for the
        /// whole of OnLoad and around the programmatic uncheck after a refusal.
        /// </summary>
        private bool _ignoreCheckChanges = false;

        public WhitelistingPanel()
        {
            InitializeComponent();
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		public override void ShowPanel()
		{
			Show();
		}
		
		public override string TreeNodeName
		{
			get { return PatchBiz.PatchResources.GetString("HipsPanels.Whitelisting"); }
		}
		
        /// <summary>
        /// Reads the checkbox, not the stored mode, so it reflects edits made since load.
        /// </summary>
        public bool WhiteListEnabled
        {
            get
            {
                return checkBoxEnableWhiteList.Checked;
            }
        }

        /// <summary>
        /// Every mode other than Off maps to a checked enable box; the checkbox does not record
        /// which non-Off mode it was.
        /// </summary>
        private void ReadOptionsFromDB()
        {
            if (pm.hipsState.WhiteListMode == SecurityConfiguration.ProtectionMode.Off)
            {
                checkBoxEnableWhiteList.Checked = false;
            }
            else
            {
                checkBoxEnableWhiteList.Checked = true;
            }
            checkBoxWhiteListExeLock.Checked = pm.hipsState.WhiteListExeLock;
            checkBoxRequestFileReputation.Checked = pm.hipsState.RequestReputationInfo;
            chbxTreadBadReputation.Checked = pm.hipsState.BadReputationFileAsInTFL;
            checkBoxScripts.Checked = pm.hipsState.TreatScriptsAsExecutable;
        }

        /// <summary>
        /// pm must be assigned before ReadOptionsFromDB, which reads pm.hipsState. The flag stays
        /// set through the cascade so loaded values never trigger the consent prompt.
        /// </summary>
        public override bool OnLoad()
        {
            _ignoreCheckChanges = true;
            pm = (HipsSettingsPanelManager)PanelManager;

            ReadOptionsFromDB();
            // The handler ignores its arguments, so nulls are acceptable.
            protectionSettings_CheckedChanged(null, null);   //hit everything with the first check to sync everything up
            _ignoreCheckChanges = false;
            return true;
        }
        public override bool OnOk()
        {
            return true;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.PatchSecurity8928;
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhitelistingPanel));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxProtectionSettings = new System.Windows.Forms.GroupBox();
            this.buttonScripts = new System.Windows.Forms.Button();
            this.checkBoxScripts = new System.Windows.Forms.CheckBox();
            this.chbxTreadBadReputation = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonTrustSettings = new System.Windows.Forms.Button();
            this.checkBoxRequestFileReputation = new System.Windows.Forms.CheckBox();
            this.checkBoxWhiteListExeLock = new System.Windows.Forms.CheckBox();
            this.labelWhiteListDescription = new System.Windows.Forms.Label();
            this.checkBoxEnableWhiteList = new System.Windows.Forms.CheckBox();
            this.groupBoxProtectionSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // groupBoxProtectionSettings
            // 
            this.groupBoxProtectionSettings.Controls.Add(this.buttonScripts);
            this.groupBoxProtectionSettings.Controls.Add(this.checkBoxScripts);
            this.groupBoxProtectionSettings.Controls.Add(this.chbxTreadBadReputation);
            this.groupBoxProtectionSettings.Controls.Add(this.label1);
            this.groupBoxProtectionSettings.Controls.Add(this.buttonTrustSettings);
            this.groupBoxProtectionSettings.Controls.Add(this.checkBoxRequestFileReputation);
            this.groupBoxProtectionSettings.Controls.Add(this.checkBoxWhiteListExeLock);
            this.groupBoxProtectionSettings.Controls.Add(this.labelWhiteListDescription);
            this.groupBoxProtectionSettings.Controls.Add(this.checkBoxEnableWhiteList);
            resources.ApplyResources(this.groupBoxProtectionSettings, "groupBoxProtectionSettings");
            this.groupBoxProtectionSettings.Name = "groupBoxProtectionSettings";
            this.groupBoxProtectionSettings.TabStop = false;
            this.groupBoxProtectionSettings.Enter += new System.EventHandler(this.groupBoxProtectionSettings_Enter);
            // 
            // buttonScripts
            // 
            resources.ApplyResources(this.buttonScripts, "buttonScripts");
            this.buttonScripts.Name = "buttonScripts";
            this.buttonScripts.Click += new System.EventHandler(this.buttonScripts_Click);
            // 
            // checkBoxScripts
            // 
            resources.ApplyResources(this.checkBoxScripts, "checkBoxScripts");
            this.checkBoxScripts.Name = "checkBoxScripts";
            this.checkBoxScripts.UseVisualStyleBackColor = true;
            this.checkBoxScripts.CheckedChanged += new System.EventHandler(this.checkBoxScripts_CheckedChanged);
            // 
            // chbxTreadBadReputation
            // 
            resources.ApplyResources(this.chbxTreadBadReputation, "chbxTreadBadReputation");
            this.chbxTreadBadReputation.Name = "chbxTreadBadReputation";
            this.chbxTreadBadReputation.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonTrustSettings
            // 
            resources.ApplyResources(this.buttonTrustSettings, "buttonTrustSettings");
            this.buttonTrustSettings.Name = "buttonTrustSettings";
            this.buttonTrustSettings.Click += new System.EventHandler(this.buttonTrustSettings_Click);
            // 
            // checkBoxRequestFileReputation
            // 
            resources.ApplyResources(this.checkBoxRequestFileReputation, "checkBoxRequestFileReputation");
            this.checkBoxRequestFileReputation.Name = "checkBoxRequestFileReputation";
            this.checkBoxRequestFileReputation.UseVisualStyleBackColor = true;
            this.checkBoxRequestFileReputation.CheckedChanged += new System.EventHandler(this.checkBoxRequestFileReputation_CheckedChanged);
            // 
            // checkBoxWhiteListExeLock
            // 
            resources.ApplyResources(this.checkBoxWhiteListExeLock, "checkBoxWhiteListExeLock");
            this.checkBoxWhiteListExeLock.Name = "checkBoxWhiteListExeLock";
            this.checkBoxWhiteListExeLock.UseVisualStyleBackColor = true;
            // 
            // labelWhiteListDescription
            // 
            resources.ApplyResources(this.labelWhiteListDescription, "labelWhiteListDescription");
            this.labelWhiteListDescription.Name = "labelWhiteListDescription";
            // 
            // checkBoxEnableWhiteList
            // 
            resources.ApplyResources(this.checkBoxEnableWhiteList, "checkBoxEnableWhiteList");
            this.checkBoxEnableWhiteList.Name = "checkBoxEnableWhiteList";
            this.checkBoxEnableWhiteList.UseVisualStyleBackColor = true;
            this.checkBoxEnableWhiteList.CheckedChanged += new System.EventHandler(this.protectionSettings_CheckedChanged);
            // 
            // WhitelistingPanel
            // 
            this.Controls.Add(this.groupBoxProtectionSettings);
            this.Name = "WhitelistingPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxProtectionSettings.ResumeLayout(false);
            this.groupBoxProtectionSettings.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion




        /// <summary>
        /// Each child needs the enable box both checked and enabled, so a disabled enable box
        /// disables the children even when it is checked. Example: unchecking enable disables exe
        /// lock, reputation and scripts, and the two chained calls then disable the trust and
        /// scripts buttons.
        /// </summary>
        private void protectionSettings_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxWhiteListExeLock.Enabled = checkBoxEnableWhiteList.Checked && checkBoxEnableWhiteList.Enabled;

            checkBoxRequestFileReputation.Enabled = checkBoxEnableWhiteList.Checked && checkBoxEnableWhiteList.Enabled;

            checkBoxScripts.Enabled = checkBoxEnableWhiteList.Checked && checkBoxEnableWhiteList.Enabled;

            // Follows reputation's Enabled state, not its Checked state.
            chbxTreadBadReputation.Enabled = checkBoxRequestFileReputation.Enabled;

            // When the user checks enable while reputation is already checked and the setting is
            // 0, this call shows the consent prompt.
            checkBoxRequestFileReputation_CheckedChanged(null, null);
            checkBoxScripts_CheckedChanged(null, null);
        }

        private void buttonTrustSettings_Click(object sender, EventArgs e)
        {
            CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFile tff = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFile();
            tff.FileName = PatchResources2.Filename_GoodReputationFiles;
			// The stored rights are a ulong, cast through long into the FileRights enum; they are
			// written back only on OK.
			tff._data.Rights = (FileRights)(long)pm.hipsState.defaultRightsForGoodReputationFiles;

			using (TrustedFileForm tfForm = new TrustedFileForm (tff, true))
			{
				// hide the learning stuff and description 
				tfForm.groupBoxLearnOptions.Hide();
				tfForm.textBoxDescription.Enabled = false;
				if (tfForm.ShowDialog () == DialogResult.OK)
					pm.hipsState.defaultRightsForGoodReputationFiles = (ulong)tff._data.Rights;
			}
        }

        private void checkBoxRequestFileReputation_CheckedChanged(object sender, EventArgs e)
        {
            // The prompt needs all three conditions: not suppressed, box now checked, and the
            // setting 0 (a missing setting defaults to 0).
            if (!_ignoreCheckChanges && checkBoxRequestFileReputation.Checked && PatchSettings.GetIntValue("TrustedFileGatherInfoOK", 0) == 0)
            {
                PromptForTrustedFileGatherInfoOKForm formFileReputationOK = new PromptForTrustedFileGatherInfoOKForm();

                DialogResult resFileReputation = formFileReputationOK.ShowDialog(this);
                if (resFileReputation != DialogResult.OK)
                {
                    // Unchecking re-enters this handler; the flag makes that pass skip the prompt
                    // and just update the button.
                    _ignoreCheckChanges = true;
                    checkBoxRequestFileReputation.Checked = false;
                    _ignoreCheckChanges = false;
                }
            }
            // The button needs reputation both checked and enabled.
            buttonTrustSettings.Enabled = checkBoxRequestFileReputation.Checked && checkBoxRequestFileReputation.Enabled;
        }

        private void groupBoxProtectionSettings_Enter(object sender, EventArgs e)
        {

        }

        private void checkBoxScripts_CheckedChanged(object sender, EventArgs e)
        {
            // Same checked-and-enabled rule as the other buttons.
            buttonScripts.Enabled = checkBoxScripts.Checked && checkBoxScripts.Enabled;
        }

        private void buttonScripts_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the current names, and the list is replaced wholesale on
            // OK.
            using (HipsScripts hs = new HipsScripts(pm.hipsState.ScriptInterpreters))
            {
                if (DialogResult.OK == hs.ShowDialog())
                {
                    //update the config object
                    pm.hipsState.ScriptInterpreters = hs.GetFilters();
                }
            }

        }
    }


	/// <summary>
	/// Modal dialog that maps a list of interpreter name strings to four checkboxes and back.
	/// </summary>
	public class HipsScripts : StyledForm.StyledForm
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private Button buttonCancel;
		private Button buttonOK;
		private CheckBox chkWindowsScriptHost;
        private CheckBox chkBatchScript;
        private CheckBox chkPowershellScript;
        private CheckBox chkPowershellScriptEncoded;

        /// <summary>
        /// Names match case-sensitively through List.Contains. The encoded option loads only when
        /// plain PowerShell is present. Example: a list holding only "PowershellScriptEncoded"
        /// leaves both PowerShell boxes unchecked and the encoded one disabled.
        /// </summary>
        public HipsScripts(List<string> ScriptInterpreters)
		{
			InitializeComponent();

            chkWindowsScriptHost.Checked = ScriptInterpreters.Contains("WindowsScriptHost");
            chkBatchScript.Checked = ScriptInterpreters.Contains("BatchScript");
            chkPowershellScript.Checked = ScriptInterpreters.Contains("PowershellScript");

            if (chkPowershellScript.Checked)
            {
                chkPowershellScriptEncoded.Enabled = true;
                chkPowershellScriptEncoded.Checked = ScriptInterpreters.Contains("PowershellScriptEncoded");
            }
            else
            {
                chkPowershellScriptEncoded.Enabled = false;
                chkPowershellScriptEncoded.Checked = false;
            }
		}

		/// <summary>
		/// Compares interpreter names case-insensitively. The first match returns its Enabled flag,
		/// and no match returns false.
		/// </summary>
		private bool IsInterpreterEnabled(List<FileFilter> FileFilters, string Interpreter)
		{
			// ignore case when comparing
			foreach (FileFilter ff in FileFilters)
			{
				if (string.Compare (ff.Interpreter, Interpreter, true) == 0)
					return ff.Enabled;
			}

			return false;
		}

		/// <summary>
		/// Builds names in a fixed order from the checked boxes. The encoded name can appear only
		/// alongside plain PowerShell, because clearing PowerShell also clears the encoded box.
		/// </summary>
		public List<String> GetFilters ()
		{
			List<string> ff = new List<string>();

			if (this.chkWindowsScriptHost.Checked) { ff.Add("WindowsScriptHost"); }
            if (this.chkBatchScript.Checked) { ff.Add("BatchScript"); }
            if (this.chkPowershellScript.Checked) { ff.Add("PowershellScript"); }
            if (this.chkPowershellScriptEncoded.Checked) { ff.Add("PowershellScriptEncoded"); }

			return ff;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HipsScripts));
			this.label1 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
            this.chkWindowsScriptHost = new System.Windows.Forms.CheckBox();
            this.chkBatchScript = new System.Windows.Forms.CheckBox();
            this.chkPowershellScript = new System.Windows.Forms.CheckBox();
            this.chkPowershellScriptEncoded = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICESILVER;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICESILVER;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICESILVER;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // chkWindowsScriptHost
            // 
            resources.ApplyResources(this.chkWindowsScriptHost, "chkWindowsScriptHost");
            this.chkWindowsScriptHost.Name = "chkWindowsScriptHost";
            this.chkWindowsScriptHost.UseVisualStyleBackColor = true;
            // 
            // chkBatchScript
            // 
            resources.ApplyResources(this.chkBatchScript, "chkBatchScript");
            this.chkBatchScript.Name = "chkBatchScript";
            this.chkBatchScript.UseVisualStyleBackColor = true;
            // 
            // chkPowershellScript
            // 
            resources.ApplyResources(this.chkPowershellScript, "chkPowershellScript");
            this.chkPowershellScript.Name = "chkPowershellScript";
            this.chkPowershellScript.UseVisualStyleBackColor = true;
            this.chkPowershellScript.CheckedChanged += new System.EventHandler(this.chkPowershellScript_CheckedChanged);
            // 
            // chkPowershellScriptEncoded
            // 
            resources.ApplyResources(this.chkPowershellScriptEncoded, "chkPowershellScriptEncoded");
            this.chkPowershellScriptEncoded.Name = "chkPowershellScriptEncoded";
            this.chkPowershellScriptEncoded.UseVisualStyleBackColor = true;
            // 
            // HipsScripts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkPowershellScriptEncoded);
            this.Controls.Add(this.chkPowershellScript);
            this.Controls.Add(this.chkBatchScript);
            this.Controls.Add(this.chkWindowsScriptHost);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HipsScripts";
            this.ShowIcon = false;
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICESILVER;
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.chkWindowsScriptHost, 0);
            this.Controls.SetChildIndex(this.chkBatchScript, 0);
            this.Controls.SetChildIndex(this.chkPowershellScript, 0);
            this.Controls.SetChildIndex(this.chkPowershellScriptEncoded, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void chkPowershellScript_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking PowerShell both disables and clears the encoded option.
            this.chkPowershellScriptEncoded.Enabled = this.chkPowershellScript.Checked;
            if (!this.chkPowershellScriptEncoded.Enabled)
            {
                this.chkPowershellScriptEncoded.Checked = false;
            }
        }

    }
}
