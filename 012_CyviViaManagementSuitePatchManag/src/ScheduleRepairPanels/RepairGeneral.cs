/*
 * Property-sheet panel for a scheduled repair task. On load it captions the sheet, resets the
 * target combo box, copies the client policy's run-info download switches into four checkboxes and
 * shows the scope user. On OK it writes the checkbox state back into the run info, but only if the
 * panel's Load event has fired, and then saves the logo. After validation it removes the custjob
 * script for Patch, Vulscan and CMUpdate tasks and, for non-templates, creates the legacy package
 * and delivery method. After commit it adds the targets picked in the combo box, reading
 * vulnerabilities and group data from the sibling RepairDefinitions panel.
 */
namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
	using System;
	using System.Resources;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using CyviVia.ManagementSuite.Data;
	using CyviVia.ManagementSuite.SoftwareDistribution.Business;
	using CyviVia.ManagementSuite.WinConsole;
	using CyviVia.ManagementSuite.WinConsole.Queries;
	using CyviVia.ManagementSuite.WinConsole.Help;
	using CyviVia.ManagementSuite.StyledForm;
	using System.Collections.Generic;
	using CyviVia.ManagementSuite.PatchBiz;

	/// <summary>
	/// Repair settings page of the scheduled repair task.
	/// </summary>
	public class RepairGeneral : ScheduledPatchTaskPanel
	{
		/// <summary>
		/// Set only by the Load event. OnOk skips saving download settings while this is false, so
		/// a panel that was never shown does not overwrite run info with its designer-default
		/// checkbox states.
		/// </summary>
		bool bIWasLoaded;

		/// <summary>
		/// Query returned by the affected-computers form. Once it is set, later AddDalQuery calls
		/// reuse it and do not show the form again.
		/// </summary>
		private Query _affectedComputersQuery;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxAddTargets;
		internal System.Windows.Forms.ComboBox comboBoxTargets;
		private System.Windows.Forms.GroupBox groupBoxOverrides;
		private System.Windows.Forms.CheckBox checkBoxOverrideDownloadOptions;
		public System.Windows.Forms.CheckBox checkBoxAllowSource;
		public System.Windows.Forms.CheckBox checkBoxAttempPreferredServer;
		public System.Windows.Forms.CheckBox checkBoxAttemptPeer;
		private System.Windows.Forms.Label labelScope;
		private System.Windows.Forms.TextBox textBoxScopeUser;

		public RepairGeneral()
		{
			InitializeComponent();
		}

        /// <summary>
        /// CustJob throws. Task types not listed fall through and do nothing.
        /// </summary>
        public override void AfterValidation()
        {
            using (new WaitCursor())
            {
                switch (eTask.TaskType)
                {
                    case ETask.TaskTypeEnum.Patch:
                    case ETask.TaskTypeEnum.Vulscan:
                    case ETask.TaskTypeEnum.CMUpdate:
                        ScheduleRepairHelper.RemoveCustjobScript(eTask);
                        if (eTask.IsTemplate == false)
                        {
                            // The `as` cast yields null when Manager.Task is not a
                            // SoftwareDistributionTask, and that null is passed on to the helper.
                            SoftwareDistributionTask sdTask = Manager.Task as SoftwareDistributionTask;
                            ScheduleRepairHelper.CreateLegacyPackageAndDeliveryMethod(sdTask, PolicyTaskType.Vulscan, PolicyOSType.Windows);
                        }
                        break;
                    case ETask.TaskTypeEnum.CustJob:
                        throw new ApplicationException("CustJob task type is no longer supported");
                }
            }
        }

		/// <summary>
		/// Targets are added here, after the task has been committed, rather than in OnOk.
		/// </summary>
		public override void AfterCommit()
		{
            using (new WaitCursor())
            {
                SaveTargets();
            }
		}

        public override HelpIDs HelpID
        {
            get { return HelpIDs.VulscanPolicySchedulePolicyTargetsTab; }
        }

		public override bool OnLoad()
		{
			Manager.Text = PatchResources2.Caption_PatchRepair;
      
      // LoadDownloadSettings and SaveDownloadSettings both dereference ClientPolicy.RunInfo, so a
      // policy must exist before either runs.
      if (eTask.ClientPolicy == null)
        eTask.ClientPolicy = new ClientPolicy();

			//Always set the ComboBox to 'Select Policy Target Type:'
			comboBoxTargets.SelectedIndex = 0;

			LoadDownloadSettings();
      this.InitScopeTextbox();

			return true;
		}

        protected void InitScopeTextbox()
        {
            // A null or non-positive ID means no scope user, and the localized not-set text is
            // shown. Otherwise the console user is loaded by ID and its name is displayed.
            if (eTask.ScopeUser_Idn == null || eTask.ScopeUser_Idn <= 0)
            {    // user did not set Scope User
                textBoxScopeUser.Text = L10n.GetString("ScopeUser.NotSet");
                return;
            }
            DBConsoleUser dBConsoleUser = DBConsoleUser.Load(eTask.ScopeUser_Idn.Value);
            textBoxScopeUser.Text = dBConsoleUser.UserName;
        }

		public override bool OnOk()
		{
      RepairDefinitions repairDefinitions=this.FindPanel<RepairDefinitions>();

			// Both saves depend on the checkbox state loaded in OnLoad and enabled in the Load
			// event. SaveLogo runs either way.
			if(bIWasLoaded)
			{
				this.SaveDownloadSettings();
				this.SaveOtherOverrides();
			}

      this.SaveLogo();
			return true;
		}

    private void SaveOtherOverrides()
    {
      CRunInfo runInfo=this.eTask.ClientPolicy.RunInfo;

    }

		/// <summary>
		/// Adds the Target(s) to the database for the Task.
		/// </summary>
		private void SaveTargets()
		{
			// Index 0 is the prompt item selected in OnLoad, meaning no target type was chosen, so
			// no target is saved.
			if (this.comboBoxTargets.SelectedIndex == 0)
				return;

			// A task without a positive ID is saved first so targets can reference its ID. A null
			// or empty result from SaveToDB counts as failure: a message is shown and no targets
			// are added.
			if (this.eTask.ID <= 0)
			{
				STATUS taskStatus = this.eTask.taskStatus;
				if (this.eTask.taskStatus == STATUS.running)
				{
					// Saving the task to the database will activate the task if the status is running.
					// Set the task to the pending status before saving and set it back to its
					// original status afterward.  We set it back so that when we click OK on
					// the property sheet it will be activated.
					this.eTask.taskStatus = STATUS.waiting;
				}
				string result = this.eTask.SaveToDB();
				// The original status is restored whether the save succeeded or not.
				this.eTask.taskStatus = taskStatus;
				if (string.IsNullOrEmpty(result))
				{
					StyledMessageBox.Show(PatchResources2.Message_FailedToSaveTaskForTargetAddition, PatchBiz.PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return;
				}
			}

			// The indexes follow the order of the four designer items in comboBoxTargets; any
			// other index adds nothing.
			switch (this.comboBoxTargets.SelectedIndex)
			{
				case 1: //DAL Query
					AddDalQuery();
					break;
				case 2: //Affected computers
					AddIndividualNodes();
					break;
				case 3:
					AddSelectedNodes();
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Add the affected computers as Targets
		/// </summary>
		private void AddIndividualNodes()
		{
			// Passes null where AddSelectedNodes passes an explicit ID list. Templates go through
			// the template helper, which also receives the task cast to ETaskTemplate.
			RepairDefinitions repairDefinitions=this.FindPanel<RepairDefinitions>();

			if (this.eTask.IsTemplate)
			{
				ScheduleRepairHelper.AddAffectedComputerIdnsToTaskTemplate(this.eTask as ETaskTemplate, repairDefinitions.Vulnerabilities, repairDefinitions.gc, this.eTask.ID, null);
				return;
			}
			ScheduleRepairHelper.AddAffectedComputerIdnsToTask(repairDefinitions.Vulnerabilities, repairDefinitions.gc, this.eTask.ID, null);
		}


		/// <summary>
		/// Add the Selected Computers as Targets
		/// </summary>
		private void AddSelectedNodes()
		{
			RepairDefinitions repairDefinitions=this.FindPanel<RepairDefinitions>();

			// An empty list is still handed to the helper.
			List<int> computerIdns = GetSelectedComputerIdns();
			if (computerIdns != null)
			{
				if (this.eTask.IsTemplate)
				{
					ScheduleRepairHelper.AddAffectedComputerIdnsToTaskTemplate(this.eTask as ETaskTemplate, repairDefinitions.Vulnerabilities, repairDefinitions.gc, this.eTask.ID, computerIdns);
					return;
				}
				ScheduleRepairHelper.AddAffectedComputerIdnsToTask(repairDefinitions.Vulnerabilities, repairDefinitions.gc, this.eTask.ID, computerIdns);
			}
		}

        /// <summary>
        /// Clipboard data under "ComputerIdns" wins if it is a List&lt;int&gt;. Otherwise the IDs
        /// come from selected items in the main network view whose tree node is a Computer. For
        /// example, two selected computers and one selected group yield two IDs. With no main form
        /// the result is an empty list.
        /// </summary>
        internal static List<int> GetSelectedComputerIdns()
        {
            List<Int32> computerIdns = null;
            if (Clipboard.ContainsData("ComputerIdns"))
            {
                object data = Clipboard.GetData("ComputerIdns");
                if(data is List<int>)
                {
                    return data as List<Int32>;
                }
            }
            computerIdns = new List<Int32>();
            if (Global.MainForm != null)
            {
                foreach (WinConsoleListViewItem item in Global.MainForm.NetworkView.ListView.SelectedItems_VirtualOrNot)
                {
                    if (item.TreeNode is Computer)
                        computerIdns.Add(item.TreeNode.ID);
                }
            }
            return computerIdns;
        }

		/// <summary>
		/// Add the Selected Query as Targets
		/// </summary>
		private void AddDalQuery()
		{   // user selected Affected computers dynamic query
			// The form is shown only while no query is cached. If it yields null, nothing is
			// added.
			if (null == this._affectedComputersQuery)
			{
				RepairDefinitions repairDefinitions=this.FindPanel<RepairDefinitions>();
				
				// Legacy implementation. Routes passed null.
				if (repairDefinitions.Vulnerabilities != null)
				{
					this._affectedComputersQuery = QueryForAffectedComputersForm.Go(Manager.TaskName,
						new GroupContainer(repairDefinitions.Vulnerabilities), false);
				}
				else
				{
					// New implementation.  Now uses Vulscan view filters.
					this._affectedComputersQuery = QueryForAffectedComputersForm.Go(Manager.TaskName,
						repairDefinitions.gc, false);
				}				
			}
			if (null == this._affectedComputersQuery)
				return;

			// Templates record the query as a DbQuery target by name and ID and then save the
			// whole template. Ordinary tasks save a scheduled-query row instead.
			if (this.eTask.IsTemplate)
			{
				ETaskTemplate task = this.eTask as ETaskTemplate;
				task.AddTarget(this._affectedComputersQuery.Name, this._affectedComputersQuery.ID,
					String.Empty, TargetType.DbQuery.ToString());
				task.SaveToDB();
			}
			else
			{
				DBScheduledQueries dBScheduledQueries = new DBScheduledQueries(this.eTask.ID,
					1, this._affectedComputersQuery.ID);
				int count = DB.Save((DBSaveable)dBScheduledQueries);
				// A save count of zero or less shows a warning naming the task. The task itself is
				// left as is.
				if (count <= 0)
					StyledMessageBox.Show(String.Format(
						PatchBiz.PatchResources.GetString("MessageText.AddPolicyTargetsFailed"),
						Manager.TaskName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Load persisted download settings
		/// </summary>
		private void LoadDownloadSettings()
		{
			CRunInfo runInfo=this.eTask.ClientPolicy.RunInfo;
			if (null == runInfo) // this should never be null, but is just being defensive here.
				runInfo=new CRunInfo();

            // if we are using override settings these UI components should be checked.
            if( runInfo.ContainsSetting("nopeer") || runInfo.ContainsSetting("peerdownload") || runInfo.ContainsSetting("noredir") || runInfo.ContainsSetting("nosource") )
            {
				this.checkBoxOverrideDownloadOptions.Checked=true;
            }
            else // if we aren't using override settings, these  components should be disabled
            {
                checkBoxOverrideDownloadOptions_CheckedChanged(null, null);
            }

			// When peerdownload is true, the panel shows peer only, with preferred server and
			// source cleared, and returns before the other switches are read.
			if (runInfo.GetSettingBool("peerdownload"))
			{   // this means that we always want to use peer download for the non-WINNT 
                // based clients, for legacy reasons this one trumps other settings
				this.checkBoxAttemptPeer.Checked=true;
				this.checkBoxAttempPreferredServer.Checked=false;
				this.checkBoxAllowSource.Checked=false;
				return;
			}

			// Populate Checkboxes
			if (runInfo.GetSettingBool("nopeer"))
				this.checkBoxAttemptPeer.Checked=false;
			else
				this.checkBoxAttemptPeer.Checked=true;

			if (runInfo.GetSettingBool("noredir"))
				this.checkBoxAttempPreferredServer.Checked=false;
			else
				this.checkBoxAttempPreferredServer.Checked=true;

			if (runInfo.GetSettingBool("nosource"))
				this.checkBoxAllowSource.Checked=false;
			else
				this.checkBoxAllowSource.Checked=true;


		}

		/// <summary>
		/// Save the persisted download settings
		/// </summary>
		private void SaveDownloadSettings()
		{		
            
			CRunInfo runInfo = this.eTask.ClientPolicy.RunInfo;

			// With override on, the three checkbox states are turned into a Windows command line,
			// and the run info is parsed from it. With override off, the four switch keys are
			// removed.
			if (checkBoxOverrideDownloadOptions.Checked)
			{
				LddwndOptions def=new LddwndOptions(this.checkBoxAttemptPeer.Checked, this.checkBoxAttempPreferredServer.Checked, this.checkBoxAllowSource.Checked);
				
				// the settings are stored through the Windows command line for compatibility with existing deployment flows
				runInfo.FromCommandline(def.GetWindowsCommandline());
                
            }
            else
            {
                runInfo.RemoveSetting("nopeer");
                runInfo.RemoveSetting("peerDownload");
                runInfo.RemoveSetting("noredir");
                runInfo.RemoveSetting("nosource");
            }


		}

		#region Implementation of IPanel
		public override string TreeNodeName
		{
			get
			{			
				return PatchResources2.TreeNode_RepairSettings;
			}
		}
		#endregion

		private void checkBoxOverrideDownloadOptions_CheckedChanged(object sender, System.EventArgs e)
		{
			// The option boxes are editable only when the sheet is not read-only and the override
			// box is both checked and enabled.
			bool enabled = !Manager.ReadOnly && this.checkBoxOverrideDownloadOptions.Checked && this.checkBoxOverrideDownloadOptions.Enabled;
			this.checkBoxAttempPreferredServer.Enabled=enabled;
			this.checkBoxAttemptPeer.Enabled=enabled;
			this.checkBoxAllowSource.Enabled=enabled;
		}

        /// <summary>
        /// The read-only check runs before the flag is set.
        /// </summary>
        private void RepairGeneral_Load(object sender, System.EventArgs e)
        {
            MakePatchTaskReadOnlyIfNecessary();
            bIWasLoaded = true;
        }

		/// <summary>
		/// The designer wires this copy of the handler to the override checkbox;
		/// LoadDownloadSettings calls the other copy directly.
		/// </summary>
		private void checkBoxOverrideDownloadOptions_CheckedChanged_1(object sender, EventArgs e)
		{
			bool enabled = !Manager.ReadOnly && this.checkBoxOverrideDownloadOptions.Checked && this.checkBoxOverrideDownloadOptions.Enabled;
			this.checkBoxAttempPreferredServer.Enabled=enabled;
			this.checkBoxAttemptPeer.Enabled=enabled;
			this.checkBoxAllowSource.Enabled=enabled;
		}

		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on explicit disposal, not from a finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// The combo box gets four resource items whose order matches the SaveTargets switch. The
		/// three option boxes start checked, and the scope text box is read-only.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairGeneral));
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
				resources.GetString("comboBoxTargets.Items2"),
				resources.GetString("comboBoxTargets.Items3")});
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
			// RepairGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelScope);
			this.Controls.Add(this.textBoxScopeUser);
			this.Controls.Add(this.groupBoxOverrides);
			this.Controls.Add(this.groupBoxAddTargets);
			this.Name = "RepairGeneral";
			this.Load += new System.EventHandler(this.RepairGeneral_Load);
			this.groupBoxAddTargets.ResumeLayout(false);
			this.groupBoxOverrides.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
