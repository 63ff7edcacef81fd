// Stand-in for the patch business layer's local schedules kept in a scan and repair setting: the frequent scan,
// the Linux scans and the pilot scan, each a local-scheduler item whose schedule is written into the setting's
// name/value pairs under the names the agents read (AVLocalSched...<suffix>, as the console's scheduler pages write
// them).
using System;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// A local schedule kept in a setting's pairs under its suffix (the scan, distribution, frequent scan, Linux and pilot
    /// schedules of a scan and repair setting).
    /// </summary>
    public static class ScheduleSettings
    {
        public static void Write(LocalSchedulerItem item, AgentBehavior behavior, string suffix)
        {
            behavior.SetPair("AVLocalSchedStartTimeEnabled" + suffix, item.StartTimeEnabled);
            behavior.SetPair("AVLocalSchedStartTimeT" + suffix, Database.Database.DateTimeToTimeT(item.StartDate));
            behavior.SetPair("AVLocalSchedFreqEnabled" + suffix, item.FrequencyEnabled);
            behavior.SetPair("AVLocalSchedFreqType" + suffix, (int)item.FrequencyType);
            behavior.SetPair("AVLocalSchedFreqVal" + suffix, item.FrequencyValue);
            behavior.SetPair("AVLocalSchedBandwidthEnabled" + suffix, item.BandwidthEnabled);
            behavior.SetPair("AVLocalSchedBandwidthType" + suffix, (int)item.BandwidthType);
            behavior.SetPair("AVLocalSchedBandwidthMach" + suffix, item.BandwidthMachine);
            behavior.SetPair("AVLocalSchedTimeOfDayEnabled" + suffix, item.TimeOfDayEnabled);
            behavior.SetPair("AVLocalSchedStartHourOfDay" + suffix, item.HourOfDayStart);
            behavior.SetPair("AVLocalSchedEndHourOfDay" + suffix, item.HourOfDayEnd);
            behavior.SetPair("AVLocalSchedDayOfWeekEnabled" + suffix, item.DayOfWeekEnabled);
            behavior.SetPair("AVLocalSchedStartDayOfWeek" + suffix, item.DayOfWeekStart);
            behavior.SetPair("AVLocalSchedEndDayOfWeek" + suffix, item.DayOfWeekEnd);
            behavior.SetPair("AVLocalSchedDayOfMonthEnabled" + suffix, item.DayOfMonthEnabled);
            behavior.SetPair("AVLocalSchedStartDayOfMonth" + suffix, item.DayOfMonthStart);
            behavior.SetPair("AVLocalSchedEndDayOfMonth" + suffix, item.DayOfMonthEnd);
            behavior.SetPair("MachineState" + suffix, (int)item.MachineState);
            behavior.SetPair("AVLocalSchedIpChangedEnabled" + suffix, item.IPAddressChangedEnabled);
            behavior.SetPair("LocSchedUserLoginEvent" + suffix, item.UserLoginEvent);
            behavior.SetPair("locSchedRandomDelayMinutes" + suffix, item.RandomDelayHours * 60);
            behavior.SetPair("locSchedMinDelayMinutes" + suffix, item.MinDelayMinutes);
        }

        public static void Read(LocalSchedulerItem item, AgentBehavior behavior, string suffix)
        {
            item.StartTimeEnabled = behavior.GetBool("AVLocalSchedStartTimeEnabled" + suffix, false);
            int startTime = behavior.GetIntValue("AVLocalSchedStartTimeT" + suffix, 0);
            if (startTime > 0)
                item.StartDate = Database.Database.TimeTToDateTime(startTime);
            item.FrequencyEnabled = behavior.GetBool("AVLocalSchedFreqEnabled" + suffix, false);
            item.FrequencyType = (LocalSchedulerItem.FrequencyTypeEnum)behavior.GetIntValue("AVLocalSchedFreqType" + suffix, (int)item.FrequencyType);
            item.FrequencyValue = behavior.GetIntValue("AVLocalSchedFreqVal" + suffix, item.FrequencyValue);
            item.BandwidthEnabled = behavior.GetBool("AVLocalSchedBandwidthEnabled" + suffix, false);
            item.BandwidthType = (LocalSchedulerItem.BandwidthTypeEnum)behavior.GetIntValue("AVLocalSchedBandwidthType" + suffix, (int)item.BandwidthType);
            item.BandwidthMachine = behavior.GetValue("AVLocalSchedBandwidthMach" + suffix) ?? item.BandwidthMachine;
            item.TimeOfDayEnabled = behavior.GetBool("AVLocalSchedTimeOfDayEnabled" + suffix, false);
            item.HourOfDayStart = behavior.GetIntValue("AVLocalSchedStartHourOfDay" + suffix, 0);
            item.HourOfDayEnd = behavior.GetIntValue("AVLocalSchedEndHourOfDay" + suffix, 23);
            item.DayOfWeekEnabled = behavior.GetBool("AVLocalSchedDayOfWeekEnabled" + suffix, false);
            item.DayOfWeekStart = behavior.GetIntValue("AVLocalSchedStartDayOfWeek" + suffix, item.DayOfWeekStart);
            item.DayOfWeekEnd = behavior.GetIntValue("AVLocalSchedEndDayOfWeek" + suffix, item.DayOfWeekEnd);
            item.DayOfMonthEnabled = behavior.GetBool("AVLocalSchedDayOfMonthEnabled" + suffix, false);
            item.DayOfMonthStart = behavior.GetIntValue("AVLocalSchedStartDayOfMonth" + suffix, item.DayOfMonthStart);
            item.DayOfMonthEnd = behavior.GetIntValue("AVLocalSchedEndDayOfMonth" + suffix, item.DayOfMonthEnd);
            item.MachineState = (LocalSchedulerItem.MachineLockedStateFlags)behavior.GetIntValue("MachineState" + suffix, (int)item.MachineState);
            item.IPAddressChangedEnabled = behavior.GetBool("AVLocalSchedIpChangedEnabled" + suffix, false);
            item.UserLoginEvent = behavior.GetBool("LocSchedUserLoginEvent" + suffix, false);
            item.RandomDelayHours = behavior.GetIntValue("locSchedRandomDelayMinutes" + suffix, 0) / 60;
            item.RandomDelayChecked = item.RandomDelayHours != 0;
            item.MinDelayMinutes = behavior.GetIntValue("locSchedMinDelayMinutes" + suffix, 0);
        }
    }

    /// <summary>
    /// The frequent (high-frequency) security scan: its schedule, whether it runs, the scan setting and group it scans
    /// with, and whether what it finds is repaired at once.
    /// </summary>
    public class HighFreqLocalSchedulerItem : LocalSchedulerItem
    {
        const string Suffix = "HighFreq";

        public bool SchedulingEnabled;
        public string SelectedBehavior;
        public string SelectedGroup;
        public bool AutoFix;

        public void LoadFromBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Read(this, behavior, Suffix);
            SchedulingEnabled = behavior.GetBool("HighFreqScanEnabled", false);
            SelectedBehavior = behavior.GetValue("HighFreqScanBehavior");
            SelectedGroup = behavior.GetValue("HighFreqScanGroup");
            AutoFix = behavior.GetBool("HighFreqScanAutoFix", false);
        }

        public void SaveToBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Write(this, behavior, Suffix);
            behavior.SetPair("HighFreqScanEnabled", SchedulingEnabled);
            behavior.SetPair("HighFreqScanBehavior", SelectedBehavior ?? "");
            behavior.SetPair("HighFreqScanGroup", SelectedGroup ?? "");
            behavior.SetPair("HighFreqScanAutoFix", AutoFix);
        }
    }

    /// <summary>
    /// The Linux distribution (definitions) scan's schedule.
    /// </summary>
    public class LinuxDistSchedulerPanelItem : LocalSchedulerItem
    {
        public void LoadFromBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Read(this, behavior, "LinuxDist");
        }

        public void SaveToBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Write(this, behavior, "LinuxDist");
        }
    }

    /// <summary>
    /// The Linux patch scan's schedule.
    /// </summary>
    public class LinuxPatchLocalSchedulerItem : LocalSchedulerItem
    {
        public void LoadFromBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Read(this, behavior, "LinuxPatch");
        }

        public void SaveToBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Write(this, behavior, "LinuxPatch");
        }
    }

    /// <summary>
    /// The pilot devices' scan: its schedule under "PilotGroup", and whether it runs. A setting saved before the local
    /// scheduler kept only "PilotSchedule_timed_enabled"; loading reads that, saving writes the current form and drops it.
    /// </summary>
    public class PilotSchedulerItem : LocalSchedulerItem
    {
        const string Suffix = "PilotGroup";
        const string OldTimedEnabled = "PilotSchedule_timed_enabled";

        public bool SchedulingEnabled;

        public void LoadFromBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Read(this, behavior, Suffix);
            if (behavior.GetValue(OldTimedEnabled) != null)
                StartTimeEnabled = behavior.GetBool(OldTimedEnabled, false);
            SchedulingEnabled = behavior.GetBool("PilotScanEnabled", false);
        }

        public void SaveToBehavior(AgentBehavior behavior)
        {
            ScheduleSettings.Write(this, behavior, Suffix);
            behavior.SetPair("PilotScanEnabled", SchedulingEnabled);
            behavior.RemovePair(OldTimedEnabled);
        }
    }
}
