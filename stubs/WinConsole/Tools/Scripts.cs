// Stand-in for the console's local scheduler pieces: the schedule an agent keeps for a task it runs itself (start,
// frequency, bandwidth, hour, day and machine-state conditions, random delay), its description, and the panel and
// dialog that edit one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.WinConsole.Tools.Scripts
{
    /// <summary>The conditions under which an agent runs a task on its own.</summary>
    public interface ILocalSchedulerSettings
    {
        bool StartTimeEnabled { get; set; }
        DateTime StartDate { get; set; }
        bool FrequencyEnabled { get; set; }
        LocalSchedulerItem.FrequencyTypeEnum FrequencyType { get; set; }
        int FrequencyValue { get; set; }
        bool BandwidthEnabled { get; set; }
        LocalSchedulerItem.BandwidthTypeEnum BandwidthType { get; set; }
        string BandwidthMachine { get; set; }
        bool TimeOfDayEnabled { get; set; }
        int HourOfDayStart { get; set; }
        int HourOfDayEnd { get; set; }
        bool DayOfWeekEnabled { get; set; }
        int DayOfWeekStart { get; set; }
        int DayOfWeekEnd { get; set; }
        bool DayOfMonthEnabled { get; set; }
        int DayOfMonthStart { get; set; }
        int DayOfMonthEnd { get; set; }
        LocalSchedulerItem.MachineLockedStateFlags MachineState { get; set; }
        bool IPAddressChangedEnabled { get; set; }
        bool UserLoginEvent { get; set; }
        int RandomDelayHours { get; set; }
        int MinDelayMinutes { get; set; }
        bool RandomDelayChecked { get; set; }
        /// <summary>Whether a time condition (start or frequency) drives the schedule, beside the events.</summary>
        bool ScheduleDrivenEnabled { get; }
    }

    public class LocalSchedulerItem : ILocalSchedulerSettings
    {
        public enum FrequencyTypeEnum
        {
            Minute = 0, Hour = 1, Day = 2,
        }

        /// <summary>Whose network use limits the task: read, write, or the local machine's.</summary>
        public enum BandwidthTypeEnum
        {
            Read = 0, Write = 1, Local = 2,
        }

        [Flags]
        public enum MachineLockedStateFlags
        {
            NoneChecked = 0, MachineLocked = 1, ScreenSaverRunning = 2, UserLoggedOff = 4, ScriptAlsoUnlocks = 8,
        }

        /// <summary>The single machine state older settings kept.</summary>
        public enum OldMachineLockedStateEnum
        {
            Any = 0, Locked = 1, ScreenSaver = 2, LoggedOff = 3,
        }

        public LocalSchedulerItem()
        {
            StartDate = DateTime.Now;
            FrequencyType = FrequencyTypeEnum.Day;
            FrequencyValue = 1;
            BandwidthMachine = "";
            DayOfMonthStart = 1;
            DayOfMonthEnd = 1;
        }

        public bool StartTimeEnabled { get; set; }
        public DateTime StartDate { get; set; }
        public bool FrequencyEnabled { get; set; }
        public FrequencyTypeEnum FrequencyType { get; set; }
        public int FrequencyValue { get; set; }
        public bool BandwidthEnabled { get; set; }
        public BandwidthTypeEnum BandwidthType { get; set; }
        public string BandwidthMachine { get; set; }
        public bool TimeOfDayEnabled { get; set; }
        public int HourOfDayStart { get; set; }
        public int HourOfDayEnd { get; set; }
        public bool DayOfWeekEnabled { get; set; }
        public int DayOfWeekStart { get; set; }
        public int DayOfWeekEnd { get; set; }
        public bool DayOfMonthEnabled { get; set; }
        public int DayOfMonthStart { get; set; }
        public int DayOfMonthEnd { get; set; }
        public MachineLockedStateFlags MachineState { get; set; }
        public bool IPAddressChangedEnabled { get; set; }
        public bool UserLoginEvent { get; set; }
        public int RandomDelayHours { get; set; }
        public int MinDelayMinutes { get; set; }
        public bool RandomDelayChecked { get; set; }

        public bool ScheduleDrivenEnabled
        {
            get { return StartTimeEnabled || FrequencyEnabled; }
        }

        /// <summary>The machine-state flag an older setting stands for.</summary>
        public static MachineLockedStateFlags OldMachineStateToNew(OldMachineLockedStateEnum state)
        {
            switch (state)
            {
                case OldMachineLockedStateEnum.Locked: return MachineLockedStateFlags.MachineLocked;
                case OldMachineLockedStateEnum.ScreenSaver: return MachineLockedStateFlags.ScreenSaverRunning;
                case OldMachineLockedStateEnum.LoggedOff: return MachineLockedStateFlags.UserLoggedOff;
                default: return MachineLockedStateFlags.NoneChecked;
            }
        }

        /// <summary>Copies every condition of the other settings into these.</summary>
        public void CopyFrom(ILocalSchedulerSettings other)
        {
            foreach (var property in typeof(ILocalSchedulerSettings).GetProperties().Where(p => p.CanWrite))
                property.SetValue(this, property.GetValue(other));
        }
    }

    /// <summary>A schedule as a list shows it: the command it runs, its conditions and their description.</summary>
    public class LocalSchedulerListItem
    {
        public LocalSchedulerListItem(string command, string parameter)
        {
            LocalSchedulerSettings = new LocalSchedulerItem();
            Command = command;
            Parameter = parameter;
        }

        public LocalSchedulerListItem(ILocalSchedulerSettings settings)
            : this("", "")
        {
            if (settings != null)
                LocalSchedulerSettings.CopyFrom(settings);
        }

        public LocalSchedulerItem LocalSchedulerSettings { get; private set; }

        public string Command { get; set; }
        public string Parameter { get; set; }

        public DateTime StartTime
        {
            get { return LocalSchedulerSettings.StartDate; }
            set { LocalSchedulerSettings.StartDate = value; }
        }

        public bool StartTimeEnabled { get { return LocalSchedulerSettings.StartTimeEnabled; } set { LocalSchedulerSettings.StartTimeEnabled = value; } }
        public bool FrequencyEnabled { get { return LocalSchedulerSettings.FrequencyEnabled; } set { LocalSchedulerSettings.FrequencyEnabled = value; } }
        public LocalSchedulerItem.FrequencyTypeEnum FrequencyType { get { return LocalSchedulerSettings.FrequencyType; } set { LocalSchedulerSettings.FrequencyType = value; } }
        public int FrequencyValue { get { return LocalSchedulerSettings.FrequencyValue; } set { LocalSchedulerSettings.FrequencyValue = value; } }
        public bool BandwidthEnabled { get { return LocalSchedulerSettings.BandwidthEnabled; } set { LocalSchedulerSettings.BandwidthEnabled = value; } }
        public LocalSchedulerItem.BandwidthTypeEnum BandwidthType { get { return LocalSchedulerSettings.BandwidthType; } set { LocalSchedulerSettings.BandwidthType = value; } }
        public string BandwidthMachine { get { return LocalSchedulerSettings.BandwidthMachine; } set { LocalSchedulerSettings.BandwidthMachine = value; } }
        public bool TimeOfDayEnabled { get { return LocalSchedulerSettings.TimeOfDayEnabled; } set { LocalSchedulerSettings.TimeOfDayEnabled = value; } }
        public int HourOfDayStart { get { return LocalSchedulerSettings.HourOfDayStart; } set { LocalSchedulerSettings.HourOfDayStart = value; } }
        public int HourOfDayEnd { get { return LocalSchedulerSettings.HourOfDayEnd; } set { LocalSchedulerSettings.HourOfDayEnd = value; } }
        public bool DayOfWeekEnabled { get { return LocalSchedulerSettings.DayOfWeekEnabled; } set { LocalSchedulerSettings.DayOfWeekEnabled = value; } }
        public int DayOfWeekStart { get { return LocalSchedulerSettings.DayOfWeekStart; } set { LocalSchedulerSettings.DayOfWeekStart = value; } }
        public int DayOfWeekEnd { get { return LocalSchedulerSettings.DayOfWeekEnd; } set { LocalSchedulerSettings.DayOfWeekEnd = value; } }
        public bool DayOfMonthEnabled { get { return LocalSchedulerSettings.DayOfMonthEnabled; } set { LocalSchedulerSettings.DayOfMonthEnabled = value; } }
        public int DayOfMonthStart { get { return LocalSchedulerSettings.DayOfMonthStart; } set { LocalSchedulerSettings.DayOfMonthStart = value; } }
        public int DayOfMonthEnd { get { return LocalSchedulerSettings.DayOfMonthEnd; } set { LocalSchedulerSettings.DayOfMonthEnd = value; } }
        public LocalSchedulerItem.MachineLockedStateFlags MachineLockedState { get { return LocalSchedulerSettings.MachineState; } set { LocalSchedulerSettings.MachineState = value; } }
        public bool IPAddressChangedEnabled { get { return LocalSchedulerSettings.IPAddressChangedEnabled; } set { LocalSchedulerSettings.IPAddressChangedEnabled = value; } }
        public bool UserLoginEvent { get { return LocalSchedulerSettings.UserLoginEvent; } set { LocalSchedulerSettings.UserLoginEvent = value; } }
        public int RandomDelayHours { get { return LocalSchedulerSettings.RandomDelayHours; } set { LocalSchedulerSettings.RandomDelayHours = value; } }
        public int MinDelayMinutes { get { return LocalSchedulerSettings.MinDelayMinutes; } set { LocalSchedulerSettings.MinDelayMinutes = value; } }
        public bool RandomDelayChecked { get { return LocalSchedulerSettings.RandomDelayChecked; } set { LocalSchedulerSettings.RandomDelayChecked = value; } }

        /// <summary>The schedule's conditions in words, one after another.</summary>
        public string DescriptionNoName
        {
            get
            {
                ILocalSchedulerSettings s = LocalSchedulerSettings;
                List<string> parts = new List<string>();
                if (s.StartTimeEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "Start at {0:g}", s.StartDate));
                if (s.FrequencyEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "every {0} {1}(s)", s.FrequencyValue, s.FrequencyType.ToString().ToLowerInvariant()));
                if (s.TimeOfDayEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "between {0}:00 and {1}:00", s.HourOfDayStart, s.HourOfDayEnd));
                if (s.DayOfWeekEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "from {0} to {1}", (DayOfWeek)s.DayOfWeekStart, (DayOfWeek)s.DayOfWeekEnd));
                if (s.DayOfMonthEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "on days {0} to {1} of the month", s.DayOfMonthStart, s.DayOfMonthEnd));
                if (s.BandwidthEnabled)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "when {0} bandwidth {1}", s.BandwidthType, s.BandwidthMachine));
                if (s.MachineState != LocalSchedulerItem.MachineLockedStateFlags.NoneChecked)
                    parts.Add("when " + s.MachineState);
                if (s.IPAddressChangedEnabled)
                    parts.Add("when the IP address changes");
                if (s.UserLoginEvent)
                    parts.Add("when a user logs in");
                if (s.RandomDelayChecked && s.RandomDelayHours > 0)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "with a random delay up to {0} hour(s)", s.RandomDelayHours));
                if (s.MinDelayMinutes > 0)
                    parts.Add(string.Format(CultureInfo.CurrentCulture, "after at least {0} minute(s)", s.MinDelayMinutes));
                return string.Join(", ", parts);
            }
        }
    }

    /// <summary>Edits the conditions of a schedule in place.</summary>
    public class SchedulerPanel : UserControl
    {
        private ILocalSchedulerSettings _settings = new LocalSchedulerItem();
        private readonly CheckBox _startEnabled = Check("Start at");
        private readonly DateTimePicker _start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Width = 160 };
        private readonly CheckBox _frequencyEnabled = Check("Repeat every");
        private readonly NumericUpDown _frequencyValue = Number(1, 10000);
        private readonly ComboBox _frequencyType = Choice(typeof(LocalSchedulerItem.FrequencyTypeEnum));
        private readonly CheckBox _timeOfDayEnabled = Check("Between hours");
        private readonly NumericUpDown _hourStart = Number(0, 23);
        private readonly NumericUpDown _hourEnd = Number(0, 23);
        private readonly CheckBox _dayOfWeekEnabled = Check("Between weekdays");
        private readonly NumericUpDown _dayOfWeekStart = Number(0, 6);
        private readonly NumericUpDown _dayOfWeekEnd = Number(0, 6);
        private readonly CheckBox _dayOfMonthEnabled = Check("Between days of month");
        private readonly NumericUpDown _dayOfMonthStart = Number(1, 31);
        private readonly NumericUpDown _dayOfMonthEnd = Number(1, 31);
        private readonly CheckBox _bandwidthEnabled = Check("Bandwidth");
        private readonly ComboBox _bandwidthType = Choice(typeof(LocalSchedulerItem.BandwidthTypeEnum));
        private readonly TextBox _bandwidthMachine = new TextBox { Width = 160 };
        private readonly CheckedListBox _machineState = new CheckedListBox { Height = 70, Width = 220, CheckOnClick = true };
        private readonly CheckBox _ipChanged = Check("When the IP address changes");
        private readonly CheckBox _userLogin = Check("When a user logs in");
        private readonly CheckBox _randomDelay = Check("Random delay up to (hours)");
        private readonly NumericUpDown _randomDelayHours = Number(0, 24);
        private readonly NumericUpDown _minDelayMinutes = Number(0, 1440);

        public SchedulerPanel()
        {
            foreach (LocalSchedulerItem.MachineLockedStateFlags flag in Enum.GetValues(typeof(LocalSchedulerItem.MachineLockedStateFlags)))
                if (flag != LocalSchedulerItem.MachineLockedStateFlags.NoneChecked)
                    _machineState.Items.Add(flag);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };
            Row(table, _startEnabled, _start);
            Row(table, _frequencyEnabled, _frequencyValue, _frequencyType);
            Row(table, _timeOfDayEnabled, _hourStart, _hourEnd);
            Row(table, _dayOfWeekEnabled, _dayOfWeekStart, _dayOfWeekEnd);
            Row(table, _dayOfMonthEnabled, _dayOfMonthStart, _dayOfMonthEnd);
            Row(table, _bandwidthEnabled, _bandwidthType, _bandwidthMachine);
            Row(table, new Label { Text = "Machine state", AutoSize = true }, _machineState);
            Row(table, _ipChanged);
            Row(table, _userLogin);
            Row(table, _randomDelay, _randomDelayHours);
            Row(table, new Label { Text = "Minimum delay (minutes)", AutoSize = true }, _minDelayMinutes);
            Controls.Add(table);
            Size = new Size(460, 360);
            Show(_settings);
        }

        /// <summary>The schedule: setting it shows it; getting it writes what the panel shows into it.</summary>
        public ILocalSchedulerSettings CompleteSettings
        {
            get
            {
                Gather(_settings);
                return _settings;
            }
            set
            {
                _settings = value ?? new LocalSchedulerItem();
                Show(_settings);
            }
        }

        internal void HideMachineConditions()
        {
            foreach (Control control in new Control[] { _bandwidthEnabled, _bandwidthType, _bandwidthMachine, _machineState })
                control.Visible = false;
        }

        private void Show(ILocalSchedulerSettings s)
        {
            _startEnabled.Checked = s.StartTimeEnabled;
            if (s.StartDate >= _start.MinDate && s.StartDate <= _start.MaxDate)
                _start.Value = s.StartDate;
            _frequencyEnabled.Checked = s.FrequencyEnabled;
            _frequencyValue.Value = Clamp(_frequencyValue, s.FrequencyValue);
            _frequencyType.SelectedItem = s.FrequencyType;
            _timeOfDayEnabled.Checked = s.TimeOfDayEnabled;
            _hourStart.Value = Clamp(_hourStart, s.HourOfDayStart);
            _hourEnd.Value = Clamp(_hourEnd, s.HourOfDayEnd);
            _dayOfWeekEnabled.Checked = s.DayOfWeekEnabled;
            _dayOfWeekStart.Value = Clamp(_dayOfWeekStart, s.DayOfWeekStart);
            _dayOfWeekEnd.Value = Clamp(_dayOfWeekEnd, s.DayOfWeekEnd);
            _dayOfMonthEnabled.Checked = s.DayOfMonthEnabled;
            _dayOfMonthStart.Value = Clamp(_dayOfMonthStart, s.DayOfMonthStart);
            _dayOfMonthEnd.Value = Clamp(_dayOfMonthEnd, s.DayOfMonthEnd);
            _bandwidthEnabled.Checked = s.BandwidthEnabled;
            _bandwidthType.SelectedItem = s.BandwidthType;
            _bandwidthMachine.Text = s.BandwidthMachine ?? "";
            for (int i = 0; i < _machineState.Items.Count; i++)
                _machineState.SetItemChecked(i, (s.MachineState & (LocalSchedulerItem.MachineLockedStateFlags)_machineState.Items[i]) != 0);
            _ipChanged.Checked = s.IPAddressChangedEnabled;
            _userLogin.Checked = s.UserLoginEvent;
            _randomDelay.Checked = s.RandomDelayChecked;
            _randomDelayHours.Value = Clamp(_randomDelayHours, s.RandomDelayHours);
            _minDelayMinutes.Value = Clamp(_minDelayMinutes, s.MinDelayMinutes);
        }

        private void Gather(ILocalSchedulerSettings s)
        {
            s.StartTimeEnabled = _startEnabled.Checked;
            s.StartDate = _start.Value;
            s.FrequencyEnabled = _frequencyEnabled.Checked;
            s.FrequencyValue = (int)_frequencyValue.Value;
            s.FrequencyType = (LocalSchedulerItem.FrequencyTypeEnum)_frequencyType.SelectedItem;
            s.TimeOfDayEnabled = _timeOfDayEnabled.Checked;
            s.HourOfDayStart = (int)_hourStart.Value;
            s.HourOfDayEnd = (int)_hourEnd.Value;
            s.DayOfWeekEnabled = _dayOfWeekEnabled.Checked;
            s.DayOfWeekStart = (int)_dayOfWeekStart.Value;
            s.DayOfWeekEnd = (int)_dayOfWeekEnd.Value;
            s.DayOfMonthEnabled = _dayOfMonthEnabled.Checked;
            s.DayOfMonthStart = (int)_dayOfMonthStart.Value;
            s.DayOfMonthEnd = (int)_dayOfMonthEnd.Value;
            s.BandwidthEnabled = _bandwidthEnabled.Checked;
            s.BandwidthType = (LocalSchedulerItem.BandwidthTypeEnum)_bandwidthType.SelectedItem;
            s.BandwidthMachine = _bandwidthMachine.Text;
            LocalSchedulerItem.MachineLockedStateFlags state = LocalSchedulerItem.MachineLockedStateFlags.NoneChecked;
            foreach (LocalSchedulerItem.MachineLockedStateFlags flag in _machineState.CheckedItems)
                state |= flag;
            s.MachineState = state;
            s.IPAddressChangedEnabled = _ipChanged.Checked;
            s.UserLoginEvent = _userLogin.Checked;
            s.RandomDelayChecked = _randomDelay.Checked;
            s.RandomDelayHours = (int)_randomDelayHours.Value;
            s.MinDelayMinutes = (int)_minDelayMinutes.Value;
        }

        private static CheckBox Check(string text)
        {
            return new CheckBox { Text = text, AutoSize = true };
        }

        private static NumericUpDown Number(int min, int max)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, Width = 60 };
        }

        private static ComboBox Choice(Type enumType)
        {
            ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
            foreach (object value in Enum.GetValues(enumType))
                box.Items.Add(value);
            box.SelectedIndex = 0;
            return box;
        }

        private static decimal Clamp(NumericUpDown box, int value)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private static void Row(TableLayoutPanel table, params Control[] controls)
        {
            int row = table.RowCount++;
            for (int i = 0; i < controls.Length; i++)
                table.Controls.Add(controls[i], i, row);
        }
    }

    /// <summary>The dialog that edits a schedule and, unless switched off, the command line it runs.</summary>
    public class LocalSchedulerCommandForm : Form
    {
        private readonly ILocalSchedulerSettings _settings;
        private readonly LocalSchedulerListItem _listItem;
        private readonly SchedulerPanel _panel = new SchedulerPanel { Dock = DockStyle.Fill };
        private readonly TextBox _command = new TextBox { Dock = DockStyle.Top };
        private readonly Button _help = new Button { Text = "Help", DialogResult = DialogResult.None };
        private HelpIDs _helpID;
        private string _helpUrl;

        public LocalSchedulerCommandForm(ILocalSchedulerSettings settings)
        {
            _settings = settings ?? new LocalSchedulerItem();
            Text = "Local scheduler";
            Size = new Size(500, 480);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            _help.Click += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(_helpUrl))
                    HelpApi.Help.ShowHelp(_helpUrl);
                else
                    HelpApi.Help.ShowHelp(_helpID);
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { cancel, ok, _help });
            Controls.Add(_panel);
            Controls.Add(_command);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            _panel.CompleteSettings = _settings;
        }

        /// <summary>Edits the schedule of a listed item (its conditions and command line).</summary>
        public LocalSchedulerCommandForm(LocalSchedulerListItem item, bool commandlineEnabled)
            : this(item.LocalSchedulerSettings)
        {
            _listItem = item;
            _command.Text = item.Parameter ?? "";
            CommandlineEnabled = commandlineEnabled;
        }

        public bool CommandlineEnabled
        {
            get { return _command.Visible; }
            set { _command.Visible = value; }
        }

        /// <summary>Titles the dialog for a task's schedule and points its help at the topic.</summary>
        public void CustomizeForPatternFileUpdates(string caption, HelpIDs helpID)
        {
            if (!string.IsNullOrEmpty(caption))
                Text = caption;
            _helpID = helpID;
            CommandlineEnabled = false;
        }

        public void CustomizeForPatternFileUpdates(string caption, string helpUrl)
        {
            CustomizeForPatternFileUpdates(caption, default(HelpIDs));
            _helpUrl = helpUrl;
        }

        /// <summary>Edits a client configuration's schedule, which runs no command of its own.</summary>
        public void EnableForClientConfig()
        {
            CommandlineEnabled = false;
        }

        public void EnableForClientConfigRevert()
        {
        }

        /// <summary>Linux agents know neither machine states nor bandwidth conditions.</summary>
        public void AdjustForLinuxPanels()
        {
            _panel.HideMachineConditions();
        }

        /// <summary>The schedule with the dialog's values written into it.</summary>
        public ILocalSchedulerSettings GatherContent()
        {
            ILocalSchedulerSettings settings = _panel.CompleteSettings;
            if (_listItem != null)
                _listItem.Parameter = _command.Text;
            return settings;
        }
    }

    public static class LocalSchedulerConfigWizard
    {
        /// <summary>Writes what the dialog shows into the schedule.</summary>
        public static void SaveItemParameters(LocalSchedulerCommandForm form, LocalSchedulerItem item)
        {
            ILocalSchedulerSettings edited = form.GatherContent();
            if (!ReferenceEquals(edited, item))
                item.CopyFrom(edited);
        }
    }
}
