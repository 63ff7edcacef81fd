/*
 * Settings page for a reboot behavior. OnLoad copies the behavior's reboot action, default flag,
 * ID and Windows Update message setting into the controls, and SaveSettings writes them back and
 * saves. The three radio buttons keep the panel manager's SelectedRebootActionType current. Each
 * time the page is shown, or the Never choice changes, the prompt, process and auto-reboot panels
 * save into the shared behavior and a summary is rebuilt from its keys. OnLoad must run before any
 * event handler, because they all use pm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
	public class GeneralPanel : RebootSettingsPanelBase
	{
		public GeneralPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        protected override string HelpPageString
        {
            get { return "RebootSettings_General"; }
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.RebootBehavior_General; }
        }

		private System.Windows.Forms.Label labelPictureDefaultSetting;
		private int? _originalConsoleUserIdn = -1;
		/// <summary>
		/// Set to true when the loaded behavior is already the default, so MakeDefault stays true
		/// while the checkbox is hidden.
		/// </summary>
		private bool _originalMakeDefault = false;
		private RebootPanelManager pm;
		private System.Windows.Forms.Label DefaultSettingText;
        /// <summary>
        /// Passed to Behavior.Save. It is true if the behavior was loaded as default or the user
        /// ticked the checkbox.
        /// </summary>
        internal bool MakeDefault
        {
            get
            {
                return _originalMakeDefault || this.checkBoxDefault.Checked;
            }
        }
	
		private System.Windows.Forms.CheckBox checkBoxDefault;
        private System.Windows.Forms.TextBox labelID;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralPanel));
            this.groupBoxRebootBehavior = new System.Windows.Forms.GroupBox();
            this.labelRebootBehaviorSummary = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxSuppressWURebootMsg = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbNever = new System.Windows.Forms.RadioButton();
            this.rbAlways = new System.Windows.Forms.RadioButton();
            this.rbDetect = new System.Windows.Forms.RadioButton();
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.groupBoxRebootBehavior.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRebootBehavior
            // 
            this.groupBoxRebootBehavior.Controls.Add(this.labelRebootBehaviorSummary);
            resources.ApplyResources(this.groupBoxRebootBehavior, "groupBoxRebootBehavior");
            this.groupBoxRebootBehavior.Name = "groupBoxRebootBehavior";
            this.groupBoxRebootBehavior.TabStop = false;
            // 
            // labelRebootBehaviorSummary
            // 
            resources.ApplyResources(this.labelRebootBehaviorSummary, "labelRebootBehaviorSummary");
            this.labelRebootBehaviorSummary.Name = "labelRebootBehaviorSummary";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.checkBoxSuppressWURebootMsg);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbNever);
            this.groupBox1.Controls.Add(this.rbAlways);
            this.groupBox1.Controls.Add(this.rbDetect);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxSuppressWURebootMsg
            // 
            resources.ApplyResources(this.checkBoxSuppressWURebootMsg, "checkBoxSuppressWURebootMsg");
            this.checkBoxSuppressWURebootMsg.Name = "checkBoxSuppressWURebootMsg";
            this.checkBoxSuppressWURebootMsg.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbNever
            // 
            resources.ApplyResources(this.rbNever, "rbNever");
            this.rbNever.Name = "rbNever";
            this.rbNever.TabStop = true;
            this.rbNever.UseVisualStyleBackColor = true;
            this.rbNever.CheckedChanged += new System.EventHandler(this.rbNever_CheckedChanged);
            // 
            // rbAlways
            // 
            resources.ApplyResources(this.rbAlways, "rbAlways");
            this.rbAlways.Name = "rbAlways";
            this.rbAlways.TabStop = true;
            this.rbAlways.UseVisualStyleBackColor = true;
            this.rbAlways.CheckedChanged += new System.EventHandler(this.rbAlways_CheckedChanged);
            // 
            // rbDetect
            // 
            resources.ApplyResources(this.rbDetect, "rbDetect");
            this.rbDetect.Name = "rbDetect";
            this.rbDetect.TabStop = true;
            this.rbDetect.UseVisualStyleBackColor = true;
            this.rbDetect.CheckedChanged += new System.EventHandler(this.rbDetect_CheckedChanged);
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            // 
            // DefaultSettingText
            // 
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // GeneralPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRebootBehavior);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Controls.Add(this.configurationName);
            this.Name = "GeneralPanel";
            this.VisibleChanged += new System.EventHandler(this.GeneralPanel_VisibleChanged);
            this.groupBoxRebootBehavior.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public override bool OnLoad()
		{
            // The cast throws if PanelManager is not a RebootPanelManager. pm must be set before
            // LoadSettings, which reads pm.Behavior and sets pm.SelectedRebootActionType through
            // RebootAction.
            pm = (RebootPanelManager)PanelManager;

			configurationName.AgentBehavior = pm.Behavior;
			LoadSettings();
			return true;
		}

		private void LoadSettings()
		{
			// The Guid is shown only when the behavior's ID is positive; otherwise the ID box and
			// its title are hidden.
			if( pm.Behavior.ID > 0)
				labelID.Text = pm.Behavior.Guid;
			else
			{
				labelID.Hide();
				labelIDTitle.Hide();
			}

			// A default behavior cannot be un-defaulted here. The checkbox is forced on and
			// hidden, and the default picture and text appear in its place.
			if( pm.Behavior.Default )
			{
				_originalMakeDefault = true;
				checkBoxDefault.Checked = true;
				checkBoxDefault.Visible = false;
				this.labelPictureDefaultSetting.Visible = true;
				this.DefaultSettingText.Visible = true;
			}
			else
			{
				// Users without the SETDEFAULTVALUES right see the checkbox disabled.
				checkBoxDefault.Enabled = ResolutionFactory.CheckRights( DALSALORRights.SETDEFAULTVALUES );
				checkBoxDefault.Checked = false;
				checkBoxDefault.Visible = true;
				this.labelPictureDefaultSetting.Visible = false;
				this.DefaultSettingText.Visible = false;
			}

			_originalConsoleUserIdn = pm.Behavior.OwnerID;

            // The setter updates pm and checks exactly one radio button, which can also fire the
            // CheckedChanged handlers.
            this.RebootAction = pm.Behavior.RebootAction;
            this.checkBoxSuppressWURebootMsg.Checked = pm.Behavior.GetBool( "SuppressWURebootMsg", false );
		}

        /// <summary>
        /// The getter maps Always and Never directly. Any other state, including no button checked,
        /// reads as SPECIALIZED.
        /// </summary>
        public RebootActionType RebootAction
        {
            get
            {
                if( this.rbAlways.Checked )
                    return RebootActionType.ALWAYS;

                if( this.rbNever.Checked )
                    return RebootActionType.NEVER;

                return RebootActionType.SPECIALIZED;
            }

            set
            {
                // pm is set here first. The CheckedChanged handlers fired by the three assignments
                // below also recompute it from the buttons.
                pm.SelectedRebootActionType = value;
                this.rbAlways.Checked = ( value == RebootActionType.ALWAYS );
                this.rbNever.Checked = ( RebootActionType.NEVER == value );
                this.rbDetect.Checked = ( RebootActionType.SPECIALIZED == value );
            }
        }

		/// <summary>
		/// Saves without further checks and always reports success.
		/// </summary>
		protected override bool OnOkInternal()
		{
			SaveSettings();

			return true;
		}

		public void SaveSettings()
		{
            pm.Behavior.RebootAction = this.RebootAction;
            pm.Behavior.AddPair( "SuppressWURebootMsg", this.checkBoxSuppressWURebootMsg.Checked );

            // MakeDefault is true once the behavior is already default, so saving never clears
            // that flag from this page.
            pm.Behavior.Save( MakeDefault );
		}

		protected override bool ValidateFields()
		{
			string msg;
			// A name rejected by configurationName fails validation. msg is not used here.
			if ( !configurationName.ValidateName( out msg ) )
			{
				return false;
			}

            // Never-reboot conflicts with prompting, auto-reboot or do-not-disturb set on the
            // other pages. The user must confirm with Yes, and No cancels validation.
            if (pm.SelectedRebootActionType == RebootActionType.NEVER)
            {
                if (pm.PromptUser == true || pm.EnableAutoReboot == true || pm.EnableDoNotDisturb == true)
                {
					if( System.Windows.Forms.DialogResult.No == CyviVia.ManagementSuite.StyledForm.StyledMessageBox.Show(PatchResources2.RebootBehavior_General_SelectedWithNoReboot, PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1) )
                    {
                        return false;
                    }
                }

                return true;
            }


			return true;
		}

        /// <summary>
        /// Uses the same mapping as the RebootAction getter; the radio-button handlers call it.
        /// </summary>
        private RebootActionType GetRebootActionType()
        {
            if( this.rbAlways.Checked )
                return RebootActionType.ALWAYS;

            if( this.rbNever.Checked )
                return RebootActionType.NEVER;

            return RebootActionType.SPECIALIZED;
        }

        /// <summary>
        /// This fires both when Never is checked and when it is unchecked, so the summary refreshes
        /// on every move into or out of Never.
        /// </summary>
        private void rbNever_CheckedChanged(object sender, EventArgs e)
        {
            pm.SelectedRebootActionType = GetRebootActionType();

            ReloadSummaryInfo();
        }

        /// <summary>
        /// Picks the largest whole unit. For example, 172800 gives 2 days, 7200 gives 2 hours, 120
        /// gives 2 minutes and 90 gives 90 seconds. Zero skips days and hours and formats as 0
        /// minutes.
        /// </summary>
        private string FormatDuration( int seconds )
        {
            if(    seconds != 0
                && seconds % (24*60*60) == 0 )
            {
                return String.Format( PatchResources2.DurationDays, seconds / (24*60*60) );
            }

            if(    seconds != 0
                && seconds % (60*60) == 0 )
            {
                return String.Format( PatchResources2.DurationHours, seconds / (60*60) );
            }

            if( seconds % 60 == 0 )
            {
                return String.Format( PatchResources2.DurationMinutes, seconds / 60 );
            }

            return String.Format( PatchResources2.DurationSeconds, seconds );
        }

        /// <summary>
        /// With Never checked, the summary group is disabled and its text cleared. Otherwise the
        /// other panels first write their current edits into pm.Behavior, so the summary reflects
        /// unsaved changes.
        /// </summary>
        private void ReloadSummaryInfo()
        {
            bool enable = !rbNever.Checked;

            this.groupBoxRebootBehavior.Enabled = enable;

            if( ! enable )
            {
                this.labelRebootBehaviorSummary.Text = "";
                return;
            }


            pm.FindPanel<PromptPanel>().SaveSettings();
            pm.FindPanel<ProcessPanel>().SaveSettings();
            // Kept in a variable because its time window control later supplies the maintenance
            // window text.
            AutoRebootPanel autoRebootPanel = pm.FindPanel<AutoRebootPanel>();
            autoRebootPanel.SaveSettings();

            string summary = "";

            // Builds the notification block. Sub-lines are indented with Indent3Spaces and each
            // line ends in CRLF.
            if( pm.Behavior.GetBool( "EnablePrompt" ) )
            {
                summary += PatchResources2.UserWillBeNotified + "\r\n";

                // EnablePrompt
                if( pm.Behavior.GetBool( "AllowUserDeferReboot" ) )
                {
                    // AllowUserDeferReboot
                    // AllowUserDeferRebootTimeout
                    summary += PatchResources2.Indent3Spaces;
                    // The deferral timeout is stored in seconds and shown in the unit
                    // FormatDuration picks.
                    summary += String.Format( PatchResources2.MaxDeferralTime, FormatDuration( pm.Behavior.GetIntValue( "AllowUserDeferRebootTimeout" ) ) ) + "\r\n";
                }
                else
                {
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.DeferralNotAllowed + "\r\n";
                }

                // ShowSystemTray
                if( pm.Behavior.GetBool( "ShowSystemTray" ) )
                {
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.ShowNotificationIcon + "\r\n";
                }

                // UseWindows10Notifications
                if( pm.Behavior.GetBool( "UseWindows10Notifications" ) )
                {
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.UseWin10Notifications + "\r\n";
                }
            }
            else
            {
                summary += PatchResources2.UserWillNotBeNotified + "\r\n";
            }

            // A blank line separates the notification block from the reboot block.
            summary += "\r\n";

            if( pm.Behavior.GetBool( "EnableAutoReboot" ) )
            {
                // first starts false so that the first enabled condition gets no OR prefix;
                // AddRebootIfStatement sets it true after it writes a line.
                bool first = false;
                summary += PatchResources2.MachineWillAutomaticallyRebootWhen + "\r\n";

                // EnableAutoReboot
                AddRebootIfStatement( ref summary, "AutoRbNoOneLoggedInSelected", PatchResources2.UserHasBeenLoggedOutFor, "AutoRbNoOneLoggedInTimeout", ref first );
                AddRebootIfStatement( ref summary, "AutoRbMachineLockedSelected", PatchResources2.MachineLockedFor, "AutoRbMachineLockedTimeout", ref first );
                AddRebootIfStatement( ref summary, "AutoRbUserNoResponseSelected", PatchResources2.NoUserResponseFor, "AutoRbUserNoResponseTimeout", ref first );
                AddRebootIfStatement( ref summary, "AutoRbMaxTimeoutSelected", PatchResources2.RebootDeadline, "AutoRbMaxTimeout", ref first );

                if( pm.Behavior.GetBool( "RbMaintEnable" ) )
                {
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.MaintenanceWindow + "\r\n";
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.Indent3Spaces;
                    // The time range and days come from the auto-reboot panel's control, not from
                    // behavior keys.
                    summary += autoRebootPanel.timeWindowReboot.FormatTimeRange() + ",\r\n";
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.Indent3Spaces;
                    summary += autoRebootPanel.timeWindowReboot.FormatDaysOfWeek() + "\r\n";
                }


                int appCount = pm.Behavior.GetIntValue( "DeferAppCount" );
                // The do-not-disturb line appears only when at least one app is listed.
                if( appCount > 0 )
                {
                    summary += PatchResources2.Indent3Spaces;
                    summary += PatchResources2.AndDoNotDisturbAppsNotRunning;
                }
            }
            else
            {
                summary += PatchResources2.MachineWillNotReboot + "\r\n";
            }



            this.labelRebootBehaviorSummary.Text = summary;
        }

        /// <summary>
        /// Appends a line only when the enabled key is true. addOr is shared across calls, so with
        /// two enabled conditions the first is plain and the second is prefixed with OR.
        /// </summary>
        private void AddRebootIfStatement( ref string summary, string enabledBehaviorName, string addMessage, string durationBehaviorName, ref bool addOr )
        {
            if( pm.Behavior.GetBool( enabledBehaviorName ) )
            {
                summary += PatchResources2.Indent3Spaces;
                if( addOr )
                {
                    summary += PatchResources2.OR;
                }

                summary += String.Format( addMessage, FormatDuration( pm.Behavior.GetIntValue( durationBehaviorName ) ) ) + "\r\n";
                addOr = true;
            }
        }

        /// <summary>
        /// The summary is rebuilt each time the page becomes visible, so edits made on other pages
        /// show up. Hiding the page does nothing.
        /// </summary>
        private void GeneralPanel_VisibleChanged(object sender, EventArgs e)
        {
            if( ! this.Visible )
                return;

            ReloadSummaryInfo();
        }

        /// <summary>
        /// No summary refresh is needed here: leaving Never fires rbNever_CheckedChanged, and
        /// moving between Always and Detect does not change the summary.
        /// </summary>
        private void rbDetect_CheckedChanged(object sender, EventArgs e)
        {
            pm.SelectedRebootActionType = GetRebootActionType();
        }

        private void rbAlways_CheckedChanged(object sender, EventArgs e)
        {
            pm.SelectedRebootActionType = GetRebootActionType();
        }

        private ConfigurationName configurationName;
        private Label labelIDTitle;
        public CheckBox checkBoxSuppressWURebootMsg;
        public RadioButton rbAlways;
        public RadioButton rbDetect;
        private GroupBox groupBox1;
        public RadioButton rbNever;
        private Label label2;
        private Label label1;
        private GroupBox groupBoxRebootBehavior;
        private Label labelRebootBehaviorSummary;
	}
}
