/*
 * Implements a Windows Forms user control for editing a recurring time window: a start and stop
 * time, a set of weekdays, and a day-of-month range. Callers fill it with SetTime, SetDaysOfWeek
 * and SetMonth, or with RestoreDefaults. They read it back through StartTimeStr, TimeDuration, the
 * per-day flags, the combo index properties and the formatted summary strings. Event handlers keep
 * the controls consistent with each other: the All box with the seven day boxes, the week radio
 * buttons with the two day-of-month combos, and the next-day label with the two pickers. All the
 * handlers that cascade share one re-entrancy flag.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class TimeWindow : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Re-entrancy guard shared by every cascading handler. While it is set, changes a handler
        /// makes to other controls raise their events, but those handlers return at once. For
        /// example, cbAll setting seven day boxes does not run cbDayOfWeek_CheckedChanged seven
        /// times.
        /// </summary>
        private bool inTimeOfDayChangeEvent;

        public string GroupText
        {
            set
            {
                this.groupBoxWindow.Text = value;
            }
        }

        /// <summary>
        /// Most Time Of Days (ie: "Installations: ") want to show the Days of the Month, but
        /// Reboot Time of Days might not want to have these options.
        /// </summary>
        public bool ShowDaysOfMonth
        {
            set
            {
                // Hiding alone is not enough, because the controls are disabled as well; the
                // control and its group box are then shrunk to the layout that has no day-of-month
                // section.
                this.labelDaysOfMonth.Enabled = value;
                this.labelDaysOfMonthLine.Enabled = value;
                this.rbAny.Enabled = value;
                this.rbFirstWeek.Enabled = value;
                this.rbSecondWeek.Enabled = value;
                this.rbThirdWeek.Enabled = value;
                this.rbFourthWeek.Enabled = value;
                this.rbCustom.Enabled = value;
                this.labelBeginningDayOfMonth.Enabled = value;
                this.comboDayOfMonthStart.Enabled = value;
                this.comboDayOfMonthEnd.Enabled = value;

                this.labelDaysOfMonth.Visible = value;
                this.labelDaysOfMonthLine.Visible = value;
                this.rbAny.Visible = value;
                this.rbFirstWeek.Visible = value;
                this.rbSecondWeek.Visible = value;
                this.rbThirdWeek.Visible = value;
                this.rbFourthWeek.Visible = value;
                this.rbCustom.Visible = value;
                this.labelBeginningDayOfMonth.Visible = value;
                this.comboDayOfMonthStart.Visible = value;
                this.comboDayOfMonthEnd.Visible = value;

                groupBoxWindow.Height = value ? 270 : 157;
                this.Height = value ? 273 : 160;
                this.groupBoxWindow.Location = new Point(3, 2);
            }
        }

        public string StartTimeStr
        {
            get
            {
                DateTime time = this.dateTimeStartTime.Value;
                // Neither part is zero-padded, so 9:05 comes out as "9:5". SetTime parses each
                // part with int.TryParse, so the value still round-trips.
                return string.Format("{0}:{1}", time.Hour, time.Minute);
            }
        }

        public string EndTime
        {
            get
            {
                DateTime time = this.dateTimeStopTime.Value;
                return string.Format("{0}:{1}", time.Hour, time.Minute);
            }
        }

        public int TimeDuration
        {
            get
            {
                // A stop time at or before the start time is treated as the next day. Example:
                // start 22:00 and stop 02:00 gives stop + 24h - start = 240 minutes. Equal times
                // give 1440, a full day.
                DateTime start = this.dateTimeStartTime.Value;
                DateTime end = this.dateTimeStopTime.Value;
                if (start >= end)
                {
                    end += TimeSpan.FromHours(24);
                }
                return (int)(end - start).TotalMinutes;
            }
        }

        public int DayOfMonthStartIndex
        {
            get { return this.comboDayOfMonthStart.SelectedIndex; }
            // Anything outside 0..31, the index range of the 32 combo items, falls back to index 0
            // instead of being passed to the combo.
            set { if (value < 0 || value > 31) this.comboDayOfMonthStart.SelectedIndex = 0; else this.comboDayOfMonthStart.SelectedIndex = value; }
        }
        public int DayOfMonthEndIndex
        {
            get { return this.comboDayOfMonthEnd.SelectedIndex; }
            set { if (value < 0 || value > 31) this.comboDayOfMonthEnd.SelectedIndex = 0; else this.comboDayOfMonthEnd.SelectedIndex = value; }
        }

        #region These properties are used when reading/saving from the diskimage
        public bool SundaySelected { get { return this.cbSunday.Checked; } }
        public bool MondaySelected { get { return this.cbMonday.Checked; } }
        public bool TuesdaySelected { get { return this.cbTuesday.Checked; } }
        public bool WednesdaySelected { get { return this.cbWednesday.Checked; } }
        public bool ThursdaySelected { get { return this.cbThursday.Checked; } }
        public bool FridaySelected { get { return this.cbFriday.Checked; } }
        public bool SaturdaySelected { get { return this.cbSaturday.Checked; } }
        /// <summary>
        /// True when none of the seven day boxes is checked. It reads the boxes directly, so cbAll
        /// plays no part.
        /// </summary>
        public bool NoDaysSelected { get { return !(this.SundaySelected || this.MondaySelected || this.TuesdaySelected || this.WednesdaySelected || this.ThursdaySelected || this.FridaySelected || this.SaturdaySelected); } }
        public bool AllSelected { get { return this.cbAll.Checked; } }
        #endregion

        public TimeWindow()
        {
            InitializeComponent();
        }

        public void SetDaysOfWeek(bool Sunday, bool Monday, bool Tuesday, bool Wednesday, bool Thursday, bool Friday, bool Saturday)
        {
            this.cbSunday.Checked = Sunday;
            this.cbMonday.Checked = Monday;
            this.cbTuesday.Checked = Tuesday;
            this.cbWednesday.Checked = Wednesday;
            this.cbThursday.Checked = Thursday;
            this.cbFriday.Checked = Friday;
            this.cbSaturday.Checked = Saturday;
        }

        public void SetTime(string StartTimeStr, int Duration)
        {
            // Defaults of 0 stay in place when the string has no colon or a part fails to parse. A
            // null string throws inside the try and is swallowed, which yields a start of 00:00.
            int hour = 0, minute = 0;
            int nDuration = Duration;
            try
            {
                string[] starttime = StartTimeStr.Split(':');
                if (starttime.Length >= 2)
                {
                    int.TryParse(starttime[0], out hour);
                    int.TryParse(starttime[1], out minute);
                }
            }
            catch { }

            // Both pickers are put on the same fixed date, so only their times of day matter when
            // TimeDuration and SayTheNextDayIfNecessary compare them.
            DateTime startTime = new DateTime(2000, 1, 1, hour, minute, 0);
            DateTime endTime = startTime + new TimeSpan(0, nDuration, 0);

            // set up start and end times knowing the start times and duration values
            this.dateTimeStartTime.Value = startTime;
            // The end keeps only its time of day, moved back onto the start's date. Example:
            // "22:30" with 180 minutes gives an end of 01:30 on that same date, so stop < start.
            // The next-day label appears, and TimeDuration adds 24h back to return 180.
            this.dateTimeStopTime.Value = new DateTime(startTime.Year, startTime.Month, startTime.Day, endTime.Hour, endTime.Minute, endTime.Second);
        }

        public void SetMonth(int startMonthIndex, int endMonthIndex)
        {
            // Setting the start first runs its handler, which may reset the end through
            // FixDayOfMonthEnd. The end is then set explicitly, and its handler reconciles the
            // start and checks the matching radio button.
            this.comboDayOfMonthStart.SelectedIndex = startMonthIndex;
            this.comboDayOfMonthEnd.SelectedIndex = endMonthIndex;
        }

        /// <summary>
        /// Used to read the day-of-month selection back from TimeWindow
        /// </summary>
        public string DaysOfMonth
        {
            get
            {
                // Uses the same index pairs as CheckCorrectRadioButton, checking the four week
                // ranges before index 0. Example: start 3 and end 10 match nothing and yield the
                // custom text followed by "(3 - 10)".
                if (comboDayOfMonthStart.SelectedIndex == 1 && comboDayOfMonthEnd.SelectedIndex == 7)
                    return rbFirstWeek.Text;
                else if (comboDayOfMonthStart.SelectedIndex == 8 && comboDayOfMonthEnd.SelectedIndex == 14)
                    return rbSecondWeek.Text;
                else if (comboDayOfMonthStart.SelectedIndex == 15 && comboDayOfMonthEnd.SelectedIndex == 21)
                    return rbThirdWeek.Text;
                else if (comboDayOfMonthStart.SelectedIndex == 22 && comboDayOfMonthEnd.SelectedIndex == 28)
                    return rbFourthWeek.Text;
                else if (comboDayOfMonthStart.SelectedIndex == 0)
                    return rbAny.Text;

                return rbCustom.Text + "(" + comboDayOfMonthStart.SelectedIndex + " - " + comboDayOfMonthEnd.SelectedIndex + ")";
            }
        }

        public void SetCustomControlStatus()
        {
            // Calls the handler only for its enabling step, so the range combos match the current
            // Custom radio state; the handler never reads sender or e.
            rbCustom_CheckedChanged(null, null);
        }

        #region Event Handling & GroupBox Layout

        private void cbAll_CheckedChanged(object sender, System.EventArgs e)
        {
            // A programmatic change to cbAll made inside another handler, such as
            // cbDayOfWeek_CheckedChanged, stops here, so the day boxes keep their own states.
            if (this.inTimeOfDayChangeEvent) return;
            this.inTimeOfDayChangeEvent = true;
            bool isChecked = this.cbAll.Checked;

            // Handle all Checkbox events
            this.cbSunday.Checked = isChecked;
            this.cbMonday.Checked = isChecked;
            this.cbTuesday.Checked = isChecked;
            this.cbWednesday.Checked = isChecked;
            this.cbThursday.Checked = isChecked;
            this.cbFriday.Checked = isChecked;
            this.cbSaturday.Checked = isChecked;

            // The day-of-week error is cleared only when the All box is checked; unchecking All
            // leaves any shown error as it is.
            if (this.cbAll.Checked)
                this.errorProvider.SetError(this.labelDayOfWeek, "");

            this.inTimeOfDayChangeEvent = false;
        }

        public void EnableControls(bool enable)
        {
            groupBoxWindow.Enabled = enable;

            // Disabling the whole group also clears any day-of-week error, since the user can no
            // longer act on it.
            if (!enable)
                this.errorProvider.SetError(this.labelDayOfWeek, "");
        }

        private void EnableDayOfMonthRange(bool enable)
        {
            this.labelBeginningDayOfMonth.Enabled = enable;
            this.comboDayOfMonthStart.Enabled = enable;
            this.comboDayOfMonthEnd.Enabled = enable;
        }

        /// <summary>
        /// The following is how 'Day of Month' functions:
        ///		if combo start is 'None', then set the end to 'None'
        ///		if the combo end is 'None', then the start should never be 'None'
        /// </summary>
        private void FixDayOfMonthEnd()
        {
            // Start index 0 forces the end to 0. A start above 0 with an end of 0 moves the end to
            // the last item (index 31). Example: choosing start 5 while the end is 0 gives the
            // range 5..31, which CheckCorrectRadioButton then maps to Custom.
            if (this.comboDayOfMonthStart.SelectedIndex == 0)
                this.comboDayOfMonthEnd.SelectedIndex = 0;
            else if (this.comboDayOfMonthEnd.SelectedIndex == 0)
                this.comboDayOfMonthEnd.SelectedIndex = this.comboDayOfMonthEnd.Items.Count - 1;
        }

        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            // rbCustom: Start and End Day of Month Dropdowns
            this.EnableDayOfMonthRange(this.rbCustom.Checked && this.rbCustom.Enabled);

            if (this.inTimeOfDayChangeEvent) return;
            this.inTimeOfDayChangeEvent = true;
            {
                // Start Day of Month must be a number if choosing 'Custom'
                if (this.rbCustom.Checked && this.comboDayOfMonthStart.SelectedIndex == 0)
                {
                    // Entering Custom with no start day picks index 1. FixDayOfMonthEnd then
                    // pushes an end of 0 to 31, so the range becomes 1..31.
                    this.comboDayOfMonthStart.SelectedIndex = 1;
                    this.FixDayOfMonthEnd();
                }
            }
            this.inTimeOfDayChangeEvent = false;
        }

        #endregion

        public bool ValidateInput()
        {
            this.errorProvider.SetError(this.labelDayOfWeek, PatchResources.GetString("Error.NoDaysOfWeek"));
            return false;
        }

        #region Radio Buttons Functions

        /// <summary>
        /// Maps the current combo pair back to a radio button. Setting Checked raises that radio's
        /// handler. Callers hold the guard, so PickAWeek returns without touching the combos again;
        /// rbCustom_CheckedChanged still updates the enabled state.
        /// </summary>
        private void CheckCorrectRadioButton()
        {
            if (this.comboDayOfMonthStart.SelectedIndex == 1 && this.comboDayOfMonthEnd.SelectedIndex == 7)
                this.rbFirstWeek.Checked = true;
            else if (this.comboDayOfMonthStart.SelectedIndex == 8 && this.comboDayOfMonthEnd.SelectedIndex == 14)
                this.rbSecondWeek.Checked = true;
            else if (this.comboDayOfMonthStart.SelectedIndex == 15 && this.comboDayOfMonthEnd.SelectedIndex == 21)
                this.rbThirdWeek.Checked = true;
            else if (this.comboDayOfMonthStart.SelectedIndex == 22 && this.comboDayOfMonthEnd.SelectedIndex == 28)
                this.rbFourthWeek.Checked = true;
            else if (this.comboDayOfMonthStart.SelectedIndex == 0)
                this.rbAny.Checked = true;
            else
                this.rbCustom.Checked = true;
        }

        /// <summary>
        /// Week n covers indexes (n-1)*7+1 through n*7. For example, 3 gives 15..21 and 4 gives
        /// 22..28. Zero or less gives 0..0. The guard keeps the combo handlers from running while
        /// both indexes change.
        /// </summary>
        private void PickAWeek(int whichWeek)
        {
            if (this.inTimeOfDayChangeEvent) return;
            this.inTimeOfDayChangeEvent = true;
            {
                if (whichWeek <= 0)
                {
                    this.comboDayOfMonthStart.SelectedIndex = 0;
                    this.comboDayOfMonthEnd.SelectedIndex = 0;
                }
                else
                {
                    this.comboDayOfMonthStart.SelectedIndex = ((whichWeek - 1) * 7) + 1;
                    this.comboDayOfMonthEnd.SelectedIndex = (whichWeek) * 7;
                }
            }
            this.inTimeOfDayChangeEvent = false;
        }

        private void comboDayOfMonthStart_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.inTimeOfDayChangeEvent) return;
            this.inTimeOfDayChangeEvent = true;
            {
                this.FixDayOfMonthEnd();
                this.CheckCorrectRadioButton();
            }
            this.inTimeOfDayChangeEvent = false;
        }

        private void comboDayOfMonthEnd_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.inTimeOfDayChangeEvent) return;
            this.inTimeOfDayChangeEvent = true;
            {
                // The end combo mirrors FixDayOfMonthEnd from the other side. An end of 0 clears
                // the start. An end picked while the start is 0 sets the start to 1: choosing end
                // 10 from 0..0 gives 1..10, which counts as Custom.
                if (this.comboDayOfMonthEnd.SelectedIndex == 0)
                    this.comboDayOfMonthStart.SelectedIndex = 0;
                else if (this.comboDayOfMonthStart.SelectedIndex == 0)
                    this.comboDayOfMonthStart.SelectedIndex = 1;

                this.CheckCorrectRadioButton();
            }
            this.inTimeOfDayChangeEvent = false;
        }

        private void rbFirstWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each radio button raises CheckedChanged when it is unchecked too, so only the newly
            // checked button applies its range.
            if (rbFirstWeek.Checked)
                PickAWeek(1);
        }

        private void rbSecondWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbSecondWeek.Checked)
                PickAWeek(2);
        }

        private void rbThirdWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbThirdWeek.Checked)
                PickAWeek(3);
        }

        private void rbFourthWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbFourthWeek.Checked)
                PickAWeek(4);
        }

        private void rbAny_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbAny.Checked)
                PickAWeek(0);
        }

        #endregion

        private void SayTheNextDayIfNecessary()
        {
            // The label shows whenever the stop time is not after the start time, the same
            // condition under which TimeDuration wraps past midnight.
            labelTheNextDay.Visible = dateTimeStartTime.Value >= dateTimeStopTime.Value;
        }

        private void dateTimeStartTime_ValueChanged(object sender, System.EventArgs e)
        {
            SayTheNextDayIfNecessary();
        }

        private void dateTimeStopTime_ValueChanged(object sender, System.EventArgs e)
        {
            SayTheNextDayIfNecessary();
        }

        private void cbDayOfWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            // The guard check sits inside the type test, so a call with a sender that is not a
            // CheckBox changes nothing and leaves the flag alone.
            if (sender != null && sender is CheckBox)
            {
                if (this.inTimeOfDayChangeEvent) return;
                this.inTimeOfDayChangeEvent = true;
                {
                    // Unchecking any day unchecks All; that change raises cbAll's handler, which
                    // returns because of the guard. Checking a day clears the missing-day error
                    // instead.
                    if (!((CheckBox)sender).Checked)
                        this.cbAll.Checked = false;
                    else
                        this.errorProvider.SetError(this.labelDayOfWeek, "");

                    // Check all
                    if (!this.cbAll.Checked && this.cbSunday.Checked && this.cbMonday.Checked && this.cbTuesday.Checked && this.cbWednesday.Checked && this.cbThursday.Checked && this.cbFriday.Checked && this.cbSaturday.Checked)
                        this.cbAll.Checked = true;
                }
                this.inTimeOfDayChangeEvent = false;
            }
        }

        public void RestoreDefaults()
        {
            // Defaults are a 00:00 start lasting 180 minutes (stop 03:00), Sunday and Saturday
            // only, and day-of-month indexes 0..0, which leaves the Any radio checked.
            this.SetTime("0:0", 180);
            this.SetDaysOfWeek(true, false, false, false, false, false, true);
            this.SetMonth(0, 0);
        }


        #region Strings

        internal string FormatTimeRange()
        {
            // Both times use the current culture's short time pattern and are substituted into a
            // two-placeholder format string from the resources.
            return string.Format(PatchResources2.MachineTimeBetween, this.dateTimeStartTime.Value.ToShortTimeString(), this.dateTimeStopTime.Value.ToShortTimeString());
        }

        internal string FormatDaysOfWeek()
        {
            // Example "Sunday, Saturday"
            if (this.AllSelected)
                return PatchResources2.AnyDayOfWeek;

            // Each fixed date is one day after the previous one, starting on a Sunday, so
            // formatting with "dddd" yields the current culture's name for each weekday in
            // Sunday-to-Saturday order.
            string days = "";
            if (this.SundaySelected)
                days += new DateTime(2014, 3, 23).ToString("dddd") + ", ";
            if (this.MondaySelected)
                days += new DateTime(2014, 3, 24).ToString("dddd") + ", ";
            if (this.TuesdaySelected)
                days += new DateTime(2014, 3, 25).ToString("dddd") + ", ";
            if (this.WednesdaySelected)
                days += new DateTime(2014, 3, 26).ToString("dddd") + ", ";
            if (this.ThursdaySelected)
                days += new DateTime(2014, 3, 27).ToString("dddd") + ", ";
            if (this.FridaySelected)
                days += new DateTime(2014, 3, 28).ToString("dddd") + ", ";
            if (this.SaturdaySelected)
                days += new DateTime(2014, 3, 29).ToString("dddd") + ", ";
            // Removes the trailing ", " left by the last day. With no day selected the result is
            // an empty string.
            days = days.Trim(new char[] { ',', ' ' });	// trim extra bits and bytes

            return days;
        }

        #endregion

        private void TimeWindow_Load(object sender, EventArgs e)
        {
            //The DateTimePickers will default to a 12 hour clock if the region settings are not set. 
            //To fix this,we create a new thread to obtain the default 24 hour format from the region settings.
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            // The empty thread does no work; it exists only so its CurrentCulture can be read
            // after Join returns.
            Thread thr = new Thread(() => { });
            thr.Start();
            thr.Join();
            System.Globalization.DateTimeFormatInfo dtfi = thr.CurrentCulture.DateTimeFormat;
            // Both pickers are set to DateTimePickerFormat.Custom in InitializeComponent, so
            // assigning CustomFormat here is what changes their display.
            this.dateTimeStartTime.CustomFormat = dtfi.ShortTimePattern;
            this.dateTimeStopTime.CustomFormat = dtfi.ShortTimePattern;
        }

        #region Windows Form Designer code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the missing-day message next to labelDayOfWeek; several handlers clear that
        /// message with an empty string.
        /// </summary>
        public System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox groupBoxWindow;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelDaysOfMonthLine;
        private System.Windows.Forms.CheckBox cbAll;
        private System.Windows.Forms.Label labelDayOfWeek;
        private System.Windows.Forms.Label labelDaysOfMonth;
        private System.Windows.Forms.Label labelTheNextDay;
        private System.Windows.Forms.RadioButton rbAny;
        private System.Windows.Forms.RadioButton rbFourthWeek;
        private System.Windows.Forms.RadioButton rbThirdWeek;
        private System.Windows.Forms.RadioButton rbSecondWeek;
        private System.Windows.Forms.RadioButton rbFirstWeek;
        private System.Windows.Forms.RadioButton rbCustom;
        internal System.Windows.Forms.DateTimePicker dateTimeStopTime;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.DateTimePicker dateTimeStartTime;
        private System.Windows.Forms.CheckBox cbSaturday;
        private System.Windows.Forms.CheckBox cbFriday;
        private System.Windows.Forms.CheckBox cbThursday;
        private System.Windows.Forms.CheckBox cbWednesday;
        private System.Windows.Forms.CheckBox cbTuesday;
        private System.Windows.Forms.CheckBox cbMonday;
        private System.Windows.Forms.CheckBox cbSunday;
        private System.Windows.Forms.ComboBox comboDayOfMonthEnd;
        private System.Windows.Forms.Label labelBeginningDayOfMonth;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.ComboBox comboDayOfMonthStart;

        /// <summary>
        /// Each combo is loaded with 32 resource strings, indexes 0 to 31, which is the range the
        /// index properties and FixDayOfMonthEnd rely on. All seven day boxes share
        /// cbDayOfWeek_CheckedChanged. The Load handler that sets the time format is also attached
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeWindow));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxWindow = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelDaysOfMonthLine = new System.Windows.Forms.Label();
            this.cbAll = new System.Windows.Forms.CheckBox();
            this.labelDayOfWeek = new System.Windows.Forms.Label();
            this.labelDaysOfMonth = new System.Windows.Forms.Label();
            this.labelTheNextDay = new System.Windows.Forms.Label();
            this.rbAny = new System.Windows.Forms.RadioButton();
            this.rbFourthWeek = new System.Windows.Forms.RadioButton();
            this.rbThirdWeek = new System.Windows.Forms.RadioButton();
            this.rbSecondWeek = new System.Windows.Forms.RadioButton();
            this.rbFirstWeek = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.dateTimeStopTime = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimeStartTime = new System.Windows.Forms.DateTimePicker();
            this.cbSaturday = new System.Windows.Forms.CheckBox();
            this.cbFriday = new System.Windows.Forms.CheckBox();
            this.cbThursday = new System.Windows.Forms.CheckBox();
            this.cbWednesday = new System.Windows.Forms.CheckBox();
            this.cbTuesday = new System.Windows.Forms.CheckBox();
            this.cbMonday = new System.Windows.Forms.CheckBox();
            this.cbSunday = new System.Windows.Forms.CheckBox();
            this.comboDayOfMonthEnd = new System.Windows.Forms.ComboBox();
            this.labelBeginningDayOfMonth = new System.Windows.Forms.Label();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.comboDayOfMonthStart = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBoxWindow.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // groupBoxWindow
            // 
            this.groupBoxWindow.Controls.Add(this.label6);
            this.groupBoxWindow.Controls.Add(this.labelDaysOfMonthLine);
            this.groupBoxWindow.Controls.Add(this.cbAll);
            this.groupBoxWindow.Controls.Add(this.labelDayOfWeek);
            this.groupBoxWindow.Controls.Add(this.labelDaysOfMonth);
            this.groupBoxWindow.Controls.Add(this.labelTheNextDay);
            this.groupBoxWindow.Controls.Add(this.rbAny);
            this.groupBoxWindow.Controls.Add(this.rbFourthWeek);
            this.groupBoxWindow.Controls.Add(this.rbThirdWeek);
            this.groupBoxWindow.Controls.Add(this.rbSecondWeek);
            this.groupBoxWindow.Controls.Add(this.rbFirstWeek);
            this.groupBoxWindow.Controls.Add(this.rbCustom);
            this.groupBoxWindow.Controls.Add(this.dateTimeStopTime);
            this.groupBoxWindow.Controls.Add(this.label1);
            this.groupBoxWindow.Controls.Add(this.dateTimeStartTime);
            this.groupBoxWindow.Controls.Add(this.cbSaturday);
            this.groupBoxWindow.Controls.Add(this.cbFriday);
            this.groupBoxWindow.Controls.Add(this.cbThursday);
            this.groupBoxWindow.Controls.Add(this.cbWednesday);
            this.groupBoxWindow.Controls.Add(this.cbTuesday);
            this.groupBoxWindow.Controls.Add(this.cbMonday);
            this.groupBoxWindow.Controls.Add(this.cbSunday);
            this.groupBoxWindow.Controls.Add(this.comboDayOfMonthEnd);
            this.groupBoxWindow.Controls.Add(this.labelBeginningDayOfMonth);
            this.groupBoxWindow.Controls.Add(this.labelStartTime);
            this.groupBoxWindow.Controls.Add(this.comboDayOfMonthStart);
            resources.ApplyResources(this.groupBoxWindow, "groupBoxWindow");
            this.groupBoxWindow.Name = "groupBoxWindow";
            this.groupBoxWindow.TabStop = false;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labelDaysOfMonthLine
            // 
            this.labelDaysOfMonthLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelDaysOfMonthLine, "labelDaysOfMonthLine");
            this.labelDaysOfMonthLine.Name = "labelDaysOfMonthLine";
            // 
            // cbAll
            // 
            resources.ApplyResources(this.cbAll, "cbAll");
            this.cbAll.Name = "cbAll";
            this.cbAll.UseVisualStyleBackColor = true;
            this.cbAll.CheckedChanged += new System.EventHandler(this.cbAll_CheckedChanged);
            // 
            // labelDayOfWeek
            // 
            resources.ApplyResources(this.labelDayOfWeek, "labelDayOfWeek");
            this.labelDayOfWeek.Name = "labelDayOfWeek";
            // 
            // labelDaysOfMonth
            // 
            resources.ApplyResources(this.labelDaysOfMonth, "labelDaysOfMonth");
            this.labelDaysOfMonth.Name = "labelDaysOfMonth";
            // 
            // labelTheNextDay
            // 
            resources.ApplyResources(this.labelTheNextDay, "labelTheNextDay");
            this.labelTheNextDay.Name = "labelTheNextDay";
            // 
            // rbAny
            // 
            resources.ApplyResources(this.rbAny, "rbAny");
            this.rbAny.Name = "rbAny";
            this.rbAny.UseVisualStyleBackColor = true;
            this.rbAny.CheckedChanged += new System.EventHandler(this.rbAny_CheckedChanged);
            // 
            // rbFourthWeek
            // 
            resources.ApplyResources(this.rbFourthWeek, "rbFourthWeek");
            this.rbFourthWeek.Name = "rbFourthWeek";
            this.rbFourthWeek.UseVisualStyleBackColor = true;
            this.rbFourthWeek.CheckedChanged += new System.EventHandler(this.rbFourthWeek_CheckedChanged);
            // 
            // rbThirdWeek
            // 
            resources.ApplyResources(this.rbThirdWeek, "rbThirdWeek");
            this.rbThirdWeek.Name = "rbThirdWeek";
            this.rbThirdWeek.UseVisualStyleBackColor = true;
            this.rbThirdWeek.CheckedChanged += new System.EventHandler(this.rbThirdWeek_CheckedChanged);
            // 
            // rbSecondWeek
            // 
            resources.ApplyResources(this.rbSecondWeek, "rbSecondWeek");
            this.rbSecondWeek.Name = "rbSecondWeek";
            this.rbSecondWeek.UseVisualStyleBackColor = true;
            this.rbSecondWeek.CheckedChanged += new System.EventHandler(this.rbSecondWeek_CheckedChanged);
            // 
            // rbFirstWeek
            // 
            resources.ApplyResources(this.rbFirstWeek, "rbFirstWeek");
            this.rbFirstWeek.Name = "rbFirstWeek";
            this.rbFirstWeek.UseVisualStyleBackColor = true;
            this.rbFirstWeek.CheckedChanged += new System.EventHandler(this.rbFirstWeek_CheckedChanged);
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // dateTimeStopTime
            // 
            resources.ApplyResources(this.dateTimeStopTime, "dateTimeStopTime");
            this.dateTimeStopTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeStopTime.Name = "dateTimeStopTime";
            this.dateTimeStopTime.ShowUpDown = true;
            this.dateTimeStopTime.ValueChanged += new System.EventHandler(this.dateTimeStopTime_ValueChanged);
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dateTimeStartTime
            // 
            resources.ApplyResources(this.dateTimeStartTime, "dateTimeStartTime");
            this.dateTimeStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeStartTime.Name = "dateTimeStartTime";
            this.dateTimeStartTime.ShowUpDown = true;
            this.dateTimeStartTime.ValueChanged += new System.EventHandler(this.dateTimeStartTime_ValueChanged);
            // 
            // cbSaturday
            // 
            resources.ApplyResources(this.cbSaturday, "cbSaturday");
            this.cbSaturday.Name = "cbSaturday";
            this.cbSaturday.UseVisualStyleBackColor = true;
            this.cbSaturday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbFriday
            // 
            resources.ApplyResources(this.cbFriday, "cbFriday");
            this.cbFriday.Name = "cbFriday";
            this.cbFriday.UseVisualStyleBackColor = true;
            this.cbFriday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbThursday
            // 
            resources.ApplyResources(this.cbThursday, "cbThursday");
            this.cbThursday.Name = "cbThursday";
            this.cbThursday.UseVisualStyleBackColor = true;
            this.cbThursday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbWednesday
            // 
            resources.ApplyResources(this.cbWednesday, "cbWednesday");
            this.cbWednesday.Name = "cbWednesday";
            this.cbWednesday.UseVisualStyleBackColor = true;
            this.cbWednesday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbTuesday
            // 
            resources.ApplyResources(this.cbTuesday, "cbTuesday");
            this.cbTuesday.Name = "cbTuesday";
            this.cbTuesday.UseVisualStyleBackColor = true;
            this.cbTuesday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbMonday
            // 
            resources.ApplyResources(this.cbMonday, "cbMonday");
            this.cbMonday.Name = "cbMonday";
            this.cbMonday.UseVisualStyleBackColor = true;
            this.cbMonday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // cbSunday
            // 
            resources.ApplyResources(this.cbSunday, "cbSunday");
            this.cbSunday.Name = "cbSunday";
            this.cbSunday.UseVisualStyleBackColor = true;
            this.cbSunday.CheckedChanged += new System.EventHandler(this.cbDayOfWeek_CheckedChanged);
            // 
            // comboDayOfMonthEnd
            // 
            this.comboDayOfMonthEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboDayOfMonthEnd, "comboDayOfMonthEnd");
            this.comboDayOfMonthEnd.Items.AddRange(new object[] {
            resources.GetString("comboDayOfMonthEnd.Items"),
            resources.GetString("comboDayOfMonthEnd.Items1"),
            resources.GetString("comboDayOfMonthEnd.Items2"),
            resources.GetString("comboDayOfMonthEnd.Items3"),
            resources.GetString("comboDayOfMonthEnd.Items4"),
            resources.GetString("comboDayOfMonthEnd.Items5"),
            resources.GetString("comboDayOfMonthEnd.Items6"),
            resources.GetString("comboDayOfMonthEnd.Items7"),
            resources.GetString("comboDayOfMonthEnd.Items8"),
            resources.GetString("comboDayOfMonthEnd.Items9"),
            resources.GetString("comboDayOfMonthEnd.Items10"),
            resources.GetString("comboDayOfMonthEnd.Items11"),
            resources.GetString("comboDayOfMonthEnd.Items12"),
            resources.GetString("comboDayOfMonthEnd.Items13"),
            resources.GetString("comboDayOfMonthEnd.Items14"),
            resources.GetString("comboDayOfMonthEnd.Items15"),
            resources.GetString("comboDayOfMonthEnd.Items16"),
            resources.GetString("comboDayOfMonthEnd.Items17"),
            resources.GetString("comboDayOfMonthEnd.Items18"),
            resources.GetString("comboDayOfMonthEnd.Items19"),
            resources.GetString("comboDayOfMonthEnd.Items20"),
            resources.GetString("comboDayOfMonthEnd.Items21"),
            resources.GetString("comboDayOfMonthEnd.Items22"),
            resources.GetString("comboDayOfMonthEnd.Items23"),
            resources.GetString("comboDayOfMonthEnd.Items24"),
            resources.GetString("comboDayOfMonthEnd.Items25"),
            resources.GetString("comboDayOfMonthEnd.Items26"),
            resources.GetString("comboDayOfMonthEnd.Items27"),
            resources.GetString("comboDayOfMonthEnd.Items28"),
            resources.GetString("comboDayOfMonthEnd.Items29"),
            resources.GetString("comboDayOfMonthEnd.Items30"),
            resources.GetString("comboDayOfMonthEnd.Items31")});
            this.comboDayOfMonthEnd.Name = "comboDayOfMonthEnd";
            this.comboDayOfMonthEnd.SelectedIndexChanged += new System.EventHandler(this.comboDayOfMonthEnd_SelectedIndexChanged);
            // 
            // labelBeginningDayOfMonth
            // 
            this.labelBeginningDayOfMonth.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelBeginningDayOfMonth, "labelBeginningDayOfMonth");
            this.labelBeginningDayOfMonth.Name = "labelBeginningDayOfMonth";
            // 
            // labelStartTime
            // 
            this.labelStartTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.Name = "labelStartTime";
            // 
            // comboDayOfMonthStart
            // 
            this.comboDayOfMonthStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboDayOfMonthStart, "comboDayOfMonthStart");
            this.comboDayOfMonthStart.Items.AddRange(new object[] {
            resources.GetString("comboDayOfMonthStart.Items"),
            resources.GetString("comboDayOfMonthStart.Items1"),
            resources.GetString("comboDayOfMonthStart.Items2"),
            resources.GetString("comboDayOfMonthStart.Items3"),
            resources.GetString("comboDayOfMonthStart.Items4"),
            resources.GetString("comboDayOfMonthStart.Items5"),
            resources.GetString("comboDayOfMonthStart.Items6"),
            resources.GetString("comboDayOfMonthStart.Items7"),
            resources.GetString("comboDayOfMonthStart.Items8"),
            resources.GetString("comboDayOfMonthStart.Items9"),
            resources.GetString("comboDayOfMonthStart.Items10"),
            resources.GetString("comboDayOfMonthStart.Items11"),
            resources.GetString("comboDayOfMonthStart.Items12"),
            resources.GetString("comboDayOfMonthStart.Items13"),
            resources.GetString("comboDayOfMonthStart.Items14"),
            resources.GetString("comboDayOfMonthStart.Items15"),
            resources.GetString("comboDayOfMonthStart.Items16"),
            resources.GetString("comboDayOfMonthStart.Items17"),
            resources.GetString("comboDayOfMonthStart.Items18"),
            resources.GetString("comboDayOfMonthStart.Items19"),
            resources.GetString("comboDayOfMonthStart.Items20"),
            resources.GetString("comboDayOfMonthStart.Items21"),
            resources.GetString("comboDayOfMonthStart.Items22"),
            resources.GetString("comboDayOfMonthStart.Items23"),
            resources.GetString("comboDayOfMonthStart.Items24"),
            resources.GetString("comboDayOfMonthStart.Items25"),
            resources.GetString("comboDayOfMonthStart.Items26"),
            resources.GetString("comboDayOfMonthStart.Items27"),
            resources.GetString("comboDayOfMonthStart.Items28"),
            resources.GetString("comboDayOfMonthStart.Items29"),
            resources.GetString("comboDayOfMonthStart.Items30"),
            resources.GetString("comboDayOfMonthStart.Items31")});
            this.comboDayOfMonthStart.Name = "comboDayOfMonthStart";
            this.comboDayOfMonthStart.SelectedIndexChanged += new System.EventHandler(this.comboDayOfMonthStart_SelectedIndexChanged);
            // 
            // TimeWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxWindow);
            this.Name = "TimeWindow";
            this.Load += new EventHandler(TimeWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBoxWindow.ResumeLayout(false);
            this.groupBoxWindow.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
