/*
 * Keeps one local-scheduler schedule in a single shared item and moves it between a modal settings
 * dialog, an agent behavior's name/value pairs, and a typed scheduler item for business calls. The
 * constructor seeds a daily default, the dialog method lets the user edit it, and
 * WriteScheduleDataToBehavior and ReadScheduleDataFromBehavior turn it into and back from keys
 * built as a fixed base name plus a caller-supplied suffix. The suffix must be the same for a
 * write and its later read, so several schedules can live in one behavior under different
 * suffixes. ReturnILocalSchedulerSettings and CopyLocalSchedulerSettings copy the same state into
 * a new scheduler item or into another helper.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    /// <summary>
    /// Supports the Local Scheduler Services Behavior.
    /// </summary>
    public class LocalSchedulerHelper
    {
        #region Member Variables
        // this holds all of the local scheduler times
        private LocalSchedulerListItem m_timeSettings = new LocalSchedulerListItem("", "");
		#endregion

		#region Constructors
		/// <summary>
		/// Every new helper starts from the same defaults, so a caption or a write done before any
		/// read or dialog still describes a full daily schedule starting now.
		/// </summary>
		public LocalSchedulerHelper()
		{
            this.SetDefaultStartTimeAndFrequency();
		}
		#endregion

        #region Public Methods

        /// <summary>
        /// Returns a string describing the schedule configuration settings that are currently set.
        /// </summary>
        /// <returns></returns>
        public string FormatScheduleSettingsCaption()
        {
            // The caption is whatever the shared item reports, so it reflects the latest dialog
            // save or behavior read.
            return m_timeSettings.DescriptionNoName;
        }

        /// <summary>
        /// Sets the start time to now and the frequency to every 1 day.
        /// </summary>
        internal void SetDefaultStartTimeAndFrequency()
        {
            // The start time is taken when this runs, not when it is later saved, so a helper kept
            // open for a while writes its creation time.
            m_timeSettings.StartTime = System.DateTime.Now;
            m_timeSettings.StartTimeEnabled = true;

            // Yes, we're doing a frequency of every 1 day by default instead of once a day.
            m_timeSettings.FrequencyType = LocalSchedulerItem.FrequencyTypeEnum.Day;
            // With Day and a value of 1, WriteScheduleDataToBehavior derives
            // AVLocalSchedFreqSeconds as 1 * 24 * 60 * 60 = 86400.
            m_timeSettings.FrequencyValue = 1;
            m_timeSettings.FrequencyEnabled = true;
            // A one-hour random delay is written as locSchedRandomDelayMinutes = 60, and
            // ReadScheduleDataFromBehavior turns 60 back into 1 hour and re-checks the box, so
            // this default survives a round trip.
            m_timeSettings.RandomDelayChecked = true;
            m_timeSettings.RandomDelayHours = 1;
        }


        /// <summary>
        /// Passes the default help ID; because the main overload tests helpUrl first, that ID is
        /// used only when helpUrl is null or empty.
        /// </summary>
        public void GetLocalSchedulerSettings(System.Windows.Forms.Form parent, string caption, string helpUrl)
        {
            GetLocalSchedulerSettings(parent, caption, default(CyviVia.ManagementSuite.WinConsole.Help.HelpIDs), helpUrl);
        }

        /// <summary>
        /// Gets the local scheduler settings from the customer and puts them in the class member variables.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="caption"></param>
		public void GetLocalSchedulerSettings(Form parent, string caption, HelpIDs helpID, string helpUrl = null)
		{
            // The dialog is built around the shared settings item, so it opens showing the current
            // schedule.
            LocalSchedulerCommandForm scriptConfig = new LocalSchedulerCommandForm(m_timeSettings, false);
            // A non-empty URL takes priority; only when there is no URL does the help ID pick the
            // help content.
            if (!String.IsNullOrEmpty(helpUrl))
            {
                scriptConfig.CustomizeForPatternFileUpdates(caption, helpUrl);
            }
            else
            {
                scriptConfig.CustomizeForPatternFileUpdates(caption, helpID);
            }
			
			// ShowDialog is modal and blocks until the user closes the form.
			DialogResult result =  scriptConfig.ShowDialog(parent);
			if (result == DialogResult.OK)
			{
                // SaveItemParameters runs only on OK; on Cancel or any other result this method
                // writes nothing back into the settings.
                LocalSchedulerConfigWizard.SaveItemParameters(scriptConfig, m_timeSettings.LocalSchedulerSettings);
            }
		}

        /// <summary>
        /// For each setting we have, write out the setting name and value to the specified Agent Behavior.
        /// </summary>
        /// <param name="suffix"></param>
        /// <param name="ab"></param>
		public void WriteScheduleDataToBehavior(string suffix, AgentBehavior ab)
		{
			// Each key is the base name plus the suffix, e.g. suffix "2" gives
			// "AVLocalSchedCommand2"; ReadScheduleDataFromBehavior and ClearLocalSchedulerParams
			// build the same names.
			ab.AddPair("AVLocalSchedCommand" + suffix, m_timeSettings.Command.ToString());
			ab.AddPair("AVLocalSchedParameter" + suffix, m_timeSettings.Parameter);
			ab.AddPair("AVLocalSchedStartTimeEnabled" + suffix, m_timeSettings.StartTimeEnabled);
            // The start time is stored as a time_t number, and the reader turns it back into a
            // DateTime with TimeTToDateTime.
            ab.AddPair("AVLocalSchedStartTimeT" + suffix, Database.Database.DateTimeToTimeT(m_timeSettings.StartTime).ToString());

            ab.AddPair("AVLocalSchedFreqEnabled" + suffix, m_timeSettings.FrequencyEnabled);
            // The enum is written as its integer text, e.g. "2"; Enum.Parse in the reader accepts
            // that numeric form.
            ab.AddPair("AVLocalSchedFreqType" + suffix, ((int)m_timeSettings.FrequencyType).ToString());
            ab.AddPair("AVLocalSchedFreqVal" + suffix, m_timeSettings.FrequencyValue.ToString());
            // The interval in seconds is derived from the type: Minute multiplies by 60, Hour by
            // 3600 and Day by 86400, e.g. Hour with value 2 gives 7200; any other type leaves 0.
            // The reader never reads this key back.
            int seconds = 0;
            switch (m_timeSettings.FrequencyType)
            {
                case LocalSchedulerItem.FrequencyTypeEnum.Minute:
                    seconds = m_timeSettings.FrequencyValue * 60;
                    break;
                case LocalSchedulerItem.FrequencyTypeEnum.Hour:
                    seconds = m_timeSettings.FrequencyValue * 60 * 60;
                    break;
                case LocalSchedulerItem.FrequencyTypeEnum.Day:
                    // In the default unchecked context a day count above 24855 goes past the Int32
                    // range and wraps to a negative number.
                    seconds = m_timeSettings.FrequencyValue * 24 * 60 * 60;
                    break;
                default:
                    break;
            }
            ab.AddPair("AVLocalSchedFreqSeconds" + suffix, seconds.ToString());

            ab.AddPair("AVLocalSchedBandwidthEnabled" + suffix, m_timeSettings.BandwidthEnabled);
            ab.AddPair("AVLocalSchedBandwidthType" + suffix, ((int)m_timeSettings.BandwidthType).ToString());
            ab.AddPair("AVLocalSchedBandwidthMach" + suffix, m_timeSettings.BandwidthMachine);
            // The bandwidth type is written twice, as its integer and as a letter (Read R, Write
            // W, Local L); any other type writes an empty letter.
            String bandwidthTypeString = "";
            switch (m_timeSettings.BandwidthType)
            {
                case LocalSchedulerItem.BandwidthTypeEnum.Read:
                    bandwidthTypeString = "R";
                    break;
                case LocalSchedulerItem.BandwidthTypeEnum.Write:
                    bandwidthTypeString = "W";
                    break;
                case LocalSchedulerItem.BandwidthTypeEnum.Local:
                    bandwidthTypeString = "L";
                    break;
            }
            ab.AddPair("AVLocalSchedBandwidthClientVal" + suffix, bandwidthTypeString);

            // Time-of-day keys are written only while the option is on; whenever the flag reads
            // false, the reader sets both hours to 0.
            if (m_timeSettings.TimeOfDayEnabled)
            {
                ab.AddPair("AVLocalSchedTimeOfDayEnabled" + suffix, true);
                ab.AddPair("AVLocalSchedStartHourOfDay" + suffix, m_timeSettings.HourOfDayStart.ToString());
                ab.AddPair("AVLocalSchedEndHourOfDay" + suffix, m_timeSettings.HourOfDayEnd.ToString());
            }

            // Day-of-week and day-of-month ranges are written whether or not their flag is on; the
            // reader ignores the stored values when the flag is false.
            ab.AddPair("AVLocalSchedDayOfWeekEnabled" + suffix, m_timeSettings.DayOfWeekEnabled);
            ab.AddPair("AVLocalSchedStartDayOfWeek" + suffix, m_timeSettings.DayOfWeekStart.ToString());
            ab.AddPair("AVLocalSchedEndDayOfWeek" + suffix, m_timeSettings.DayOfWeekEnd.ToString());

            ab.AddPair("AVLocalSchedDayOfMonthEnabled" + suffix, m_timeSettings.DayOfMonthEnabled);
            ab.AddPair("AVLocalSchedStartDayOfMonth" + suffix, m_timeSettings.DayOfMonthStart.ToString());
            ab.AddPair("AVLocalSchedEndDayOfMonth" + suffix, m_timeSettings.DayOfMonthEnd.ToString());

            // The numeric flags are the form the reader parses back; the readable name is written
            // alongside and is not read in this class.
            ab.AddPair("MachineState" + suffix, (int)m_timeSettings.MachineLockedState);
            ab.AddPair("MachineState_Readable" + suffix, m_timeSettings.MachineLockedState.ToString());

            ab.AddPair("AVLocalSchedIpChangedEnabled" + suffix, m_timeSettings.IPAddressChangedEnabled);

            // Don't even write it if it is set to false.  There are several uses of this package so if we default them
            // to empty, that is fine.
            if (m_timeSettings.UserLoginEvent)
            {
                // A missing key is read back with GetBool, the same as for every other flag here.
                ab.AddPair("LocSchedUserLoginEvent" + suffix, m_timeSettings.UserLoginEvent);
            }

            // Do not write to behavior, value is zero by default. Applies to Random Task Delay
            if (m_timeSettings.RandomDelayHours > 0)
            {
                // Hours are stored as minutes, e.g. 2 hours becomes 120; the reader divides by 60,
                // so whole hours round-trip exactly.
                ab.AddPair("locSchedRandomDelayMinutes" + suffix, m_timeSettings.RandomDelayHours * 60);
            }

            // Do not write to behavior, value is zero by default. Applies to Minimum Task Delay
            if (m_timeSettings.MinDelayMinutes > 0)
            {
                // Written only above zero, so a missing key is read back as 0 through
                // GetIntValue's default.
                ab.AddPair("locSchedMinDelayMinutes" + suffix, m_timeSettings.MinDelayMinutes);
            }
        }
        #endregion

        #region Scheduling
        /// <summary>
        /// Checks to see whether an Agent Behavior contains any scheduling information for the specified type of operation.
        /// </summary>
        /// <param name="suffix"></param>
        /// <param name="ab"></param>
        /// <returns></returns>
        public bool BehaviorContainsScheduleInfo(string suffix, AgentBehavior ab)
        {
            // Only the start-time-enabled key is checked, and only its presence counts: any value,
            // even an empty one, makes the result true.
            string name = "AVLocalSchedStartTimeEnabled" + suffix;
            foreach (NameValuePair p in ab.values)
            {
                // The comparison ignores case, so "avlocalschedstarttimeenabled" with the same
                // suffix also matches.
                if (String.Compare(p.Name, name, true) == 0)
                    return true;
            }
            // Also the result when the behavior holds no pairs.
            return false;
        }

        /// <summary>
        /// We keep our most recent settings in an AgentBehavior.  We call this function both when the user is reading
        /// in a behavior that was already on the server AND when they create a new one and decide to copy it from an
        /// existing one.  Either action means we need to read the specified behavior and set our local parameters
        /// accordingly.
        /// </summary>
        /// <param name="suffix"></param>
        /// <param name="ab"></param>
		public void ReadScheduleDataFromBehavior(string suffix, AgentBehavior ab)
		{
            // Command takes the raw string, the same text the writer produced with ToString.
            m_timeSettings.Command = ab.GetValue("AVLocalSchedCommand" + suffix);
			m_timeSettings.Parameter = ab.GetValue("AVLocalSchedParameter" + suffix);

            m_timeSettings.StartTimeEnabled = ab.GetBool("AVLocalSchedStartTimeEnabled" + suffix);
            // Now is the fallback start time, replaced only when the start time is enabled and its
            // stored value converts.
            m_timeSettings.StartTime = System.DateTime.Now;
            if(m_timeSettings.StartTimeEnabled)
            {
				try
				{ 
					// A missing key gives 0 through GetIntValue's default and is converted as
					// time_t 0; any exception during the conversion falls back to now.
					m_timeSettings.StartTime = Database.Database.TimeTToDateTime(ab.GetIntValue("AVLocalSchedStartTimeT" + suffix, 0));
				}
				catch(Exception)
				{
					m_timeSettings.StartTime = System.DateTime.Now;
				}		
			}

            m_timeSettings.FrequencyEnabled = ab.GetBool("AVLocalSchedFreqEnabled" + suffix);
  
            // These are the values used when frequency is off, the same as in
            // SetDefaultStartTimeAndFrequency.
            m_timeSettings.FrequencyType = LocalSchedulerItem.FrequencyTypeEnum.Day;
            m_timeSettings.FrequencyValue = 1;
            if (m_timeSettings.FrequencyEnabled)
            {
                // Enum.Parse has no try here: a missing key throws ArgumentNullException and text
                // that is not a name or number throws ArgumentException, and either leaves this
                // method.
                m_timeSettings.FrequencyType = (LocalSchedulerItem.FrequencyTypeEnum)Enum.Parse(typeof(LocalSchedulerItem.FrequencyTypeEnum), ab.GetValue("AVLocalSchedFreqType" + suffix));
                // Convert.ToInt32 returns 0 for a null string but throws FormatException for empty
                // or non-numeric text.
                m_timeSettings.FrequencyValue = Convert.ToInt32(ab.GetValue("AVLocalSchedFreqVal" + suffix));
            }

            m_timeSettings.BandwidthEnabled = ab.GetBool("AVLocalSchedBandwidthEnabled" + suffix);

            // Read and an empty machine name are what the item keeps when bandwidth limiting is
            // off.
            m_timeSettings.BandwidthType = LocalSchedulerItem.BandwidthTypeEnum.Read;
            m_timeSettings.BandwidthMachine = "";
            if (m_timeSettings.BandwidthEnabled)
            {
                m_timeSettings.BandwidthType = (LocalSchedulerItem.BandwidthTypeEnum)Enum.Parse(typeof(LocalSchedulerItem.BandwidthTypeEnum), ab.GetValue("AVLocalSchedBandwidthType" + suffix));
                m_timeSettings.BandwidthMachine = ab.GetValue("AVLocalSchedBandwidthMach" + suffix);
            }


            m_timeSettings.TimeOfDayEnabled = ab.GetBool("AVLocalSchedTimeOfDayEnabled" + suffix);
            if (m_timeSettings.TimeOfDayEnabled)
            {
                // If a key is missing, the GetIntValue defaults give a 0 to 23 window.
                m_timeSettings.HourOfDayStart = ab.GetIntValue("AVLocalSchedStartHourOfDay" + suffix, 0);
                m_timeSettings.HourOfDayEnd = ab.GetIntValue("AVLocalSchedEndHourOfDay" + suffix, 23);
            }
            else
            {
                m_timeSettings.HourOfDayStart = 0;
                m_timeSettings.HourOfDayEnd = 0;
            }

            m_timeSettings.DayOfWeekEnabled = ab.GetBool("AVLocalSchedDayOfWeekEnabled" + suffix);
            // Disabled day-of-week ranges read as 0 to 0, while day-of-month ranges below read as
            // 1 to 1.
            m_timeSettings.DayOfWeekStart = 0;
            m_timeSettings.DayOfWeekEnd = 0;
            if (m_timeSettings.DayOfWeekEnabled)
            {
                m_timeSettings.DayOfWeekStart = Convert.ToInt32(ab.GetValue("AVLocalSchedStartDayOfWeek" + suffix));
                m_timeSettings.DayOfWeekEnd = Convert.ToInt32(ab.GetValue("AVLocalSchedEndDayOfWeek" + suffix));
            }

            m_timeSettings.DayOfMonthEnabled = ab.GetBool("AVLocalSchedDayOfMonthEnabled" + suffix);
            m_timeSettings.DayOfMonthStart = 1;
            m_timeSettings.DayOfMonthEnd = 1;
            if (m_timeSettings.DayOfMonthEnabled)
            {
                m_timeSettings.DayOfMonthStart = Convert.ToInt32(ab.GetValue("AVLocalSchedStartDayOfMonth" + suffix));
                m_timeSettings.DayOfMonthEnd = Convert.ToInt32(ab.GetValue("AVLocalSchedEndDayOfMonth" + suffix));
            }


            // Read the new one first
            m_timeSettings.MachineLockedState = LocalSchedulerItem.MachineLockedStateFlags.NoneChecked;
            // The numeric MachineState key takes priority; the older keys are consulted only when
            // it is missing or empty.
            string value = ab.GetValue("MachineState" + suffix);

            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    // Any integer is cast straight to the flags type; text that is not an integer
                    // hits the empty catch and leaves NoneChecked.
                    m_timeSettings.MachineLockedState = (LocalSchedulerItem.MachineLockedStateFlags)Int32.Parse(value);
                }
                catch
                {
                }
            }
            else
            {
                // Read the old one
                value = ab.GetValue("AVLocalSchedUserEnabled" + suffix);
                // Turning null into an empty string lets the ToLower calls below run without
                // throwing.
                if (string.IsNullOrEmpty(value)) value = ""; // get around stupid warning
                // Lowercasing makes the match case-insensitive: "True" gives ScriptAlsoUnlocks,
                // and "FALSE" or an empty value gives NoneChecked.
                if (value.ToLower() == "true")
                {
                    m_timeSettings.MachineLockedState = LocalSchedulerItem.MachineLockedStateFlags.ScriptAlsoUnlocks;
                }
                else if (value.ToLower() == "false" || value.Length == 0)
                {
                    m_timeSettings.MachineLockedState = LocalSchedulerItem.MachineLockedStateFlags.NoneChecked;
                }
                else
                {
                    try
                    {
                        // Any other text is tried as a name of the old enum and converted to the
                        // new flags with OldMachineStateToNew; the result is OR-ed in, and text
                        // that does not parse is ignored.
                        LocalSchedulerItem.OldMachineLockedStateEnum lockedState = (LocalSchedulerItem.OldMachineLockedStateEnum)Enum.Parse(typeof(LocalSchedulerItem.OldMachineLockedStateEnum), value);
                        this.m_timeSettings.MachineLockedState |= LocalSchedulerItem.OldMachineStateToNew(lockedState);
                    }
                    catch
                    {
                    }
                }

                // The second old key is always tried as well, and its converted flags are OR-ed
                // onto those from the first, so both old keys can add to the state; a missing or
                // bad value is ignored by the empty catch.
                try
                {
                    value = ab.GetValue("LocSchedMachineState" + suffix);
                    LocalSchedulerItem.OldMachineLockedStateEnum lockedState = (LocalSchedulerItem.OldMachineLockedStateEnum)Enum.Parse(typeof(LocalSchedulerItem.OldMachineLockedStateEnum), value);
                    this.m_timeSettings.MachineLockedState |= LocalSchedulerItem.OldMachineStateToNew(lockedState);
                }
                catch
                {
                }
            } 

            m_timeSettings.IPAddressChangedEnabled = ab.GetBool("AVLocalSchedIpChangedEnabled" + suffix);
            m_timeSettings.UserLoginEvent = ab.GetBool("LocSchedUserLoginEvent" + suffix);
            // Integer division drops partial hours: 90 stored minutes gives 1 hour, and 30 gives
            // 0.
            m_timeSettings.RandomDelayHours = ab.GetIntValue("locSchedRandomDelayMinutes" + suffix, 0) / 60;
            m_timeSettings.MinDelayMinutes = ab.GetIntValue("locSchedMinDelayMinutes" + suffix, 0);
            // The checkbox is not stored on its own but follows from the hours, so 30 stored
            // minutes also turns the random delay off.
            m_timeSettings.RandomDelayChecked = m_timeSettings.RandomDelayHours == 0 ? false : true;
        }

        /// <summary>
        /// Builds an ILocalSchedulerSettings data object for passing into the various Add and Update methods of the BizObjects.
        /// </summary>
        /// <returns></returns>
        public ILocalSchedulerSettings ReturnILocalSchedulerSettings<LOCALSCHEDULERITEMTYPE>() where LOCALSCHEDULERITEMTYPE : LocalSchedulerItem, new()
        {
            // The new() constraint lets the caller choose which LocalSchedulerItem subtype gets
            // built and returned.
            LOCALSCHEDULERITEMTYPE localSchedulerSettings = new LOCALSCHEDULERITEMTYPE();

            localSchedulerSettings.StartTimeEnabled = this.m_timeSettings.StartTimeEnabled;
            // Values that depend on an enabled flag are copied only when that flag is on;
            // otherwise the new item keeps whatever its own constructor set.
            if (localSchedulerSettings.StartTimeEnabled)
            {
                localSchedulerSettings.StartDate = this.m_timeSettings.StartTime;
            }

            localSchedulerSettings.FrequencyEnabled = this.m_timeSettings.FrequencyEnabled;
            if (localSchedulerSettings.FrequencyEnabled)
            {
                localSchedulerSettings.FrequencyType = this.m_timeSettings.FrequencyType;
                localSchedulerSettings.FrequencyValue = this.m_timeSettings.FrequencyValue;
            }

            localSchedulerSettings.BandwidthEnabled = this.m_timeSettings.BandwidthEnabled;
            if (localSchedulerSettings.BandwidthEnabled)
            {
                localSchedulerSettings.BandwidthType = this.m_timeSettings.BandwidthType;
                localSchedulerSettings.BandwidthMachine = this.m_timeSettings.BandwidthMachine;
            }

            localSchedulerSettings.TimeOfDayEnabled = this.m_timeSettings.TimeOfDayEnabled;
            if (localSchedulerSettings.TimeOfDayEnabled)
            {
                localSchedulerSettings.HourOfDayStart = this.m_timeSettings.HourOfDayStart;
                localSchedulerSettings.HourOfDayEnd = this.m_timeSettings.HourOfDayEnd;
            }

            localSchedulerSettings.DayOfWeekEnabled = this.m_timeSettings.DayOfWeekEnabled;
            if (localSchedulerSettings.DayOfWeekEnabled)
            {
                localSchedulerSettings.DayOfWeekStart = this.m_timeSettings.DayOfWeekStart;
                localSchedulerSettings.DayOfWeekEnd = this.m_timeSettings.DayOfWeekEnd;
            }

            localSchedulerSettings.DayOfMonthEnabled = this.m_timeSettings.DayOfMonthEnabled;
            if (localSchedulerSettings.DayOfMonthEnabled)
            {
                localSchedulerSettings.DayOfMonthStart = this.m_timeSettings.DayOfMonthStart;
                localSchedulerSettings.DayOfMonthEnd = this.m_timeSettings.DayOfMonthEnd;
            }

            // The local MachineLockedState flags go into the item's MachineState property as they
            // are.
            localSchedulerSettings.MachineState = this.m_timeSettings.MachineLockedState;

            localSchedulerSettings.IPAddressChangedEnabled = this.m_timeSettings.IPAddressChangedEnabled;
            localSchedulerSettings.UserLoginEvent = this.m_timeSettings.UserLoginEvent;
            localSchedulerSettings.RandomDelayHours = this.m_timeSettings.RandomDelayHours;
            localSchedulerSettings.MinDelayMinutes = this.m_timeSettings.MinDelayMinutes;
            // The delay values and the login event are copied without any flag check.
            localSchedulerSettings.RandomDelayChecked = this.m_timeSettings.RandomDelayChecked;

            return localSchedulerSettings;
        }
        #endregion

 		#region Clear and Copy State
		/// <summary>
        /// This used to clear all of the data but because the service behaviors are froms different perspectives, it only writes blanks out for the
        /// values that the Local Scheduler Service Behavior knows about.
		/// </summary>
		/// <param name="suffix"></param>
		/// <param name="ab"></param>
		public void ClearLocalSchedulerParams(string suffix, AgentBehavior ab)
		{
            // Only these base names are blanked; keys such as AVLocalSchedStartTimeT,
            // MachineState, LocSchedUserLoginEvent and the delay keys keep their values.
            string[] values = new string[] { "AVLocalSchedCommand", "AVLocalSchedParameter", "AVLocalSchedStartTimeEnabled", 
                "AVLocalSchedFreqEnabled", "AVLocalSchedFreqType", "AVLocalSchedFreqVal", 
                "AVLocalSchedBandwidthEnabled", "AVLocalSchedBandwidthType", "AVLocalSchedBandwidthMach", 
                "AVLocalSchedTimeOfDayEnabled", "AVLocalSchedStartHourOfDay", "AVLocalSchedEndHourOfDay", 
                "AVLocalSchedDayOfWeekEnabled", "AVLocalSchedStartDayOfWeek", "AVLocalSchedEndDayOfWeek", 
                "AVLocalSchedDayOfMonthEnabled", "AVLocalSchedStartDayOfMonth", "AVLocalSchedEndDayOfMonth", 
                "AVLocalSchedUserEnabled", "AVLocalSchedIpChangedEnabled" };
			
			foreach(string s in values)
			{
				// Each name is written as an empty value with the suffix appended, not removed, so
				// a later read sees blank strings for these keys.
				ab.AddPair(s + suffix, "");
			}
		}

        /// <summary>
        /// This is used when the user creates a new behavior and decides to use an existing one for a template.
        /// We need to read the existing one into our help class so that we can write it out into the new object.
        /// We also use it when we're reading the data from the behavior that already exists on the server.
        /// </summary>
        /// <param name="dest"></param>
		internal void CopyLocalSchedulerSettings( LocalSchedulerHelper dest)
		{
			// Values are assigned into dest's own item one by one, so the two helpers do not share
			// a settings object and later edits to one don't reach the other.
			dest.m_timeSettings.Command = this.m_timeSettings.Command;
			dest.m_timeSettings.Parameter = this.m_timeSettings.Parameter;
            dest.m_timeSettings.StartTime = this.m_timeSettings.StartTime;
            dest.m_timeSettings.FrequencyType = this.m_timeSettings.FrequencyType;
            dest.m_timeSettings.FrequencyValue = this.m_timeSettings.FrequencyValue;
            dest.m_timeSettings.BandwidthType = this.m_timeSettings.BandwidthType;
            dest.m_timeSettings.BandwidthMachine = this.m_timeSettings.BandwidthMachine;
            dest.m_timeSettings.HourOfDayStart = this.m_timeSettings.HourOfDayStart;
            dest.m_timeSettings.HourOfDayEnd = this.m_timeSettings.HourOfDayEnd;
            dest.m_timeSettings.DayOfWeekStart = this.m_timeSettings.DayOfWeekStart;
            dest.m_timeSettings.DayOfWeekEnd = this.m_timeSettings.DayOfWeekEnd;
            dest.m_timeSettings.DayOfMonthStart = this.m_timeSettings.DayOfMonthStart;
            dest.m_timeSettings.DayOfMonthEnd = this.m_timeSettings.DayOfMonthEnd;
            dest.m_timeSettings.StartTimeEnabled = this.m_timeSettings.StartTimeEnabled;
            dest.m_timeSettings.FrequencyEnabled = this.m_timeSettings.FrequencyEnabled;
            dest.m_timeSettings.MachineLockedState = this.m_timeSettings.MachineLockedState;
            dest.m_timeSettings.UserLoginEvent = this.m_timeSettings.UserLoginEvent;
            dest.m_timeSettings.MachineLockedState = this.m_timeSettings.MachineLockedState;
            dest.m_timeSettings.RandomDelayHours = this.m_timeSettings.RandomDelayHours;
            dest.m_timeSettings.MinDelayMinutes = this.m_timeSettings.MinDelayMinutes;
            dest.m_timeSettings.BandwidthEnabled = this.m_timeSettings.BandwidthEnabled;
            dest.m_timeSettings.TimeOfDayEnabled = this.m_timeSettings.TimeOfDayEnabled;
            dest.m_timeSettings.DayOfWeekEnabled = this.m_timeSettings.DayOfWeekEnabled;
            dest.m_timeSettings.DayOfMonthEnabled = this.m_timeSettings.DayOfMonthEnabled;
            dest.m_timeSettings.IPAddressChangedEnabled = this.m_timeSettings.IPAddressChangedEnabled;
        }
		#endregion

    }
}
