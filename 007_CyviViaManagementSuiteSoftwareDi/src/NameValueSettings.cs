using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Holds one console user's named settings as a list of name/value pairs, serialized to XML and
    /// stored under an application and key in the key/value store.
    /// </summary>
    public class NameValueSettings
    {
        /// <summary>
        /// Caches one XmlSerializer per type, because building a serializer is costly; access goes
        /// through GetSerializer, which locks the dictionary.
        /// </summary>
        internal static Dictionary<Type, XmlSerializer> deserializers = new Dictionary<Type, XmlSerializer>();
        internal static XmlSerializer GetSerializer(Type type)
        {
            // The dictionary is shared across threads, so the lookup and the insert must happen
            // under the same lock, or two callers could both build and store a serializer.
            lock (deserializers)
            {
                XmlSerializer s;
                if (!deserializers.TryGetValue(type, out s))
                {
                    s = new XmlSerializer(type);
                    deserializers[type] = s;
                }
                return s;
            }
        }

        private const string NameValueSettingsDefaultApp = "SWDNameValueSettingsApp:{0}";
        private const string NameValueSettingsDefaultKey = "SWDNameValueSettingsKey";
        private NameValueList _settings;

        [XmlArray("Settings"),
        XmlArrayItem("p", typeof(NameValuePair))]
        public NameValueList Settings
        {
            // Created on first read, so callers and the serializer never see a null list, even
            // after Load assigns null from a failed cast.
            get { return _settings ?? (_settings = new NameValueList()); }
            set { _settings = value; }
        }

        public void Save()
        {
            // The application name carries the current console user's ID, so each user keeps a
            // separate settings blob under the same key name.
            Save(string.Format(NameValueSettingsDefaultApp, DBConsoleUser.CurrentUser.ID),
                NameValueSettingsDefaultKey);
        }

        public void Save(string app, string key)
        {
            try
            {
                // An empty application or key is skipped silently, so nothing is written under a
                // blank name.
                if (string.IsNullOrEmpty(app) || string.IsNullOrEmpty(key))
                {
                    return;
                }

                XmlSerializer ser = GetSerializer(typeof(NameValueList));
                // The UTF-8 writer makes the XML declaration say UTF-8 rather than the UTF-16 a
                // plain StringWriter would report.
                using (StringWriter writer = new UTF8StringWriter())
                {
                    // The cached serializer is shared, so each use is locked on the instance
                    // itself.
                    lock (ser)
                        ser.Serialize(writer, Settings);
                    writer.GetStringBuilder().ToString().ToKeyValue(app, key);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; the caller gets no sign that the settings were not
                // stored.
                RollingLog.Log("NameValueSettings.Save: Got an exception trying" +
                    " to save settings, exception was: [{0}]", e.Message);
            }
        }

        public void Load()
        {
            Load(string.Format(NameValueSettingsDefaultApp, DBConsoleUser.CurrentUser.ID),
                NameValueSettingsDefaultKey);
        }

        public void Load(string app, string key)
        {
            try
            {
                if (string.IsNullOrEmpty(app) || string.IsNullOrEmpty(key))
                {
                    return;
                }
                string sData = Utilities.GetStringKeyValuePair(app, key);
                // An absent or empty stored value leaves the current settings as they are and
                // writes nothing back.
                if (string.IsNullOrEmpty(sData))
                {
                    return;
                }

                XmlSerializer XMLShredder = GetSerializer(typeof(NameValueList));
                using (StringReader reader = new StringReader(sData))
                {
                    // If the stored XML is not a NameValueList, the cast yields null and the
                    // Settings getter then starts a fresh empty list.
                    lock (XMLShredder)
                        Settings = XMLShredder.Deserialize(reader) as NameValueList;
                }
            }
            catch (Exception)
            {
                // Well, so it didn't load the first time, likely because it didn't exist
                // Make sure all the keys exists, currently writing all.
                Save(app, key);
            }
        }

        /// <summary>
        /// Find the setting value associated with a setting
        /// </summary>
        /// <param name="setting">setting to find</param>
        /// <returns>string representing the value stored in the setting, or an empty
        /// string if unable to find the setting</returns>
        public string FindSetting(string setting)
        {
            // Lookup failures are logged and turned into an empty string, so a missing setting and
            // an empty value look the same to callers.
            try
            {
                string str = Settings.GetSetting(setting);
                return (!string.IsNullOrEmpty(str) ? str : string.Empty);
            }
            catch (Exception e)
            {
                RollingLog.Log("FindSetting: Failed to find setting [{0}], failure was: [{1}]",
                    setting, e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Find the setting value associated with a setting, converted to boolean
        /// </summary>
        /// <param name="setting">the setting to find</param>
        /// <returns>a boolean representing the value of the setting, or false if
        /// unable to find the setting</returns>
        public bool FindSettingBool(string setting)
        {
            // Any failure, including a value that does not convert, comes back as false and cannot
            // be told apart from a stored false.
            try
            {
                return Settings.GetSettingBool(setting);
            }
            catch (Exception e)
            {
                RollingLog.Log("FindSettingBool: Failed to find setting [{0}], failure was: [{1}]",
                    setting, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Find a setting value, converted to an integer
        /// </summary>
        /// <param name="setting">the setting to find</param>
        /// <returns>an integer representing the value of the setting, or -1 if 
        /// unble to find the setting</returns>
        public int FindSettingInt(string setting)
        {
            // Any failure comes back as -1, so -1 cannot be used as a real stored value.
            try
            {
                return Settings.GetSettingInt(setting);
            }
            catch (Exception e)
            {
                RollingLog.Log("FindSettingInt: Failed to find setting [{0}], failure was: [{1}]",
                    setting, e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Adds a string setting, overwriting it if it already exists
        /// </summary>
        /// <param name="setting">The setting key to store</param>
        /// <param name="value">the string value associated with the setting</param>
        public void AddSetting(string setting, string value)
        {
            // Changes stay in memory until Save is called.
            try
            {
                Settings.AddSetting(setting, value);
            }
            catch (Exception e)
            {
                RollingLog.Log("AddSetting: Failed to add setting [{0}], failure was: [{1}]",
                    setting, e.Message);
            }
        }

        /// <summary>
        /// Adds a boolean setting, replacing it if it already exists
        /// </summary>
        /// <param name="setting">the setting key to store</param>
        /// <param name="value">the value associated with the setting</param>
        public void AddSetting(string setting, bool value)
        {
            try
            {
                Settings.AddSetting(setting, value);
            }
            catch (Exception e)
            {
                RollingLog.Log("AddSetting: Failed to add boolean setting [{0}], failure was: [{1}]",
                    setting, e.Message);
            }
        }

        /// <summary>
        /// Adds an integer setting, replacing it if it already exists
        /// </summary>
        /// <param name="setting">the setting key to store</param>
        /// <param name="value">the value associated with the setting</param>
        public void AddSetting(string setting, int value)
        {
            try
            {
                Settings.AddSetting(setting, value);
            }
            catch (Exception e)
            {
                RollingLog.Log("AddSetting: Failed to add int setting [{0}], failure was: [{1}]",
                    setting, e.Message);
            }
        }

        /// <summary>
        /// Removes a setting key
        /// </summary>
        /// <param name="setting">the setting key to remove</param>
        public void RemoveSetting(string setting)
        {
            try
            {
                Settings.RemoveSetting(setting);
            }
            catch (Exception e)
            {
                RollingLog.Log("RemoveSetting: Failed to remove setting [{0}], failure was: [{1}]",
                    setting, e.Message);
            }
        }
    }
}
