/*
 * Edits the agent's maintenance-window settings: per-day time windows and an optional rule to
 * defer work until the machine is locked or logged off. OnLoad reads flags and values from
 * pm.agentBehavior, fills the list view, and mirrors each row into six dictionaries that share one
 * key: a day prefix, or the empty string for an all-days row. The Add and Remove buttons keep the
 * list view and those dictionaries in step, and Remove also deletes the row's keys from the store
 * at once. SaveSettings then writes every dictionary entry back under keys built from that same
 * prefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class MaintenanceWindowPanel : AgentBehaviorBasePanel
    {
        /// <summary>
        /// Day prefixes used both as dictionary keys and to build setting names: "maint" + prefix +
        /// "day" gives "maintSunday" … "maintSaturday". GetDaysofWeek also compares against them to
        /// pick the display text.
        /// </summary>
        private static readonly string[] days =
            {
                "Sun",
                "Mon",
                "Tues",
                "Wednes",
                "Thurs",
                "Fri",
                "Satur",
            };
        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("AgentBehavior.MaintenanceWindowNodeName");
            }
        }
        Label label23;
        Label label3;
        public ErrorProvider errorProvider;
        private IContainer components;
        private GroupBox groupBoxMachineState;
        internal CheckBox cbTimeSettings;
        private RadioButton rbLocked;
        internal CheckBox cbMachineState;
        private RadioButton rbLoggedOff;
        private Label labelDelay2;
        private Label labelDelay;
        public NumericUpDown numericUpDownDelay;
        private ListView listView1;
        private Button removeButton;
        Button Addbutton;
        private Label lblerror;
        /// <summary>
        /// End time worked out from the single start time and duration when the stored settings are
        /// in the unsuffixed format. PopulateListView sets it just before AddToStringPairs reads it
        /// for that same row.
        /// </summary>
        private string maintTodEndOld = string.Empty;
        //maintSettingsPerDay
        Dictionary<string, string> PairOfmaintTodStart = new Dictionary<string, string>();
        /// <summary>
        /// These six dictionaries, with PairOfmaintTodStart above, hold one entry per list row
        /// under the same key. Add and Remove always change all six together, so SaveSettings can
        /// emit a complete set of keys for each row.
        /// </summary>
        Dictionary<string, int> PairOfmaintDuration = new Dictionary<string, int>();
        Dictionary<string, bool> PairOfMaintDays = new Dictionary<string, bool>();
        Dictionary<string, int> PairOfmaintTomStart = new Dictionary<string, int>();
        Dictionary<string, int> PairOfmaintTomEnd = new Dictionary<string, int>();
        Dictionary<string, string> PairOfmaintTodEnd = new Dictionary<string, string>();
        private TimeWindow timeWindowMaintenance;

        /// <summary>
        /// label3 is created by the designer but is hidden as soon as the panel is built.
        /// </summary>
        public MaintenanceWindowPanel()
        {
            InitializeComponent();
            label3.Visible = false;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (MaintenanceWindowPanel));
            label23 = new Label();
            cbTimeSettings = new CheckBox();
            label3 = new Label();
            errorProvider = new ErrorProvider(components);
            groupBoxMachineState = new GroupBox();
            labelDelay2 = new Label();
            rbLocked = new RadioButton();
            labelDelay = new Label();
            rbLoggedOff = new RadioButton();
            numericUpDownDelay = new NumericUpDown();
            cbMachineState = new CheckBox();
            timeWindowMaintenance = new TimeWindow();
            Addbutton = new Button();
            removeButton = new Button();
            listView1 = new ListView();
            lblerror = new Label();
            ((ISupportInitialize) (errorProvider)).BeginInit();
            groupBoxMachineState.SuspendLayout();
            ((ISupportInitialize) (numericUpDownDelay)).BeginInit();
            SuspendLayout();
            resources.ApplyResources(label23, "label23");
            label23.Name = "label23";
            //
            // cbTimeSettings
            //
            resources.ApplyResources(cbTimeSettings, "cbTimeSettings");
            cbTimeSettings.Name = "cbTimeSettings";
            cbTimeSettings.UseVisualStyleBackColor = true;
            cbTimeSettings.CheckedChanged += new EventHandler(cbTimeSettings_CheckedChanged);
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            errorProvider.ContainerControl = this;
            resources.ApplyResources(errorProvider, "errorProvider");
            groupBoxMachineState.Controls.Add(labelDelay2);
            groupBoxMachineState.Controls.Add(rbLocked);
            groupBoxMachineState.Controls.Add(labelDelay);
            groupBoxMachineState.Controls.Add(rbLoggedOff);
            groupBoxMachineState.Controls.Add(numericUpDownDelay);
            resources.ApplyResources(groupBoxMachineState, "groupBoxMachineState");
            groupBoxMachineState.Name = "groupBoxMachineState";
            groupBoxMachineState.TabStop = false;
            resources.ApplyResources(labelDelay2, "labelDelay2");
            labelDelay2.Name = "labelDelay2";
            resources.ApplyResources(rbLocked, "rbLocked");
            rbLocked.Name = "rbLocked";
            rbLocked.TabStop = true;
            rbLocked.UseVisualStyleBackColor = true;
            //
            // labelDelay
            //
            resources.ApplyResources(labelDelay, "labelDelay");
            labelDelay.Name = "labelDelay";
            resources.ApplyResources(rbLoggedOff, "rbLoggedOff");
            rbLoggedOff.Name = "rbLoggedOff";
            rbLoggedOff.TabStop = true;
            rbLoggedOff.UseVisualStyleBackColor = true;
            resources.ApplyResources(numericUpDownDelay, "numericUpDownDelay");
            numericUpDownDelay.Minimum = new decimal(new int[] {1, 0, 0, 0});
            numericUpDownDelay.Name = "numericUpDownDelay";
            numericUpDownDelay.Value = new decimal(new int[] {5, 0, 0, 0});
            //
            // cbMachineState
            //
            resources.ApplyResources(cbMachineState, "cbMachineState");
            cbMachineState.Name = "cbMachineState";
            cbMachineState.UseVisualStyleBackColor = true;
            cbMachineState.CheckedChanged += new EventHandler(cbMachineState_CheckedChanged);
            timeWindowMaintenance.DayOfMonthEndIndex = 0;
            timeWindowMaintenance.DayOfMonthStartIndex = 0;
            resources.ApplyResources(timeWindowMaintenance, "timeWindowMaintenance");
            timeWindowMaintenance.Name = "timeWindowMaintenance";
            //
            // Addbutton
            //
            resources.ApplyResources(Addbutton, "Addbutton");
            Addbutton.Name = "Addbutton";
            Addbutton.UseVisualStyleBackColor = true;
            Addbutton.Click += new EventHandler(Addbutton_Click);
            //
            // removeButton
            //
            resources.ApplyResources(removeButton, "removeButton");
            removeButton.Name = "removeButton";
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += new EventHandler(removeButton_Click);
            //
            // listView1
            //
            listView1.HideSelection = false;
            resources.ApplyResources(listView1, "listView1");
            listView1.Name = "listView1";
            listView1.UseCompatibleStateImageBehavior = false;
            //
            // lblerror
            //
            resources.ApplyResources(lblerror, "lblerror");
            lblerror.Name = "lblerror";
            //
            // MaintenanceWindowPanel
            //
            resources.ApplyResources(this, "$this");
            Controls.Add(lblerror);
            Controls.Add(listView1);
            Controls.Add(removeButton);
            Controls.Add(Addbutton);
            Controls.Add(timeWindowMaintenance);
            Controls.Add(cbTimeSettings);
            Controls.Add(cbMachineState);
            Controls.Add(groupBoxMachineState);
            Controls.Add(label3);
            Controls.Add(label23);
            Name = "MaintenanceWindowPanel";
            Load += new EventHandler(MaintenanceWindowPanel_Load);
            Click += new EventHandler(MaintenanceWindowPanel_Click);
            ((ISupportInitialize) (errorProvider)).EndInit();
            groupBoxMachineState.ResumeLayout(false);
            groupBoxMachineState.PerformLayout();
            ((ISupportInitialize) (numericUpDownDelay)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Writes the panel state into the settings store. maintEnable is true when either checkbox
        /// is on. Per-row keys are written only while time settings are checked; when they are off,
        /// only maintTime=false is written and earlier per-day keys are left in place.
        /// </summary>
        public void SaveSettings()
        {
            pm.agentBehavior.AddPair("maintEnable", cbMachineState.Checked || cbTimeSettings.Checked);
            if (cbTimeSettings.Checked)
            {
                pm.agentBehavior.AddPair("maintTime", true);
                pm.agentBehavior.AddPair("newMaintSettings", true);
                // Each dictionary key becomes a suffix. For example, key "Tues" yields
                // "maintTuesday", "maintTodStartTues", "maintDurationTues" and so on, and the
                // all-days key "" yields "maintday" and the bare names.
                foreach (KeyValuePair<string, bool> pair in PairOfMaintDays)
                {
                    string day = "maint" + pair.Key + "day";
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
                foreach (KeyValuePair<string, string> pair in PairOfmaintTodStart)
                {
                    string day = "maintTodStart" + pair.Key;
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
                foreach (KeyValuePair<string, int> pair in PairOfmaintDuration)
                {
                    string day = "maintDuration" + pair.Key;
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
                foreach (KeyValuePair<string, string> pair in PairOfmaintTodEnd)
                {
                    string day = "maintTodEnd" + pair.Key;
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
                foreach (KeyValuePair<string, int> pair in PairOfmaintTomStart)
                {
                    string day = "maintTomStart" + pair.Key;
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
                foreach (KeyValuePair<string, int> pair in PairOfmaintTomEnd)
                {
                    string day = "maintTomEnd" + pair.Key;
                    pm.agentBehavior.AddPair(day, pair.Value);
                }
            }
            else
            {
                pm.agentBehavior.AddPair("maintTime", false);
            }

            // The deferral choice is stored as an enum name, which OnLoad parses back. The lock
            // delay is written only while deferral is enabled.
            if (cbMachineState.Checked == true)
            {
                pm.agentBehavior.AddPair("maintState", rbLocked.Checked ? RepairSettingsPanel.PossibleBeforeRepairActions.DeferTilMachineLocked.ToString() : RepairSettingsPanel.PossibleBeforeRepairActions.DeferTilLoggedOff.ToString());
                pm.agentBehavior.AddPair("maintAfterLockDelay", (int) numericUpDownDelay.Value);
            }
            else
            {
                pm.agentBehavior.AddPair("maintState", RepairSettingsPanel.PossibleBeforeRepairActions.JustBegin.ToString());
            }
        }
        /// <summary>
        /// Restores the panel from the settings store. Time settings come first, then the deferral
        /// state, then the delay, and the method always returns true.
        /// </summary>
        public override bool OnLoad()
        {
            // maintTime defaults to true, so older settings that have only maintEnable still turn
            // the time section on.
            cbTimeSettings.Checked = pm.agentBehavior.GetBool("maintEnable", false) && pm.agentBehavior.GetBool("maintTime", true);
            if (cbTimeSettings.Checked == true)
            {
                // Resets the editor to a 00:00 start with a 60-minute duration before the stored
                // day flags and day-of-month range are applied to it.
                timeWindowMaintenance.SetTime("00:00", 60);
                timeWindowMaintenance.SetDaysOfWeek(pm.agentBehavior.GetBool("maintSunday", false), pm.agentBehavior.GetBool("maintMonday", false), pm.agentBehavior.GetBool("maintTuesday", false), pm.agentBehavior.GetBool("maintWednesday", false), pm.agentBehavior.GetBool("maintThursday", false), pm.agentBehavior.GetBool("maintFriday", false), pm.agentBehavior.GetBool("maintSaturday", false));
                timeWindowMaintenance.SetMonth(pm.agentBehavior.GetIntValue("maintTomStart", 0), pm.agentBehavior.GetIntValue("maintTomEnd", 0));
                try
                {
                    // Any failure while building rows is shown to the user as a stack trace rather
                    // than stopping the load.
                    PopulateListViewControl(pm.agentBehavior);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace);
                }
            }
            else
            {
                timeWindowMaintenance.DayOfMonthStartIndex = 0;
                timeWindowMaintenance.DayOfMonthEndIndex = 0;
            }
            // The list buttons and the time editor are enabled only when the checkbox is both
            // checked and enabled.
            EnableControlsButtons(cbTimeSettings.Checked && cbTimeSettings.Enabled);
            timeWindowMaintenance.EnableControls(cbTimeSettings.Checked && cbTimeSettings.Enabled);
            timeWindowMaintenance.SetCustomControlStatus();
            // Called directly because setting Checked above does not change cbMachineState, so the
            // group box must be synced by hand.
            cbMachineState_CheckedChanged(null, null);

            RepairSettingsPanel.PossibleBeforeRepairActions beforeAction = RepairSettingsPanel.PossibleBeforeRepairActions.JustBegin;
            // A missing or unknown maintState makes Enum.Parse throw. The empty catch then leaves
            // JustBegin, which unchecks deferral in the switch below.
            string action = pm.agentBehavior.GetValue("maintState");
            try
            {
                beforeAction = (RepairSettingsPanel.PossibleBeforeRepairActions) Enum.Parse(typeof (RepairSettingsPanel.PossibleBeforeRepairActions), action);
            }
            catch
            {}

            switch (beforeAction)
            {
                case RepairSettingsPanel.PossibleBeforeRepairActions.DeferTilMachineLocked:
                    cbMachineState.Checked = true;
                    rbLocked.Checked = true;
                    break;
                case RepairSettingsPanel.PossibleBeforeRepairActions.DeferTilLoggedOff:
                    cbMachineState.Checked = true;
                    rbLoggedOff.Checked = true;
                    break;
                default:
                    cbMachineState.Checked = false;
                    break;
            }
            // NumericUpDown throws when the value is outside its range, and the designer sets the
            // minimum to 1. A stored 0, for example, falls back to 5.
            try
            {
                numericUpDownDelay.Value = pm.agentBehavior.GetIntValue("maintAfterLockDelay", 5);
            }
            catch
            {
                numericUpDownDelay.Value = 5;
            }
            return true;
        }
        private void EnableControlsButtons(bool enable)
        {
            listView1.Enabled = enable;
            Addbutton.Enabled = enable;
            removeButton.Enabled = enable;
        }
        /// <summary>
        /// Turns a row's stored day-of-month range into display text. For example, start "8" and
        /// end "14" gives the second-week label, "0"/"0" gives the any-day label, and "3"/"9" gives
        /// the custom label plus "(3 - 9)". The comparisons are exact string matches.
        /// </summary>
        public string GetDaysOfMonth(AgentBehavior t, string day)
        {
            string startTom = "maintTomStart" + day;
            string endTom = "maintTomEnd" + day;

            // Settings written without newMaintSettings keep a single unsuffixed range that
            // applies to every row.
            if (t.GetBool("newMaintSettings") == false)
            {
                startTom = "maintTomStart";
                endTom = "maintTomEnd";
            }
            if (t.GetValue(startTom) == "1" && t.GetValue(endTom) == "7")
                return PatchResources.GetString("ListItem.Items.DaysOfWeek1");
            else if (t.GetValue(startTom) == "8" && t.GetValue(endTom) == "14")
                return PatchResources.GetString("ListItem.Items.DaysOfWeek2");
            else if (t.GetValue(startTom) == "15" && t.GetValue(endTom) == "21")
                return PatchResources.GetString("ListItem.Items.DaysOfWeek3");
            else if (t.GetValue(startTom) == "22" && t.GetValue(endTom) == "28")
                return PatchResources.GetString("ListItem.Items.DaysOfWeek4");
            else if (t.GetValue(startTom) == "0" && t.GetValue(endTom) == "0")
                return PatchResources.GetString("ListItem.Items.DaysOfWeekAny");
            else
                return PatchResources.GetString("ListItem.Items.DaysOfWeekCustom") + "(" + t.GetValue(startTom) + " - " + t.GetValue(endTom) + ")";
        }
        /// <summary>
        /// Adds one row for each day whose flag is set, in Sunday-to-Saturday order, then a row
        /// keyed by the empty string when maintday is set. maintday is the flag SaveSettings writes
        /// for an all-days row.
        /// </summary>
        private void PopulateListViewControl(AgentBehavior agentBehavior)
        {
            if (pm.agentBehavior.GetBool("maintSunday", false))
            {
                string name = days[0].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintMonday", false))
            {
                string name = days[1].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintTuesday", false))
            {
                string name = days[2].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintWednesday", false))
            {
                string name = days[3].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintThursday", false))
            {
                string name = days[4].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintFriday", false))
            {
                string name = days[5].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintSaturday", false))
            {
                string name = days[6].ToString();
                PopulateListView(agentBehavior, name);
            }
            if (pm.agentBehavior.GetBool("maintday", false))
            {
                string name = string.Empty;
                PopulateListView(agentBehavior, name);
            }
        }
        /// <summary>
        /// Builds one list row from the store. The item's own text stays empty, so the added
        /// subitems fill the day, time window and day-of-month columns in that order.
        /// </summary>
        private void PopulateListView(AgentBehavior agentBehavior, string name)
        {
            ListViewItem item = new ListViewItem();
            item.Name = name;
            item.Checked = false;
            if (name == string.Empty)
            {
                item.SubItems.Add(PatchResources.GetString("ListItem.Items.All"));
            }
            else
            {
                item.SubItems.Add(GetDaysofWeek(name));
            }

            string cycleStartTime = agentBehavior.GetValue("maintTodStart" + name);
            string cycleEndTime = agentBehavior.GetValue("maintTodEnd" + name);

            // In the unsuffixed format there is no stored end time. It is derived from
            // maintTodStart and maintDuration (default 60) and kept in maintTodEndOld for
            // AddToStringPairs.
            if (agentBehavior.GetBool("newMaintSettings") == false)
            {
                cycleStartTime = agentBehavior.GetValue("maintTodStart");
                int duration = agentBehavior.GetIntValue("maintDuration", 60);
                cycleEndTime = CalculateEndTimeFromDuration(cycleStartTime, duration);
                maintTodEndOld = cycleEndTime;
            }
            // The time column is added only when both times are present, so a row missing one has
            // its day-of-month text shift into the time column.
            if (!string.IsNullOrEmpty(cycleStartTime) && !string.IsNullOrEmpty(cycleEndTime))
            {
                item.SubItems.Add(Convert.ToDateTime(cycleStartTime).ToString("hh:mm  tt") + "  -  " + Convert.ToDateTime(cycleEndTime).ToString("hh:mm  tt"));
            }

            item.SubItems.Add(GetDaysOfMonth(agentBehavior, name));

            listView1.Items.Add(item);
            // Must run after the end time above is computed, because the unsuffixed branch of
            // AddToStringPairs copies maintTodEndOld.
            AddToStringPairs(name, agentBehavior);
        }
        /// <summary>
        /// Returns localized text for a day prefix, or an empty string when the name matches none
        /// of them, including the all-days key.
        /// </summary>
        private string GetDaysofWeek(string name)
        {
            string daysofWeek = string.Empty;
            if (name == days[0])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Sun");
            }
            if (name == days[1])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Mon");
            }
            if (name == days[2])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Tues");
            }
            if (name == days[3])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Wed");
            }
            if (name == days[4])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Thurs");
            }
            if (name == days[5])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Fri");
            }
            if (name == days[6])
            {
                daysofWeek = PatchResources.GetString("ListItem.Items.Days.Sat");
            }
            return daysofWeek;
        }
        /// <summary>
        /// Adds a duration in minutes to a start time and keeps only the time of day. For example,
        /// "22:30" with 120 gives 1350 + 120 = 1470 minutes, that is 1 day 0:30, which returns
        /// "0:30".
        /// </summary>
        public string CalculateEndTimeFromDuration(string stime, int duration)
        {
            DateTime dt = Convert.ToDateTime(stime);
            int timeOfDay = dt.Hour * 60 + dt.Minute;
            int endtime = timeOfDay + duration;
            TimeSpan t = TimeSpan.FromMinutes(endtime);
            int hour = t.Hours;
            int min = t.Minutes;
            // The parts are not zero-padded, so 08:00 plus 65 minutes returns "9:5".
            string endmin = string.Format("{0}:{1}", hour, min);
            return endmin;
        }

        /// <summary>
        /// Mirrors a loaded row into the dictionaries. Suffixed keys are read when newMaintSettings
        /// is true and the row is not yet present. Otherwise the unsuffixed keys and maintTodEndOld
        /// are used, giving every row the same window.
        /// </summary>
        private void AddToStringPairs(string name, AgentBehavior agentBehavior)
        {
            if (!PairOfMaintDays.ContainsKey(name) && agentBehavior.GetBool("newMaintSettings") == true)
            {
                PairOfmaintTodStart.Add(name, agentBehavior.GetValue("maintTodStart" + name));
                PairOfmaintDuration.Add(name, agentBehavior.GetIntValue("maintDuration" + name, 60));
                PairOfMaintDays.Add(name, true);
                PairOfmaintTomStart.Add(name, agentBehavior.GetIntValue("maintTomStart" + name, 0));
                PairOfmaintTomEnd.Add(name, agentBehavior.GetIntValue("maintTomEnd" + name, 0));
                PairOfmaintTodEnd.Add(name, agentBehavior.GetValue("maintTodEnd" + name));
            }
            else
            {
                PairOfmaintTodStart.Add(name, agentBehavior.GetValue("maintTodStart"));
                PairOfmaintDuration.Add(name, agentBehavior.GetIntValue("maintDuration", 60));
                PairOfMaintDays.Add(name, true);
                PairOfmaintTomStart.Add(name, agentBehavior.GetIntValue("maintTomStart", 0));
                PairOfmaintTomEnd.Add(name, agentBehavior.GetIntValue("maintTomEnd", 0));
                PairOfmaintTodEnd.Add(name, maintTodEndOld);
            }
        }
        /// <summary>
        /// Validates the time editor only when time settings are on and no rows exist yet. With
        /// rows present, those rows are taken as the configuration.
        /// </summary>
        internal override bool ValidateInput()
        {
            if (cbTimeSettings.Checked && listView1.Items.Count == 0)
            {
                return timeWindowMaintenance.ValidateInput();
            }
            return true;
        }

        /// <summary>
        /// Sets up a detail view with checkboxes used to mark rows for removal. The first column
        /// shows the empty item text next to the checkbox, and the other three take the subitems
        /// that the row builders add in this order.
        /// </summary>
        private void MaintenanceWindowPanel_Load(object sender, EventArgs e)
        {
            listView1.View = View.Details;
            listView1.LabelEdit = true;
            listView1.AllowColumnReorder = true;
            listView1.CheckBoxes = true;
            listView1.FullRowSelect = true;
            listView1.Scrollable = true;
            listView1.Columns.Add(PatchResources.GetString("ListItem.Items"), 50, HorizontalAlignment.Left);
            listView1.Columns.Add(PatchResources.GetString("ListItem.DaysOfWeek"), 100, HorizontalAlignment.Left);
            listView1.Columns.Add(PatchResources.GetString("ListItem.TimeWindow"), 150, HorizontalAlignment.Left);
            listView1.Columns.Add(PatchResources.GetString("ListItem.DaysofMonth"), 200, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Enables the lock/log-off group only when deferral is checked and enabled. It also
        /// defaults to logged-off when neither option is chosen, so a saved state always has a
        /// choice.
        /// </summary>
        private void cbMachineState_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = cbMachineState.Checked && cbMachineState.Enabled;
            groupBoxMachineState.Enabled = enable;
            if (enable && rbLocked.Checked == false && rbLoggedOff.Checked == false)
            {
                rbLoggedOff.Checked = true;
            }
        }

        /// <summary>
        /// Enables or disables the time editor and the list controls together as the time-settings
        /// checkbox changes.
        /// </summary>
        private void cbTimeSettings_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = cbTimeSettings.Checked && cbTimeSettings.Enabled;
            timeWindowMaintenance.EnableControls(enable);
            listView1.Enabled = enable;
            Addbutton.Enabled = enable;
            removeButton.Enabled = enable;
        }

        /// <summary>
        /// Creates rows from the editor's current selection. New rows are collected first and added
        /// to the list at the end, and any rejected day leaves the error label visible.
        /// </summary>
        private void Addbutton_Click(object sender, EventArgs e)
        {
            lblerror.Visible = false;
            List<ListViewItem> listofItems  = new List<ListViewItem>();
            // Days are added Monday through Saturday and then Sunday. Each one can be rejected on
            // its own by AddToDictionaryPairs while the others still go in.
            if (!timeWindowMaintenance.AllSelected)
            {
                if (timeWindowMaintenance.MondaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[1]);
                }
                if (timeWindowMaintenance.TuesdaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[2]);
                }
                if (timeWindowMaintenance.WednesdaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[3]);
                }
                if (timeWindowMaintenance.ThursdaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[4]);
                }
                if (timeWindowMaintenance.FridaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[5]);
                }
                if (timeWindowMaintenance.SaturdaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[6]);
                }
                if (timeWindowMaintenance.SundaySelected)
                {
                    AddItemToDictionaryAndListView(listofItems, days[0]);
                }
            }
            else
            {
                // An all-days row is allowed only into an empty list. For example, with a "Mon"
                // row present, choosing all shows the all-selected error and adds nothing.
                if (listView1.Items.Count == 0)
                {
                    AddItemToDictionaryAndListView(listofItems, string.Empty);
                }
                else
                {
                    lblerror.Visible = true;
                    errorProvider.SetError(lblerror, PatchResources.GetString("Error.InvalidDayAllSelected"));
                }
            }
            foreach (ListViewItem item in listofItems)
            {
                listView1.Items.AddRange(new ListViewItem[] { item });
            }
        }
        /// <summary>
        /// Records the entry in the dictionaries first and builds a row only if that succeeds, so
        /// the list and the dictionaries stay matched.
        /// </summary>
        private void AddItemToDictionaryAndListView(List<ListViewItem> listofItems, string name)
        {
            ListViewItem item = new ListViewItem();
            item.Name = name;
            if (AddToDictionaryPairs(item.Name, timeWindowMaintenance))
            {
                AddItemsToListViewControl(item.Name, listofItems, item);
            }
        }
        /// <summary>
        /// Builds the row text from the editor's current values, using the same column order and
        /// 12-hour "hh:mm  tt" format as rows loaded from the store.
        /// </summary>
        private void AddItemsToListViewControl(string name, List<ListViewItem> listofItems, ListViewItem item)
        {
            item.Checked = false;
            if (name == string.Empty)
            {
                item.SubItems.Add(PatchResources.GetString("ListItem.Items.All"));
            }
            else
            {
                item.SubItems.Add(GetDaysofWeek(name));
            }
            item.SubItems.Add(timeWindowMaintenance.dateTimeStartTime.Value.ToString("hh:mm  tt") + "  -  " + timeWindowMaintenance.dateTimeStopTime.Value.ToString("hh:mm  tt"));
            item.SubItems.Add(timeWindowMaintenance.DaysOfMonth);
            listofItems.Add(item);
        }
        /// <summary>
        /// Stores the editor's start, duration, day-of-month range and end for one key and returns
        /// true. It refuses a key that is already present, and refuses every key while an all-days
        /// ("") entry exists, showing the invalid-day error instead.
        /// </summary>
        private bool AddToDictionaryPairs(string name, TimeWindow timeWindowMaintenance)
        {
            if (!PairOfMaintDays.ContainsKey(name) && !PairOfMaintDays.ContainsKey(string.Empty))
            {
                PairOfmaintTodStart.Add(name, timeWindowMaintenance.StartTimeStr);
                PairOfmaintDuration.Add(name, timeWindowMaintenance.TimeDuration);
                PairOfMaintDays.Add(name, true);
                PairOfmaintTomStart.Add(name, timeWindowMaintenance.DayOfMonthStartIndex);
                PairOfmaintTomEnd.Add(name, timeWindowMaintenance.DayOfMonthEndIndex);
                PairOfmaintTodEnd.Add(name, timeWindowMaintenance.EndTime);
                return true;
            }
            lblerror.Visible = true;
            errorProvider.SetError(lblerror, PatchResources.GetString("Error.InvalidDay"));
            return false;
        }

        /// <summary>
        /// Removes every checked row from the list, the dictionaries and the settings store. Store
        /// changes therefore take effect before SaveSettings runs.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (listView1.Items.Count > 0)
            {
                foreach (ListViewItem item in listView1.CheckedItems)
                {                    
                    listView1.Items.Remove(item);
                    RemoveFromDictionaryPairs(item);
                    RemoveFromAgentBehavior(item.Name, pm.agentBehavior);
                }
            }
        }
        private void RemoveFromDictionaryPairs(ListViewItem x)
        {
            PairOfmaintTodStart.Remove(x.Name);
            PairOfmaintDuration.Remove(x.Name);
            PairOfMaintDays.Remove(x.Name);
            PairOfmaintTomStart.Remove(x.Name);
            PairOfmaintTomEnd.Remove(x.Name);
            PairOfmaintTodEnd.Remove(x.Name);
        }
        /// <summary>
        /// Deletes the per-row keys from the store. For the all-days key "" these are the bare
        /// names, such as maintDuration and maintday, which are also the names the unsuffixed
        /// format reads.
        /// </summary>
        private void RemoveFromAgentBehavior(string name, AgentBehavior agentBehavior)
        {
            agentBehavior.RemovePair("maintDuration" + name);
            agentBehavior.RemovePair("maint" + name + "day");
            agentBehavior.RemovePair("maintTodEnd" + name);
            agentBehavior.RemovePair("maintTodStart" + name);
            agentBehavior.RemovePair("maintTomEnd" + name);
            agentBehavior.RemovePair("maintTomStart" + name);
        }

        /// <summary>
        /// Clicking the panel background hides the error label, though the message set on the error
        /// provider stays as it was.
        /// </summary>
        private void MaintenanceWindowPanel_Click(object sender, EventArgs e)
        {
            lblerror.Visible = false;
        }
    }
}
