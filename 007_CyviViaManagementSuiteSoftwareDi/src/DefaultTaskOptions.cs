using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Class detailing all the options of a task.  These options will be used as defaults everytime a
    /// new task (APM or otherwise) is created.
    /// </summary>
    public class DefaultTaskOptions
    {
        /// <summary>
        /// Defaults overridden in the constructor.
        /// </summary>
        public DefaultTaskOptions()
        {
            // XmlSerializer runs this constructor before applying stored elements, so any setting
            // missing from saved XML keeps these defaults.
            TaskType = ETask.TaskTypeEnum.Auto;
            InstallType = PolicyOperationMode.AnyAvailable;
            Interval = PolicyPeriodicInterval.Always;
            LeaveInPortal = false;
            wakeMachines = WakeupType.NO_WAKEUP;
        }
        /// <summary>
        /// Task type (push or policy).
        /// </summary>
        public ETask.TaskTypeEnum TaskType { get; set; }

        /// <summary>
        /// Specifies if managed client should select an available package or wait for a central directive. (policies only)
        /// </summary>
        public PolicyOperationMode InstallType { get; set; }

        /// <summary>
        /// How should the managed client check central for an update. (push or policies)
        /// </summary>
        public PolicyPeriodicInterval Interval { get; set; }

        /// <summary>
        /// Should the scheduler leave packages in the portal after tasks are finished. (policies only)
        /// </summary>
        public bool LeaveInPortal;

        /// <summary>
        /// Should Wake on LAN be enabled on machines. (push only)
        /// </summary>
        public WakeupType wakeMachines;

        /// <summary>
        /// Simple structure to hold some task override values.
        /// This is for serializaion purposes which don't serialize KeyValuePairs.
        /// This get's converted into regular key/value pairs when loaded.
        /// </summary>
        [XmlArray("Overrides"), XmlArrayItem("p", typeof(NameValuePair))]
        public List<NameValuePair> Overrides;

        /// <summary>
        /// Only these task overrides are captured as defaults by LoadSettingsFromETask; any other
        /// override on the source task is not carried over.
        /// </summary>
        private static List<string> overridesToMove = new List<string> { "UseAcceleratedPush", "UseDNSResolution", "WaitForMachines" };

        /// <summary>
        /// Simple structure to hold RunInfos.  This is for serializaion purposes which don't serialize KeyValuePairs.
        /// This get's converted into regular key/value pairs when loaded.
        /// </summary>
        [XmlArray("RunInfo"), XmlArrayItem("p", typeof(NameValuePair))]
        public List<NameValuePair> RunInfoPairs;

        /// <summary>
        /// Copy the default settings to the given task.  Task should already exist within the database.
        /// </summary>
        /// <param name="task">task to be changed to match the currently loaded settings</param>
        private void CopySettingsToETask(ETask task)
        {
            // A null task is ignored silently rather than reported.
            if (task == null) return;
            task.TaskType = TaskType;

            // A task without a client policy gets one here, so the policy fields below have a
            // place to be written.
            if (task.ClientPolicy == null)
                task.ClientPolicy = new ClientPolicy();

            task.ClientPolicy.PolicyInfo.Mode = InstallType;
            task.ClientPolicy.PolicyInfo.Interval = Interval;
            task.ClientPolicy.PolicyInfo.LeaveInPortal = LeaveInPortal;
            task.wakeMachines = wakeMachines;

            // The delivery method is chosen per task type. When no default is registered for that
            // type, a new DeliveryMethod is built on the cached database connection.
            DeliveryMethod dm = DefaultDeliveryMethod.Instance(TaskType).DefaultDM;
            if (dm == null)
                dm = new DeliveryMethod(DBCache.db.ConnectionString);
            task.deliveryMethod = dm._eDeliveryMethod;

            // Stored overrides are applied after the base fields. A null list, meaning none were
            // saved, leaves the task's overrides as they are.
            if (Overrides != null)
            {
                foreach (NameValuePair o in Overrides)
                    task.SetOverride(o.Name, o.Val);
            }
            // RunInfo is created only when there are stored pairs to add, so a task gets no empty
            // RunInfo from the defaults.
            if (RunInfoPairs != null)
            {
                if (task.ClientPolicy.RunInfo == null)
                    task.ClientPolicy.RunInfo = new CRunInfo();
                foreach (NameValuePair nvp in RunInfoPairs)
                    task.ClientPolicy.RunInfo.AddSetting(nvp.Name, nvp.Val);
            }
        }

        /// <summary>
        /// Load our settings from the given task.  This is the default settings are for tasks.
        /// </summary>
        /// <param name="task">task with valid values</param>
        private void LoadSettingsFromETask(ETask task)
        {
            // The task must not be null; it is dereferenced here without a check.
            this.TaskType = task.TaskType;

            // Without policy info on the task, these three settings keep their constructor
            // defaults.
            if (task.ClientPolicy != null && task.ClientPolicy.PolicyInfo != null)
            {
                this.InstallType = task.ClientPolicy.PolicyInfo.Mode;
                this.Interval = task.ClientPolicy.PolicyInfo.Interval;
                this.LeaveInPortal = task.ClientPolicy.PolicyInfo.LeaveInPortal;
            }
            this.wakeMachines = task.wakeMachines;

            //Create new overrides
            this.Overrides = new List<NameValuePair>();
            // Only listed overrides that have a value on the task are stored. Absent ones are left
            // out rather than saved as null.
            foreach (string o in overridesToMove)
            {
                string val = task.GetOverride(o, null);
                if (val != null)
                    Overrides.Add(new NameValuePair(o, val));
            }

            //Create new runinfo pairs
            if (task.ClientPolicy != null && task.ClientPolicy.RunInfo != null)
            {
                // RunInfoPairs stays null when the task has no RunInfo, so copying these defaults
                // later leaves a task's RunInfo untouched.
                this.RunInfoPairs = new List<NameValuePair>();
                foreach (NameValuePair nvp in task.ClientPolicy.RunInfo.SettingsAsList)
                    RunInfoPairs.Add(new NameValuePair(nvp.Name, nvp.Val));
            }
        }

        //Serialization/deserialization section
        public string ToXML()
        {
            try
            {
                XmlSerializer xmls = new XmlSerializer(this.GetType());
                // The serializer writes the writer's Encoding into the XML declaration, so this
                // writer decides the encoding named in the stored text.
                using (StringWriter sw = new UTF8StringWriter())
                {
                    xmls.Serialize(sw, this);
                    return sw.GetStringBuilder().ToString();
                }
            }
            catch (Exception e)
            {
                // On failure null is returned, and Save then stores that null value.
                RollingLog.Log("DefaultTaskOptions.ToXML failed: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Save the default settings.
        /// </summary>
        public bool Save()
        {
            try
            {
                // Only KeyValueException turns into a false result; any other exception reaches
                // the caller.
                Utilities.SaveKeyValuePair("SWDTaskSettings", "DefaultTaskOptions", ToXML());
                return true;
            }
            catch (KeyValueException)
            {
                return false;
            }
        }

        /// <summary>
        /// Load the default settings.
        /// </summary>
        /// <returns>Loaded DefaultTaskOptions class, possibly the empty constructed one</returns>
        public static DefaultTaskOptions Load()
        {
            try
            {
                // Any failure here, including a failed save of an upgraded format, falls back to
                // freshly constructed defaults.
                DefaultTaskOptions dto = FromXML(Utilities.GetStringKeyValuePair("SWDTaskSettings", "DefaultTaskOptions"));
                return dto;
            }
            catch { return LoadCannedDefaults(); }
        }

        /// <summary>
        /// Create a DefaultTaskOptions class from an XML string.  This will be used when saving and loading.
        /// </summary>
        /// <param name="xml">XML string</param>
        /// <returns>DefaultTaskOptions object populated from the XML, or new empty version</returns>
        public static DefaultTaskOptions FromXML(string xml)
        {
            // A null result is treated as a parse failure and triggers the old-format upgrade
            // below.
            DefaultTaskOptions dto = PolicySerialization.FromString<DefaultTaskOptions>(xml);
            if (dto == null)
            {
                bool found = false;
                //It can't deserialize < 9.09 non-enum exports.  Try to convert the string and force a re-import between them.
                if (xml.IndexOf("<wakeMachines>false") >= 0)
                {
                    xml = xml.Replace("<wakeMachines>false", "<wakeMachines>NO_WAKEUP");
                    found = true;
                }
                else if (xml.IndexOf("<wakeMachines>true") >= 0)
                {
                    xml = xml.Replace("<wakeMachines>true", "<wakeMachines>WAKEUP_SLEEP");
                    found = true;
                }
                // The converted text is parsed again and written back to the store, so later loads
                // read the enum form directly.
                if (found)
                {
                    dto = PolicySerialization.FromString<DefaultTaskOptions>(xml);
                    //Important-save the new converted version
                    Utilities.SaveKeyValuePair("SWDTaskSettings", "DefaultTaskOptions", xml);
                }
            }
            // The method never returns null. Unreadable XML yields constructor defaults.
            if (dto == null)
                dto = new DefaultTaskOptions();
            return dto;
        }

        /// <summary>
        /// Load defaults, but this time always new one
        /// </summary>
        /// <returns>DefaultTaskOptions with new default settings</returns>
        public static DefaultTaskOptions LoadCannedDefaults()
        {
            return new DefaultTaskOptions();
        }

        /// <summary>
        /// Set the given task with the currently saved default settings.  Task should already exist
        /// within the database, and the settings have to be saved somewhere beforehand.
        /// This just copies from the settings.
        /// </summary>
        /// <param name="task">task to be changed to mimic the passed options</param>
        public static void SettingsToETask(ETask task)
        {
            // The store is read again on every call, so each task gets the most recently saved
            // defaults.
            DefaultTaskOptions dTO = DefaultTaskOptions.Load();
            dTO.CopySettingsToETask(task);
        }
        /// <summary>
        /// Create DefaultTaskOptions, with the settings from the given task.  This is for
        /// creation of a new default settings package.
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static DefaultTaskOptions SettingsFromETask(ETask task)
        {
            DefaultTaskOptions dTO = new DefaultTaskOptions();
            dTO.LoadSettingsFromETask(task);
            return dTO;
        }
    }
}
