/*
 * Shows a periodic reminder dialog when gather-history data looks stale. Go replaces any previous
 * instance with a new one, unless the user lacks patch edit rights; the form is created hidden.
 * Its own timer, which starts enabled, drives everything. A tick stops if the dialog is open or
 * the process name contains "nunit", and otherwise proceeds at most once per hour. It then checks
 * rights, the warn-days setting and the last task run date, lists matching trend tasks and shows
 * the dialog modally. ShowNowForUnitTest shortens the timer interval and clears the hourly wait.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using VIBlend.WinForms.Controls;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class WarnIfGatherHistoryNotScheduledForm : StyledForm.StyledForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;
        private Button buttonWarnLater;
        private Button buttonDownloadUpdates;
        /// <summary>
        /// MinValue lets the first tick that reaches the hourly check go straight on to the other
        /// checks.
        /// </summary>
        private DateTime _nextWarnTime = DateTime.MinValue;
        /// <summary>
        /// The single live instance. Go and ShowNowForUnitTest replace or create it, and timer_Tick
        /// reads the form, label and checkbox through it.
        /// </summary>
        static WarnIfGatherHistoryNotScheduledForm _currentInstance = null;
        private CheckBox checkBoxDontRemindMe;
        private TextBox labelTimeSinceUpdate;

        public static void Go()
        {
            if (null != _currentInstance)
            {
                if ((_currentInstance.Visible))
                {
                    _currentInstance.Close();
                }
                // Disposing the form disposes `components`, which owns the timer, so the old
                // instance's timer stops ticking.
                _currentInstance.Dispose();
                _currentInstance = null;
            }

            if (!PatchForm.HasPatchEditRightPublic)
            {
                CyviVia.ManagementSuite.Database.RollingLog.Log("Information: No gather history warning check.  User does not have patch edit public rights");
                return;
            }

            // Only constructs the form; nothing shows it until a timer tick passes every check.
            _currentInstance = new WarnIfGatherHistoryNotScheduledForm();
        }

        /// <summary>
        /// With true, it creates an instance if needed, caps the interval at 3000 ms and clears the
        /// hourly wait, so the next tick runs the remaining checks within three seconds. With
        /// false, it calls Go, which rebuilds the instance with the default interval, or removes it
        /// when the user lacks rights.
        /// </summary>
        public static void ShowNowForUnitTest(bool bTurnOn)
        {
            if (bTurnOn)
            {
                if (null == _currentInstance)
                {
                    _currentInstance = new WarnIfGatherHistoryNotScheduledForm();
                }
                if (_currentInstance.timer.Interval > 3000)
                {
                    _currentInstance.timer.Interval = 3000;
                }
                _currentInstance._nextWarnTime = DateTime.MinValue;
            }
            else
            {
                WarnIfGatherHistoryNotScheduledForm.Go();
            }

        }

        public WarnIfGatherHistoryNotScheduledForm()
        {
            // Any exception from building the form is only logged, so the instance may be only
            // partly set up.
            try
            {
                InitializeComponent();
                this.FixedSized = true;
                this.NoResizeOnLoad = true;
            }
            catch (Exception e)
            {
                RollingLog.Log(e.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created inside `components` and enabled with a 180000 ms (three-minute)
        /// interval, so ticking starts as soon as the form exists. "Warn later" returns Retry and
        /// is the cancel button; "download updates" returns OK, is the accept button and also has a
        /// Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarnIfGatherHistoryNotScheduledForm));
            this.buttonWarnLater = new Button();
            this.buttonDownloadUpdates = new Button();
            this.timer = new Timer(this.components);
            this.checkBoxDontRemindMe = new CheckBox();
            this.labelTimeSinceUpdate = new TextBox();
            this.SuspendLayout();
            
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013_DARKBLUE;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013_DARKBLUE;
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013_DARKBLUE;

            // 
            // buttonWarnLater
            // 
            this.buttonWarnLater.DialogResult = System.Windows.Forms.DialogResult.Retry;
            resources.ApplyResources(this.buttonWarnLater, "buttonWarnLater");
            this.buttonWarnLater.Name = "buttonWarnLater";
            // 
            // buttonDownloadUpdates
            // 
            this.buttonDownloadUpdates.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonDownloadUpdates, "buttonDownloadUpdates");
            this.buttonDownloadUpdates.Name = "buttonDownloadUpdates";
            this.buttonDownloadUpdates.Click += new System.EventHandler(this.buttonDownloadUpdates_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 180000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            resources.ApplyResources(this.checkBoxDontRemindMe, "checkBoxDontRemindMe");
            this.checkBoxDontRemindMe.ForeColor = System.Drawing.SystemColors.WindowText;
            this.checkBoxDontRemindMe.Name = "checkBoxDontRemindMe";
            this.checkBoxDontRemindMe.UseVisualStyleBackColor = true;

            // 
            // labelTimeSinceUpdate
            // 
            resources.ApplyResources(this.labelTimeSinceUpdate, "labelTimeSinceUpdate");
            this.labelTimeSinceUpdate.Name = "labelTimeSinceUpdate";
            this.labelTimeSinceUpdate.ReadOnly = true;

            // 
            // WarnIfGatherHistoryNotScheduledForm
            // 
            this.AcceptButton = this.buttonDownloadUpdates;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonWarnLater;
            this.Controls.Add(this.labelTimeSinceUpdate);
            this.Controls.Add(this.checkBoxDontRemindMe);
            this.Controls.Add(this.buttonDownloadUpdates);
            this.Controls.Add(this.buttonWarnLater);
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.Name = "WarnIfGatherHistoryNotScheduledForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013_DARKBLUE;
            this.Controls.SetChildIndex(this.buttonWarnLater, 0);
            this.Controls.SetChildIndex(this.buttonDownloadUpdates, 0);
            this.Controls.SetChildIndex(this.checkBoxDontRemindMe, 0);
            this.Controls.SetChildIndex(this.labelTimeSinceUpdate, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Skips ticks while the dialog is already showing.
            if ((_currentInstance.Visible))
                return;

            if (Process.GetCurrentProcess().ProcessName.ToLower().Contains("nunit"))
                return;

            if (DateTime.Now >= _nextWarnTime)
            {
                // Set before the rights and settings checks below, so a tick that returns early on
                // them still waits a full hour before checking again.
                _nextWarnTime = DateTime.Now + new TimeSpan(1, 0, 0);

                // Make sure the main form is loaded.
                if (null != Global.MainForm && null != Global.MainForm.User && !ResolutionFactory.CheckRights(DALSALORRights.AgentConfigPublic, default(DALSALORRights)))
                    return;
                
                int daysSinceLastPatchUpdate = GlobalBiz.ShouldWarnForOldGatherHistoryData;
                // Zero means warnings are switched off; the "don't remind me" checkbox sets this
                // value.
                if(0 == daysSinceLastPatchUpdate)
                    return;

                DateTime lastExecutedTask = PatchSettings.GetDateValue("LastExecutedTasks");
                // The data counts as stale after the configured days plus three hours. For
                // example, 7 days gives 7*24+3 = 171 hours since the last executed task.
                if(DateTime.Now - lastExecutedTask < new TimeSpan(daysSinceLastPatchUpdate * 24 + 3, 0, 0))
                    return;

                // Loads tasks whose EXE_UNC equals the given executable name. Only those whose
                // parameter string contains "/trend=" are listed in the message.
                System.Collections.Generic.List<Exportable> tasks = Exportable.LoadFromDBByFilter(typeof(ETask), DBLoadSaveLevel.DBLoadSaveIgnore, "x.EXE_UNC = ?", "vaminer.exe");
                System.Collections.Generic.List<string> relevantTasks = new System.Collections.Generic.List<string>();

                foreach(ETask task in tasks)
                {
                    if(task.taskConfig.Cfg_Params_AsString.Contains("/trend="))
                    {
                        relevantTasks.Add(task.Name);
                    }
                }

                DialogResult result = DialogResult.Retry;

                // Paused while the modal dialog is open and restarted after it closes.
                timer.Stop();

                string stLastUpdate = PatchResources.GetString("GatherHistory.HasNotRun");

                if (lastExecutedTask > DateTime.MinValue)
                    stLastUpdate = lastExecutedTask.ToString();

                string stTasks = "";

                // Each task name is indented by five spaces and ends with CRLF. With no tasks, a
                // single indented "none found" line is used.
                if (relevantTasks.Count == 0)
                {
                    stTasks = "     " + PatchResources.GetString("GatherHistory.NoTasksFound");
                }
                else
                {
                    foreach (string task in relevantTasks)
                    {
                        stTasks += "     " + task + "\r\n";
                    }
                }
                // Format arguments: {0} the last-run date or its placeholder, {1} the task lines,
                // {2} the warn-days setting.
                _currentInstance.labelTimeSinceUpdate.Text = String.Format(PatchResources.GetString("GatherHistory.Message"), stLastUpdate, stTasks, daysSinceLastPatchUpdate);
                result = _currentInstance.ShowDialog(PatchForm.CurrentInstance);
                // Turning the setting to 0 makes later ticks stop at the zero check above.
                if (_currentInstance.checkBoxDontRemindMe.Checked)
                    GlobalBiz.ShouldWarnForOldGatherHistoryData = 0;
                // Restarts the hour from when the dialog was dismissed, not from when the check
                // began.
                _nextWarnTime = DateTime.Now + new TimeSpan(1, 0, 0);
                switch(result)
                {
                    // OK opens the trend settings dialog and runs its deferred action only if that
                    // dialog also returns OK. Retry just waits for the next hourly check.
                    case DialogResult.OK:

                        TrendInfoform tif = new TrendInfoform();
                        if (System.Windows.Forms.DialogResult.OK == tif.ShowDialog(PatchForm.CurrentInstance))
                            tif.PerformDeferredAction();
                        break;

                    case DialogResult.Retry:
                        break;
                }

                timer.Start();
            }

            return;
        }

        /// <summary>
        /// Runs on the button click, before the dialog closes with OK and the tick then handles
        /// that result.
        /// </summary>
        private void buttonDownloadUpdates_Click(object sender, EventArgs e)
        {
            TrendInfoform.Go(this);
        }
    }

}
