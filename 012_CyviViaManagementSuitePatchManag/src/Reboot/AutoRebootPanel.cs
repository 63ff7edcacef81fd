/*
 * A WinForms settings panel that loads automatic-reboot options from the reboot panel manager's
 * Behavior store into four Timeout controls and a TimeWindow, then writes them back when OK is
 * handled. OnLoad must run first, because it casts PanelManager into pm, and every handler except
 * IsPanelActive uses pm without a null check. While focus sits in a timeout control, timer1 ticks
 * and UpdateMaintWindow recomputes which maintenance-window controls are enabled. SaveSettings
 * writes one of two layouts: a disabled layout with defaults, or the full set of current control
 * values. The panel also shares state with other code through pm's EnableAutoReboot,
 * MaxTimeoutEnabled, MaxTimeoutInSeconds and AlreadyValidated.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Base;
using CyviVia.ManagementSuite.PatchManagement.Reboot.Localization;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
    public class AutoRebootPanel : RebootSettingsPanelBase 
    {   
        #region Private Members
        /// <summary>
        /// Null until OnLoad assigns it; IsPanelActive is the only member that tolerates the null.
        /// </summary>
        RebootPanelManager pm;
        private System.ComponentModel.IContainer components; 
        private Timeout timeoutNoOneLoggedIn;
        private Timeout timeoutMachineLocked;
        private Timeout timeoutUserNoResponse;
        private Timeout timeoutMaxTimeout;
        internal CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.TimeWindow timeWindowReboot;
        /// <summary>
        /// Baseline for change detection on the max-timeout control: set at load and again on each
        /// Enter, then compared on Leave. 604800 seconds is 7 days (7 × 24 × 3600).
        /// </summary>
        private int _initialMaxTimeoutInSeconds = 604800;
        #endregion


        #region Public Interface
        public AutoRebootPanel()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it overrides the designer's MinInSeconds of 0 and
            // gives the no-response timeout a floor of one minute.
            this.timeoutUserNoResponse.MinInSeconds = 60;
        }       
        #endregion


        #region Implementation Of RebootSettings, Overriden From Base Class
        protected override string HelpPageString
        {
            get
            {
                return "RebootSettings_ForcedReboot";
            }
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.RebootBehavior_AutoReboot;
            }
        }

        public override bool OnLoad()
        {
            // Throws InvalidCastException if the manager is not a RebootPanelManager; the cast
            // must happen before LoadSettings, which reads pm.Behavior.
            pm = (RebootPanelManager)PanelManager;
            LoadSettings();
            return true;
        }

        #endregion


        #region Event Handlers
        private void LoadSettings()
        {
            // Stopping the timer keeps a tick from running UpdateMaintWindow while the controls
            // are half loaded.
            timer1.Enabled = false;

            pm.EnableAutoReboot =
                pm.Behavior.GetBool("EnableAutoReboot", false);

            // Defaults are 180 s, 900 s, 300 s and 604800 s (3 min, 15 min, 5 min, 7 days), all
            // unselected, so an empty Behavior leaves DisableAutoReboot true.
            timeoutNoOneLoggedIn.LoadSettings(
                pm.Behavior.GetIntValue("AutoRbNoOneLoggedInTimeout", 180),
                pm.Behavior.GetBool("AutoRbNoOneLoggedInSelected", false));

            timeoutMachineLocked.LoadSettings(
                pm.Behavior.GetIntValue("AutoRbMachineLockedTimeout", 900),
                pm.Behavior.GetBool("AutoRbMachineLockedSelected", false));

            timeoutUserNoResponse.LoadSettings(
                pm.Behavior.GetIntValue("AutoRbUserNoResponseTimeout", 300),
                pm.Behavior.GetBool("AutoRbUserNoResponseSelected", false));

            timeoutMaxTimeout.LoadSettings(
                pm.Behavior.GetIntValue("AutoRbMaxTimeout", 604800),
                pm.Behavior.GetBool("AutoRbMaxTimeoutSelected", false));
            // Reads the stored value rather than the control's value, so the baseline matches what
            // Behavior holds.
            _initialMaxTimeoutInSeconds = pm.Behavior.GetIntValue("AutoRbMaxTimeout", 604800);

            // Publishes the loaded max-timeout state to the shared manager right away, before the
            // user touches the control.
            pm.MaxTimeoutEnabled = timeoutMaxTimeout.Selected;
            pm.MaxTimeoutInSeconds = timeoutMaxTimeout.ValueInSeconds;

            this.checkBoxEnableMaintWindow.Checked = pm.Behavior.GetBool("RbMaintEnable", false);
            // Stored window values are applied only when the window is enabled; otherwise the
            // control returns to its defaults and any stored times and days are ignored.
            if (this.checkBoxEnableMaintWindow.Checked)
            {
                this.timeWindowReboot.SetTime(
                    this.pm.Behavior.GetValue("RbMaintTodStart"),
                    this.pm.Behavior.GetIntValue("RbMaintDuration", 60));
                this.timeWindowReboot.SetDaysOfWeek(
                    this.pm.Behavior.GetBool("RbMaintSunday", false),
                    this.pm.Behavior.GetBool("RbMaintMonday", false),
                    this.pm.Behavior.GetBool("RbMaintTuesday", false),
                    this.pm.Behavior.GetBool("RbMaintWednesday", false),
                    this.pm.Behavior.GetBool("RbMaintThursday", false),
                    this.pm.Behavior.GetBool("RbMaintFriday", false),
                    this.pm.Behavior.GetBool("RbMaintSaturday", false));

                // 0 is the "no day-of-month range" value; SaveSettings writes these keys only when
                // the start index is above 0.
                int iDomStart = this.pm.Behavior.GetIntValue("RbMaintDomStart", 0);
                int iDomEnd = this.pm.Behavior.GetIntValue("RbMaintDomEnd", 0);
                this.timeWindowReboot.SetMonth(iDomStart, iDomEnd);
                this.timeWindowReboot.EnableControls(true);
            }
            else
            {
                this.timeWindowReboot.RestoreDefaults();
            }

            // Brings the dependent controls into line with the just-loaded selections, since no
            // tick has run yet.
            UpdateMaintWindow();
        }

        internal void SaveSettings()
        {
            // Two cases lead to the disabled layout: all four timeouts cleared, or the Suppress
            // action chosen. The selected flags and weekday keys are removed, and each timeout is
            // reset to the default that LoadSettings uses, so a reload shows defaults.
            if (DisableAutoReboot
                || pm.SelectedRebootActionType == RebootActionType.Suppress)
            {
                pm.Behavior.AddPair("EnableAutoReboot", false);
                pm.Behavior.RemovePair("AutoRbNoOneLoggedInSelected");
                pm.Behavior.RemovePair("AutoRbMachineLockedSelected");
                pm.Behavior.RemovePair("AutoRbUserNoResponseSelected");
                pm.Behavior.RemovePair("AutoRbMaxTimeoutSelected");

                pm.Behavior.AddPair("AutoRbNoOneLoggedInTimeout", 180);
                pm.Behavior.AddPair("AutoRbMachineLockedTimeout", 900);
                pm.Behavior.AddPair("AutoRbUserNoResponseTimeout", 300);
                pm.Behavior.AddPair("AutoRbMaxTimeout", 604800);

                pm.Behavior.AddPair("RbMaintEnable", false);
                pm.Behavior.RemovePair("RbMaintTodStart");
                pm.Behavior.RemovePair("RbMaintDuration");
                pm.Behavior.RemovePair("RbMaintSunday");
                pm.Behavior.RemovePair("RbMaintMonday");
                pm.Behavior.RemovePair("RbMaintTuesday");
                pm.Behavior.RemovePair("RbMaintWednesday");
                pm.Behavior.RemovePair("RbMaintThursday");
                pm.Behavior.RemovePair("RbMaintFriday");
                pm.Behavior.RemovePair("RbMaintSaturday");
                return;
            }

            // Enabled layout: every flag and value is written from the controls, selected or not.
            pm.Behavior.AddPair("EnableAutoReboot", true);
            pm.Behavior.AddPair("AutoRbNoOneLoggedInSelected", timeoutNoOneLoggedIn.Selected);
            pm.Behavior.AddPair("AutoRbNoOneLoggedInTimeout",
                timeoutNoOneLoggedIn.ValueInSeconds);
            pm.Behavior.AddPair("AutoRbMachineLockedSelected", timeoutMachineLocked.Selected);
            pm.Behavior.AddPair("AutoRbMachineLockedTimeout",
                timeoutMachineLocked.ValueInSeconds);
            pm.Behavior.AddPair("AutoRbUserNoResponseSelected", timeoutUserNoResponse.Selected);
            pm.Behavior.AddPair("AutoRbUserNoResponseTimeout",
                timeoutUserNoResponse.ValueInSeconds);
            pm.Behavior.AddPair("AutoRbMaxTimeoutSelected", timeoutMaxTimeout.Selected);
            pm.Behavior.AddPair("AutoRbMaxTimeout",
                timeoutMaxTimeout.ValueInSeconds);

            pm.Behavior.AddPair("RbMaintEnable", this.checkBoxEnableMaintWindow.Checked);

            // Start time and duration are saved even when the maintenance checkbox is clear.
            pm.Behavior.AddPair("RbMaintTodStart", this.timeWindowReboot.StartTimeStr);
            pm.Behavior.AddPair("RbMaintDuration", this.timeWindowReboot.TimeDuration);

            // Start index 0 means no day-of-month range, so the keys are removed and LoadSettings
            // falls back to 0.
            if (timeWindowReboot.DayOfMonthStartIndex > 0)
            {
                pm.Behavior.AddPair("RbMaintDomStart", this.timeWindowReboot.DayOfMonthStartIndex);
                pm.Behavior.AddPair("RbMaintDomEnd", this.timeWindowReboot.DayOfMonthEndIndex);
            }
            else
            {
                this.pm.Behavior.RemovePair("RbMaintDomStart");
                this.pm.Behavior.RemovePair("RbMaintDomEnd");
            }

            pm.Behavior.AddPair("RbMaintSunday", this.timeWindowReboot.SundaySelected);
            pm.Behavior.AddPair("RbMaintMonday", this.timeWindowReboot.MondaySelected);
            pm.Behavior.AddPair("RbMaintTuesday", this.timeWindowReboot.TuesdaySelected);
            pm.Behavior.AddPair("RbMaintWednesday", this.timeWindowReboot.WednesdaySelected);
            pm.Behavior.AddPair("RbMaintThursday", this.timeWindowReboot.ThursdaySelected);
            pm.Behavior.AddPair("RbMaintFriday", this.timeWindowReboot.FridaySelected);
            pm.Behavior.AddPair("RbMaintSaturday", this.timeWindowReboot.SaturdaySelected);
        }

        protected override bool OnOkInternal()
        {
            SaveSettings();
            return true;
        }

        /// <summary>
        /// Checks run in order: Suppress and the all-cleared case skip validation entirely, then
        /// the zero-deadline warning, then the empty-window error.
        /// </summary>
        protected override bool ValidateFields()
        {
            if (pm.SelectedRebootActionType == RebootActionType.Suppress)
            {
                //Don't validate AutoReboot settings if we don't plan on doing anything.
                return true;
            }

            if (DisableAutoReboot)
            {
                //If we are disabling AutoReboot, don't need to validate other fields
                return true;
            }

            // Short-circuit evaluation shows the warning only when the max timeout is selected, is
            // 0 seconds, and pm.PromptUser is true; Cancel blocks saving and OK lets validation
            // continue.
            if (timeoutMaxTimeout.Selected
                && timeoutMaxTimeout.ValueInSeconds == 0
                && pm.PromptUser
                && DialogResult.OK != StyledMessageBox.Show(PatchResources2.RebootBehavior_AUtoReboot_DeadlineZero,
                    PatchResources2.RebootBehavior_DialogTitle,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
            {
                return false;
            }

            // An enabled window with no weekday selected is rejected, and focus moves to the
            // window so the user can pick days.
            if (this.checkBoxEnableMaintWindow.Checked && timeWindowReboot.NoDaysSelected)
            {
                StyledMessageBox.Show(PatchResources2.RebootBehavior_AutoReboot_InvalidTimeWindow,
                    PatchResources2.RebootBehavior_AutoReboot_NoSelections_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                this.timeWindowReboot.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always returns true. Once pm exists, each call also pushes the current max-timeout value
        /// to the manager.
        /// </summary>
        public override bool IsPanelActive()
        {
            if (pm == null)
            {
                return true;
            }

            pm.MaxTimeoutInSeconds = timeoutMaxTimeout.ValueInSeconds;
            return true;
        }

        /// <summary>
        /// True only when all four timeouts are unselected; any single selection keeps auto-reboot
        /// on.
        /// </summary>
        private bool DisableAutoReboot
        {
            get
            {
                //When user unchecks all the reboot options, that means he wants to disable the entire
                //AutoReboot group.
                return (!timeoutNoOneLoggedIn.Selected &&
                    !timeoutMachineLocked.Selected &&
                    !timeoutUserNoResponse.Selected &&
                    !timeoutMaxTimeout.Selected);
            }
        }

        /// <summary>
        /// Toggles the group box, each timeout control and the maintenance checkbox together with
        /// one flag.
        /// </summary>
        private void UpdateControlStatus(bool enable)
        {
            this.groupBoxAutoReboot.Enabled = enable;
            timeoutNoOneLoggedIn.Enable = enable;
            timeoutMachineLocked.Enable = enable;
            timeoutUserNoResponse.Enable = enable;
            timeoutMaxTimeout.Enable = enable;
            this.checkBoxEnableMaintWindow.Enabled = enable;
        }

        /// <summary>
        /// A max-timeout value that differs from the one recorded on Enter clears
        /// pm.AlreadyValidated. Example: entering at 604800 and leaving at 0 clears it, while
        /// leaving unchanged keeps it.
        /// </summary>
        private void timeoutMaxTimeout_Leave(object sender, System.EventArgs e)
        {
            pm.MaxTimeoutEnabled = timeoutMaxTimeout.Selected;
            pm.MaxTimeoutInSeconds = timeoutMaxTimeout.ValueInSeconds;
            if (_initialMaxTimeoutInSeconds != timeoutMaxTimeout.ValueInSeconds)
                pm.AlreadyValidated = false;

            timer1.Enabled = false;
        }

        /// <summary>
        /// Recording the baseline here means only edits made during this focus visit count as
        /// changes.
        /// </summary>
        private void timeoutMaxTimeout_Enter(object sender, System.EventArgs e)
        {
            timer1.Enabled = true;
            _initialMaxTimeoutInSeconds = timeoutMaxTimeout.ValueInSeconds;
        }

        private void timeoutNoOneLoggedIn_Leave(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
        }

        private void timeoutMachineLocked_Leave(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
        }

        private void timeoutUserNoResponse_Leave(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
        }

        /// <summary>
        /// Derives pm.EnableAutoReboot from the selections. When all four are cleared, the time
        /// window is forced off regardless of the checkbox. Otherwise the checkbox handler is
        /// called directly to re-sync the window's enabled state.
        /// </summary>
        private void UpdateMaintWindow()
        {
            pm.EnableAutoReboot = !DisableAutoReboot;
            this.labelAnd.Enabled = pm.EnableAutoReboot;
            this.checkBoxEnableMaintWindow.Enabled = pm.EnableAutoReboot;

            if (DisableAutoReboot)
            {
                this.timeWindowReboot.Enabled = false;
                return;
            }

            checkBoxEnableMaintWindow_CheckedChanged(null, null);
        }

        /// <summary>
        /// The panel subscribes only to Enter and Leave on the timeout controls. Ticks, at the
        /// WinForms Timer default interval of 100 ms since none is set, pick up selection changes
        /// made while focus is inside one.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            UpdateMaintWindow();
        }

        private void timeoutNoOneLoggedIn_Enter(object sender, System.EventArgs e)
        {
            timer1.Enabled = true;
        }

        private void timeoutUserNoResponse_Enter(object sender, System.EventArgs e)
        {
            timer1.Enabled = true;
        }

        private void timeoutMachineLocked_Enter(object sender, System.EventArgs e)
        {
            timer1.Enabled = true;
        }

        /// <summary>
        /// Leaving the whole group also stops polling, in case focus leaves without a child's Leave
        /// handler running first.
        /// </summary>
        private void groupBoxAutoReboot_Leave(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
        }

        #region Designer code.
        /// <summary>
        /// Ignores sender and e, which lets UpdateMaintWindow call it with nulls.
        /// </summary>
        private void checkBoxEnableMaintWindow_CheckedChanged(object sender, System.EventArgs e)
        {
            this.timeWindowReboot.Enabled = this.checkBoxEnableMaintWindow.Checked;
        }

        private System.Windows.Forms.GroupBox groupBoxAutoReboot;
        private System.Windows.Forms.Label labelAnd;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.CheckBox checkBoxEnableMaintWindow;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only on explicit disposal are the components disposed, including timer1, which was
            // created into the components container.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoRebootPanel));
            this.groupBoxAutoReboot = new System.Windows.Forms.GroupBox();
            this.checkBoxEnableMaintWindow = new System.Windows.Forms.CheckBox();
            this.labelAnd = new System.Windows.Forms.Label();
            this.timeoutMachineLocked = new CyviVia.ManagementSuite.PatchManagement.Reboot.Timeout();
            this.timeoutNoOneLoggedIn = new CyviVia.ManagementSuite.PatchManagement.Reboot.Timeout();
            this.timeWindowReboot = new CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.TimeWindow();
            this.timeoutUserNoResponse = new CyviVia.ManagementSuite.PatchManagement.Reboot.Timeout();
            this.timeoutMaxTimeout = new CyviVia.ManagementSuite.PatchManagement.Reboot.Timeout();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBoxAutoReboot.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAutoReboot
            // 
            this.groupBoxAutoReboot.Controls.Add(this.checkBoxEnableMaintWindow);
            this.groupBoxAutoReboot.Controls.Add(this.labelAnd);
            this.groupBoxAutoReboot.Controls.Add(this.timeoutMachineLocked);
            this.groupBoxAutoReboot.Controls.Add(this.timeoutNoOneLoggedIn);
            this.groupBoxAutoReboot.Controls.Add(this.timeWindowReboot);
            this.groupBoxAutoReboot.Controls.Add(this.timeoutUserNoResponse);
            this.groupBoxAutoReboot.Controls.Add(this.timeoutMaxTimeout);
            resources.ApplyResources(this.groupBoxAutoReboot, "groupBoxAutoReboot");
            this.groupBoxAutoReboot.Name = "groupBoxAutoReboot";
            this.groupBoxAutoReboot.TabStop = false;
            this.groupBoxAutoReboot.Leave += new System.EventHandler(this.groupBoxAutoReboot_Leave);
            // 
            // checkBoxEnableMaintWindow
            // 
            resources.ApplyResources(this.checkBoxEnableMaintWindow, "checkBoxEnableMaintWindow");
            this.checkBoxEnableMaintWindow.Name = "checkBoxEnableMaintWindow";
            this.checkBoxEnableMaintWindow.UseVisualStyleBackColor = true;
            this.checkBoxEnableMaintWindow.CheckedChanged += new System.EventHandler(this.checkBoxEnableMaintWindow_CheckedChanged);
            // 
            // labelAnd
            // 
            resources.ApplyResources(this.labelAnd, "labelAnd");
            this.labelAnd.Name = "labelAnd";
            // 
            // timeoutMachineLocked
            // 
            resources.ApplyResources(this.timeoutMachineLocked, "timeoutMachineLocked");
            this.timeoutMachineLocked.MaxInSeconds = 31536000;
            this.timeoutMachineLocked.MinInSeconds = 0;
            this.timeoutMachineLocked.Name = "timeoutMachineLocked";
            this.timeoutMachineLocked.Enter += new System.EventHandler(this.timeoutMachineLocked_Enter);
            this.timeoutMachineLocked.Leave += new System.EventHandler(this.timeoutMachineLocked_Leave);
            // 
            // timeoutNoOneLoggedIn
            // 
            resources.ApplyResources(this.timeoutNoOneLoggedIn, "timeoutNoOneLoggedIn");
            this.timeoutNoOneLoggedIn.MaxInSeconds = 31536000;
            this.timeoutNoOneLoggedIn.MinInSeconds = 0;
            this.timeoutNoOneLoggedIn.Name = "timeoutNoOneLoggedIn";
            this.timeoutNoOneLoggedIn.Enter += new System.EventHandler(this.timeoutNoOneLoggedIn_Enter);
            this.timeoutNoOneLoggedIn.Leave += new System.EventHandler(this.timeoutNoOneLoggedIn_Leave);
            // 
            // timeWindowReboot
            // 
            this.timeWindowReboot.DayOfMonthEndIndex = 0;
            this.timeWindowReboot.DayOfMonthStartIndex = 0;
            resources.ApplyResources(this.timeWindowReboot, "timeWindowReboot");
            this.timeWindowReboot.Name = "timeWindowReboot";
            // 
            // timeoutUserNoResponse
            // 
            resources.ApplyResources(this.timeoutUserNoResponse, "timeoutUserNoResponse");
            this.timeoutUserNoResponse.MaxInSeconds = 31536000;
            this.timeoutUserNoResponse.MinInSeconds = 0;
            this.timeoutUserNoResponse.Name = "timeoutUserNoResponse";
            this.timeoutUserNoResponse.Enter += new System.EventHandler(this.timeoutUserNoResponse_Enter);
            this.timeoutUserNoResponse.Leave += new System.EventHandler(this.timeoutUserNoResponse_Leave);
            // 
            // timeoutMaxTimeout
            // 
            resources.ApplyResources(this.timeoutMaxTimeout, "timeoutMaxTimeout");
            this.timeoutMaxTimeout.MaxInSeconds = 31536000;
            this.timeoutMaxTimeout.MinInSeconds = 0;
            this.timeoutMaxTimeout.Name = "timeoutMaxTimeout";
            this.timeoutMaxTimeout.Enter += new System.EventHandler(this.timeoutMaxTimeout_Enter);
            this.timeoutMaxTimeout.Leave += new System.EventHandler(this.timeoutMaxTimeout_Leave);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // AutoRebootPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxAutoReboot);
            this.Name = "AutoRebootPanel";
            this.groupBoxAutoReboot.ResumeLayout(false);
            this.groupBoxAutoReboot.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #endregion
    }
}
