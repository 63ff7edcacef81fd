/*
 * Provides the general settings page of a remove-patch scheduled task: it shows the scope user,
 * lets the user override the peer, preferred-server and source download options, and lets the user
 * add target computers. OnLoad fills the controls from the task's client policy run info. The
 * WinForms Load event then sets bIWasLoaded, and only after that do OnOk write the download
 * settings back and AfterCommit add computers. The patch is read from the "removepatch" setting
 * that RemovePatchHelper.CreateNewETask writes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRemovePanels
{
    public class RemoveGeneral : ScheduledPatchTaskPanel
    {
        /// <summary>
        /// Set only by the Load event; while false, OnOk skips the download settings and
        /// AfterCommit adds no targets.
        /// </summary>
        bool bIWasLoaded = false;

		System.Windows.Forms.GroupBox groupBoxAddTargets;
		internal System.Windows.Forms.ComboBox comboBoxTargets;
		System.Windows.Forms.GroupBox groupBoxOverrides;
		System.Windows.Forms.CheckBox checkBoxOverrideDownloadOptions;
		public System.Windows.Forms.CheckBox checkBoxAllowSource;
		public System.Windows.Forms.CheckBox checkBoxAttempPreferredServer;
		public System.Windows.Forms.CheckBox checkBoxAttemptPeer;
        private System.Windows.Forms.Label labelScope;
        private System.Windows.Forms.TextBox textBoxScopeUser;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public RemoveGeneral()
		{
			InitializeComponent();
		}



        /// <summary>
        /// For the remove, bulk remove and missing types, drops the custom job script and creates a
        /// legacy Vulscan package and delivery method for Windows. For bulk repair, drops the
        /// script, deletes the package and delivery method, then calls SaveCustjobScript. Other
        /// types are left unchanged.
        /// </summary>
        public override void AfterValidation()
        {
            using (new WaitCursor())
            {
                switch (eTask.TaskType)
                {
                    case ETask.TaskTypeEnum.PatchRemove:
                    case ETask.TaskTypeEnum.BulkPatchRemove:
                    case ETask.TaskTypeEnum.PatchMissing:
                        ScheduleRepairHelper.RemoveCustjobScript(eTask);

                        ScheduleRepairHelper.CreateLegacyPackageAndDeliveryMethod((Manager.Task as CyviVia.ManagementSuite.SoftwareDistribution.Business.SoftwareDistributionTask), PolicyTaskType.Vulscan, PolicyOSType.Windows);
                        break;

                    case ETask.TaskTypeEnum.BulkPatchRepair:
                        ScheduleRepairHelper.RemoveCustjobScript(eTask);

                        ScheduleRepairHelper.DeletePackageAndDeliveryMethod((Manager.Task as CyviVia.ManagementSuite.SoftwareDistribution.Business.SoftwareDistributionTask));

                        this.SaveCustjobScript();
                        break;
                }
            }
        }


        private void SaveCustjobScript()
        {
        }
        
        public override bool OnLoad()
        {
            Manager.Text = PatchResources2.Caption_PatchRemove;

            // The policy must exist before LoadDownloadSettings, which reads
            // eTask.ClientPolicy.RunInfo without checking the policy for null.
            if (eTask.ClientPolicy == null)
            {
                eTask.ClientPolicy = new ClientPolicy();
            }

            // Index 0 means SaveTargets adds no computers unless the user picks another entry.
            comboBoxTargets.SelectedIndex = 0;
            
            LoadDownloadSettings();
            LoadOtherOverrides();

            InitScopeTextbox();

            return true;
        }

        #region Scoping Code

        /// <summary>
        /// Loads the scopeuser textbox
        /// </summary>
        protected void InitScopeTextbox()
        {
            // A null or non-positive ID means no scope user, so the not-set text is shown and no
            // user is loaded.
            if (eTask.ScopeUser_Idn == null || eTask.ScopeUser_Idn <= 0)
            {
                textBoxScopeUser.Text = L10n.GetString("ScopeUser.NotSet");
                return;
            }

            DBConsoleUser consoleUser = DBConsoleUser.Load((int)eTask.ScopeUser_Idn);

            textBoxScopeUser.Text = consoleUser.UserName;
        }

        #endregion Scoping Code

        void LoadOtherOverrides()
		{
		}

        public override void AfterCommit()
        {
            // Runs after commit, so the task normally already has an ID; SaveTargets still saves
            // it first if it does not.
            if (bIWasLoaded)
            {
                using (new WaitCursor())
                {
                    SaveTargets();
                }
            }
        }

		public override bool OnOk()
		{
            // SaveLogo runs on every OK, but the download settings are saved only if the page's
            // Load event has run.
            if (bIWasLoaded)
            {
                SaveDownloadSettings();
                SaveOtherOverrides();
            }
            SaveLogo();
			return true;
		}

		void SaveOtherOverrides()
		{
		}

		void SaveTargets()
		{
			if (comboBoxTargets.SelectedIndex == 0)
			{
				// nothing to do
				return;
			}

			// The task is saved first only when it has no positive ID, so computers can be
			// attached to that ID. An empty or null result from SaveToDB counts as failure: a
			// message is shown and no targets are added.
			if (eTask.ID <= 0 && String.IsNullOrEmpty(eTask.SaveToDB()))
			{
				StyledForm.StyledMessageBox.Show(PatchResources2.Message_FailedToSaveTaskForTargetAddition, PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}

			switch (comboBoxTargets.SelectedIndex)
			{
				case 1: //	Add devices from Computers tab to task
					AddNodes(false);
					break;
				case 2: //	Add devices selected in Computers tab to task
					AddNodes(true);
					break;
			}
		}

		/// <summary>
		/// Builds a Patch holding only the unique file name, asks it for the computers that have
		/// that patch installed, and adds those IDs to the task. When fromSelected is false, idns
		/// stays null and is passed on as is.
		/// </summary>
		void AddNodes(bool fromSelected)
        {
            TaskApi api = new TaskApi();
            Patch p = new Patch();
            p.UniqueFilename = eTask.ClientPolicy.RunInfo.GetSetting("removepatch");
            List<Int32> idns = null;
			if (fromSelected)
			{
				idns = RepairGeneral.GetSelectedComputerIdns();
			}
            ScheduleRepairHelper.AddComputerIDsToTask(api, eTask.ID, p.GetComputerIDsWithPatchInstalled(idns));
        }

		/// <summary>
		/// Uses a List&lt;int&gt; found on the clipboard under "ComputerIdns", as put there by
		/// RemovePatchHelper.Go. Otherwise it collects the IDs of Computer items selected in the
		/// main form's network view. Returns null, not an empty list, when neither source yields an
		/// ID.
		/// </summary>
		List<Int32> GetSelectedComputerIdns()
		{
			List<Int32> computerIdns = null;
			if (Clipboard.ContainsData("ComputerIdns"))
			{
				object o = Clipboard.GetData("ComputerIdns");
				if(o is List<Int32>)
				{
					return o as List<Int32>;
				}
			}
			if (Global.MainForm != null)
			{
				foreach (WinConsoleListViewItem item in Global.MainForm.NetworkView.ListView.SelectedItems_VirtualOrNot)
				{
					if (item.TreeNode is Computer)
					{
						if (computerIdns == null)
						{
							computerIdns = new List<Int32>();
						}
						computerIdns.Add(item.TreeNode.ID);
					}
				}
			}
			return computerIdns;
		}

		/// <summary>
		/// A missing RunInfo is replaced by an empty local one that is not stored back, so every
		/// box takes its no-setting state.
		/// </summary>
		void LoadDownloadSettings()
		{
            CRunInfo runInfo = eTask.ClientPolicy.RunInfo;
            if (runInfo == null)
                runInfo = new CRunInfo();
            // The handler is called directly in the else branch because Checked is not changed
            // there, so no CheckedChanged event fires to set the option boxes' enabled state.
            if (runInfo.ContainsSetting("nopeer") || runInfo.ContainsSetting("peerdownload") || runInfo.ContainsSetting("noredir") || runInfo.ContainsSetting("nosource"))
                checkBoxOverrideDownloadOptions.Checked = true;
			else
				checkBoxOverrideDownloadOptions_CheckedChanged(null, null);

            if (runInfo.GetSettingBool("peerdownload") == true)
            {
                //  2.8 behavior:  PeerDownload=1, NoPeer=don't care
                checkBoxAttemptPeer.Checked = true;
                checkBoxAttempPreferredServer.Checked = false;
                checkBoxAllowSource.Checked = false;
                return;
            }

            // Otherwise each "no" key clears its own box; for example, nopeer true with noredir
            // and nosource absent gives peer unchecked, preferred server checked and source
            // checked.
            if (runInfo.GetSettingBool("nopeer") == true)
                checkBoxAttemptPeer.Checked = false;
            else
                checkBoxAttemptPeer.Checked = true;

            if (runInfo.GetSettingBool("noredir") == true)
                checkBoxAttempPreferredServer.Checked = false;
            else
                checkBoxAttempPreferredServer.Checked = true;
            
            if (runInfo.GetSettingBool("nosource") == true)
                checkBoxAllowSource.Checked = false;
            else
                checkBoxAllowSource.Checked = true;
		}

		/// <summary>
		/// A missing RunInfo is created and attached, so the written settings stay with the policy.
		/// With the override checked, LddwndOptions turns the three boxes into a Windows command
		/// line that is parsed into the run info; without it, the download keys are removed.
		/// </summary>
		void SaveDownloadSettings()
		{
            CRunInfo runInfo = eTask.ClientPolicy.RunInfo;
            if (runInfo == null)
            {
                runInfo = new CRunInfo();
                eTask.ClientPolicy.RunInfo = runInfo;
            }
			if (checkBoxOverrideDownloadOptions.Checked)
			{
                LddwndOptions ops = new LddwndOptions(checkBoxAttemptPeer.Checked, checkBoxAttempPreferredServer.Checked, checkBoxAllowSource.Checked);
                runInfo.FromCommandline(ops.GetWindowsCommandline());
			}
			else
			{
                runInfo.RemoveSetting("nopeer");
                runInfo.RemoveSetting("peerDownload");
                runInfo.RemoveSetting("noredir");
                runInfo.RemoveSetting("nosource");
			}
		}

        public override string TreeNodeName
        {
            get { return PatchResources2.TreeNode_RemoveSettings; }
        }

		/// <summary>
		/// The option boxes are enabled only when the override box is both checked and enabled, so
		/// a disabled override box keeps them disabled whatever its state.
		/// </summary>
		private void checkBoxOverrideDownloadOptions_CheckedChanged(object sender, System.EventArgs e)
		{
			bool enabled = (checkBoxOverrideDownloadOptions.Checked && checkBoxOverrideDownloadOptions.Enabled);
			checkBoxAttempPreferredServer.Enabled = enabled;
			checkBoxAttemptPeer.Enabled = enabled;
			checkBoxAllowSource.Enabled = enabled;
		}

		private void RemoveGeneral_Load(object sender, System.EventArgs e)
		{
            MakePatchTaskReadOnlyIfNecessary();
 
			bIWasLoaded = true;
		}

		/// <summary>
		/// This variant is the one wired to CheckedChanged in InitializeComponent.
		/// </summary>
		private void checkBoxOverrideDownloadOptions_CheckedChanged_1(object sender, System.EventArgs e)
		{
			bool enabled = (checkBoxOverrideDownloadOptions.Checked && checkBoxOverrideDownloadOptions.Enabled);
			checkBoxAttempPreferredServer.Enabled = enabled;
			checkBoxAttemptPeer.Enabled = enabled;
			checkBoxAllowSource.Enabled = enabled;
		}

        public override WinConsole.Help.HelpIDs HelpID
        {
            get { return WinConsole.Help.HelpIDs.stsk_CreateRemovePatchInstallTask; }
        }


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoveGeneral));
            this.groupBoxAddTargets = new System.Windows.Forms.GroupBox();
            this.comboBoxTargets = new System.Windows.Forms.ComboBox();
            this.groupBoxOverrides = new System.Windows.Forms.GroupBox();
            this.checkBoxOverrideDownloadOptions = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowSource = new System.Windows.Forms.CheckBox();
            this.checkBoxAttempPreferredServer = new System.Windows.Forms.CheckBox();
            this.checkBoxAttemptPeer = new System.Windows.Forms.CheckBox();
            this.labelScope = new System.Windows.Forms.Label();
            this.textBoxScopeUser = new System.Windows.Forms.TextBox();
            this.groupBoxAddTargets.SuspendLayout();
            this.groupBoxOverrides.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAddTargets
            // 
            resources.ApplyResources(this.groupBoxAddTargets, "groupBoxAddTargets");
            this.groupBoxAddTargets.Controls.Add(this.comboBoxTargets);
            this.groupBoxAddTargets.Name = "groupBoxAddTargets";
            this.groupBoxAddTargets.TabStop = false;
            // 
            // comboBoxTargets
            // 
            resources.ApplyResources(this.comboBoxTargets, "comboBoxTargets");
            this.comboBoxTargets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargets.FormattingEnabled = true;
            this.comboBoxTargets.Items.AddRange(new object[] {
            resources.GetString("comboBoxTargets.Items"),
            resources.GetString("comboBoxTargets.Items1"),
            resources.GetString("comboBoxTargets.Items2")});
            this.comboBoxTargets.Name = "comboBoxTargets";
            // 
            // groupBoxOverrides
            // 
            resources.ApplyResources(this.groupBoxOverrides, "groupBoxOverrides");
            this.groupBoxOverrides.Controls.Add(this.checkBoxOverrideDownloadOptions);
            this.groupBoxOverrides.Controls.Add(this.checkBoxAllowSource);
            this.groupBoxOverrides.Controls.Add(this.checkBoxAttempPreferredServer);
            this.groupBoxOverrides.Controls.Add(this.checkBoxAttemptPeer);
            this.groupBoxOverrides.Name = "groupBoxOverrides";
            this.groupBoxOverrides.TabStop = false;
            // 
            // checkBoxOverrideDownloadOptions
            // 
            resources.ApplyResources(this.checkBoxOverrideDownloadOptions, "checkBoxOverrideDownloadOptions");
            this.checkBoxOverrideDownloadOptions.Name = "checkBoxOverrideDownloadOptions";
            this.checkBoxOverrideDownloadOptions.CheckedChanged += new System.EventHandler(this.checkBoxOverrideDownloadOptions_CheckedChanged_1);
            // 
            // checkBoxAllowSource
            // 
            this.checkBoxAllowSource.Checked = true;
            this.checkBoxAllowSource.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxAllowSource, "checkBoxAllowSource");
            this.checkBoxAllowSource.Name = "checkBoxAllowSource";
            this.checkBoxAllowSource.UseVisualStyleBackColor = true;
            // 
            // checkBoxAttempPreferredServer
            // 
            this.checkBoxAttempPreferredServer.Checked = true;
            this.checkBoxAttempPreferredServer.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxAttempPreferredServer, "checkBoxAttempPreferredServer");
            this.checkBoxAttempPreferredServer.Name = "checkBoxAttempPreferredServer";
            this.checkBoxAttempPreferredServer.UseVisualStyleBackColor = true;
            // 
            // checkBoxAttemptPeer
            // 
            this.checkBoxAttemptPeer.Checked = true;
            this.checkBoxAttemptPeer.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxAttemptPeer, "checkBoxAttemptPeer");
            this.checkBoxAttemptPeer.Name = "checkBoxAttemptPeer";
            this.checkBoxAttemptPeer.UseVisualStyleBackColor = true;
            // 
            // labelScope
            // 
            resources.ApplyResources(this.labelScope, "labelScope");
            this.labelScope.Name = "labelScope";
            // 
            // textBoxScopeUser
            // 
            resources.ApplyResources(this.textBoxScopeUser, "textBoxScopeUser");
            this.textBoxScopeUser.Name = "textBoxScopeUser";
            this.textBoxScopeUser.ReadOnly = true;
            // 
            // RemoveGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelScope);
            this.Controls.Add(this.textBoxScopeUser);
            this.Controls.Add(this.groupBoxOverrides);
            this.Controls.Add(this.groupBoxAddTargets);
            this.Name = "RemoveGeneral";
            this.Load += new System.EventHandler(this.RemoveGeneral_Load);
            this.groupBoxAddTargets.ResumeLayout(false);
            this.groupBoxOverrides.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
