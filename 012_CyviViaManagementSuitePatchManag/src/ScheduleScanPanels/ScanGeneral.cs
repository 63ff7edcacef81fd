/*
 * Backs a settings panel for scheduled patch or compliance scan tasks. OnLoad sets the manager
 * caption from the task's compliance2 run-info setting, makes sure a client policy exists, maps
 * the run-info download flags onto three checkboxes and shows the scope user's name. The form's
 * Load event marks the panel as loaded and can make the manager read-only. OnOk writes the
 * checkbox state back to run info only if that event has fired, and always saves the logo.
 * AfterValidation calls the repair helpers for discovery, repeating and vulscan task types, and
 * rejects custom job tasks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleScanPanels
{
	public class ScanGeneral : ScheduledPatchTaskPanel
	{
		/// <summary>
		/// Set only by the Load event handler. OnOk checks it so that checkbox states that were
		/// never shown cannot overwrite the stored download flags.
		/// </summary>
		private bool bIWasLoaded = false;
        
        private IContainer components = null;
        private GroupBox groupBoxOverrides;
        private CheckBox checkBoxOverrideDownloadOptions;
        public CheckBox checkBoxAllowSource;
        public CheckBox checkBoxAttempPreferredServer;
        public CheckBox checkBoxAttemptPeer;
        private TextBox textBoxScopeUser;
        private Label labelScope;
        public ScanGeneral()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Discovery, repeating and vulscan types share the same two helper calls. Custom job tasks
        /// throw ApplicationException, and any other type leaves the task unchanged.
        /// </summary>
        public override void AfterValidation()
        {
            using (new WaitCursor())
            {
                ETask.TaskTypeEnum taskType = eTask.TaskType;
                switch (taskType)
                {
                    case ETask.TaskTypeEnum.LDM_TASK_DISCOVERY:
                    case ETask.TaskTypeEnum.LDM_TASK_REPEATING:
                    case ETask.TaskTypeEnum.VULSCAN_TASK:
                        ScheduleRepairHelper.RemoveCustjobScript(eTask);
                        // Manager.Task is cast with as, so a task that is not a
                        // SoftwareDistributionTask reaches the helper as null.
                        ScheduleRepairHelper.CreateLegacyPackageAndDeliveryMethod(Manager.Task as SoftwareDistributionTask, PolicyTaskType.Vulscan, PolicyOSType.Windows);
                        break;
                    case ETask.TaskTypeEnum.CUSTJOB_TASK:
                        throw new ApplicationException("Custjob task type is not supported");

                }
            }
        }
        protected void InitScopeTextbox()
        {
            // A missing or non-positive id, for example 0, shows the localized not-set text and
            // skips the database lookup.
            if (!this.eTask.ScopeUser_Idn.HasValue
                || this.eTask.ScopeUser_Idn <= 0)
            {
                this.textBoxScopeUser.Text = CyviVia.ManagementSuite.SoftwareDistribution.Business.L10n.GetString("ScopeUser.NotSet");
                return;
            }
            DBConsoleUser createdByUser =
                DBConsoleUser.Load(eTask.ScopeUser_Idn.Value);
            textBoxScopeUser.Text = createdByUser.UserName;
        }
		public override bool OnLoad()
		{
            // RunInfo is only read here when a ClientPolicy is already present.
            if (eTask.ClientPolicy != null && eTask.ClientPolicy.RunInfo.GetSettingBool("compliance2"))
            {
                Manager.Text = PatchResources2.Caption_ComplianceScan;
            }
            else
            {
                Manager.Text = PatchResources2.Caption_PatchScan;
            }

            // After this point a policy always exists; LoadDownloadSettings, and later
            // TreeNodeName, read ClientPolicy.RunInfo without checking for null.
            if ( this.eTask.ClientPolicy == null )
            {
                this.eTask.ClientPolicy = new ClientPolicy( );
            }
            LoadDownloadSettings( );
            LoadOtherOverrides( );
			InitScopeTextbox();
            return true;
		}
        private void LoadOtherOverrides()
        {
        }

        public override bool OnOk()
		{
            if ( this.bIWasLoaded )
            {
                SaveDownloadSettings();
                SaveOtherOverrides();
            }
            // The logo is saved even when the panel never loaded.
            this.SaveLogo();

            return true;
        }

        private void SaveOtherOverrides()
        {
        }

        private void LoadBehaviorSettings()
        {
        }

        private void LoadDownloadSettings()
        {
            CRunInfo ri = eTask.ClientPolicy.RunInfo;
            // The empty replacement is only read, never stored on the policy, so every box then
            // loads as if no flags were set.
            if ( ri == null )
            {
                ri = new CRunInfo( );
            }
            // Setting Checked to true raises CheckedChanged, which enables the boxes. Otherwise
            // the handler is called directly with null arguments so the three boxes start
            // disabled.
            if ( ri.ContainsSetting( "nopeer" ) || ri.ContainsSetting( "peerdownload" ) ||
                ri.ContainsSetting( "noredir" ) || ri.ContainsSetting( "nosource" ) )
            {
                checkBoxOverrideDownloadOptions.Checked = true;
            }
            else
            {
                checkBoxOverrideDownloadOptions_CheckedChanged( null, null );
            }

            // peerdownload wins over the other flags: only the peer box stays checked. Otherwise
            // each no-flag unchecks its box and an absent flag checks it. For example, with nopeer
            // set and noredir and nosource absent, peer is unchecked and preferred server and
            // source are checked.
            if ( ri.GetSettingBool( "peerdownload" ) )
            {
                checkBoxAttemptPeer.Checked = true;
                checkBoxAttempPreferredServer.Checked = false;
                checkBoxAllowSource.Checked = false;
            }
            else
            {
                if ( ri.GetSettingBool( "nopeer" ) )
                {
                    checkBoxAttemptPeer.Checked = false;
                }
                else
                {
                    checkBoxAttemptPeer.Checked = true;
                }

                if ( ri.GetSettingBool( "noredir" ) )
                {
                    checkBoxAttempPreferredServer.Checked = false;
                }
                else
                {
                    checkBoxAttempPreferredServer.Checked = true;
                }

                if ( ri.GetSettingBool( "nosource" ) )
                {
                    checkBoxAllowSource.Checked = false;
                }
                else
                {
                    checkBoxAllowSource.Checked = true;
                }
            }
        }
        private void SaveDownloadSettings()
        {
            CRunInfo ri = eTask.ClientPolicy.RunInfo;
            // When override is checked, LddwndOptions turns the three box states into a Windows
            // command line, and FromCommandline parses it back into run info. Otherwise the four
            // named settings are removed.
            if ( this.checkBoxOverrideDownloadOptions.Checked )
            {
                // Create object containing correct flags
                LddwndOptions ldoptions = new LddwndOptions( checkBoxAttemptPeer.Checked,
                    checkBoxAttempPreferredServer.Checked,
                    checkBoxAllowSource.Checked );
                ri.FromCommandline( ldoptions.GetWindowsCommandline() );
            }
            else
            {
                ri.RemoveSetting( "nopeer" );
                ri.RemoveSetting( "peerDownload" );
                ri.RemoveSetting( "noredir" );
                ri.RemoveSetting( "nosource" );
            }
        }


        public override string TreeNodeName
        {
            get
            {
                // Reads ClientPolicy.RunInfo directly, so it relies on a policy already being
                // present.
                if (eTask.ClientPolicy.RunInfo.GetSettingBool("compliance2"))
                {
                    return PatchResources2.TreeNode_ComplianceSettings;
                }
                return PatchResources2.TreeNode_ScanSettings;
            }
        }

        private void checkBoxOverrideDownloadOptions_CheckedChanged( object sender, EventArgs e )
        {
            // All three conditions must hold. For example, a read-only manager disables the three
            // boxes even when override is checked.
            bool bEnable = checkBoxOverrideDownloadOptions.Checked &&
                checkBoxOverrideDownloadOptions.Enabled && !Manager.ReadOnly;

            this.checkBoxAttempPreferredServer.Enabled = bEnable;
            this.checkBoxAttemptPeer.Enabled = bEnable;
            this.checkBoxAllowSource.Enabled = bEnable;
        }

        private void RepairGeneral_Load(object sender, EventArgs e)
        {
            // The read-only check runs before the loaded flag is set. On-demand tasks then make
            // the whole manager read-only.
            MakePatchTaskReadOnlyIfNecessary();

            bIWasLoaded = true;
            if (eTask.TaskType == ETask.TaskTypeEnum.LDM_TASK_ONDEMAND)
            {
                Manager.MakeReadOnly();
            }

        }

		public override HelpIDs HelpID
		{
			get	
			{
				return HelpIDs.PatchScheduledScanGeneralSettings;
			}
		}


#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanGeneral));
			this.groupBoxOverrides = new System.Windows.Forms.GroupBox();
			this.checkBoxOverrideDownloadOptions = new System.Windows.Forms.CheckBox();
			this.checkBoxAllowSource = new System.Windows.Forms.CheckBox();
			this.checkBoxAttempPreferredServer = new System.Windows.Forms.CheckBox();
			this.checkBoxAttemptPeer = new System.Windows.Forms.CheckBox();
			this.textBoxScopeUser = new System.Windows.Forms.TextBox();
			this.labelScope = new System.Windows.Forms.Label();
			this.groupBoxOverrides.SuspendLayout();
			this.SuspendLayout();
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
			this.checkBoxOverrideDownloadOptions.CheckedChanged += new System.EventHandler(this.checkBoxOverrideDownloadOptions_CheckedChanged);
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
			// textBoxScopeUser
			// 
			resources.ApplyResources(this.textBoxScopeUser, "textBoxScopeUser");
			this.textBoxScopeUser.Name = "textBoxScopeUser";
			this.textBoxScopeUser.ReadOnly = true;
			// 
			// labelScope
			// 
			resources.ApplyResources(this.labelScope, "labelScope");
			this.labelScope.Name = "labelScope";
			// 
			// ScanGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelScope);
			this.Controls.Add(this.textBoxScopeUser);
			this.Controls.Add(this.groupBoxOverrides);
			this.Name = "ScanGeneral";
			this.Load += new System.EventHandler(this.RepairGeneral_Load);
			this.groupBoxOverrides.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
#endregion
	}
}
