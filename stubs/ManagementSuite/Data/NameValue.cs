// Stand-in for the data layer's name/value pairs: the settings lists that behaviors, packages and policies keep as XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// One setting, serialized as &lt;p&gt;&lt;n&gt;name&lt;/n&gt;&lt;v&gt;value&lt;/v&gt;&lt;/p&gt;.
    /// </summary>
    public class NameValuePair
    {
        public NameValuePair()
        {
        }

        public NameValuePair(string name, string val)
        {
            Name = name;
            Val = val;
        }

        [XmlElement("n")]
        public string Name { get; set; }

        [XmlElement("v")]
        public string Val { get; set; }
    }

    /// <summary>
    /// Settings by name; names compare without regard to case.
    /// </summary>
    public class NameValueList : List<NameValuePair>
    {
        public NameValuePair Find(string name)
        {
            return Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool ContainsSetting(string name)
        {
            return Find(name) != null;
        }

        /// <summary>
        /// The value, or null when there is no such setting.
        /// </summary>
        public string GetSetting(string name)
        {
            NameValuePair pair = Find(name);
            return pair == null ? null : pair.Val;
        }

        public string GetSetting(string name, string defaultValue)
        {
            return GetSetting(name) ?? defaultValue;
        }

        /// <summary>
        /// The value, or "" when there is no such setting.
        /// </summary>
        public string FindSetting(string name)
        {
            return GetSetting(name) ?? "";
        }

        /// <summary>
        /// Sets the value (as text), adding the setting when it is new.
        /// </summary>
        public void AddSetting(string name, object val)
        {
            string text = val == null ? null : Convert.ToString(val, CultureInfo.InvariantCulture);
            NameValuePair pair = Find(name);
            if (pair == null)
                Add(new NameValuePair(name, text));
            else
                pair.Val = text;
        }

        /// <summary>
        /// The setting as a flag: True, False, 1 or 0; false when missing or unreadable.
        /// </summary>
        public bool GetSettingBool(string name)
        {
            return GetSettingBool(name, false);
        }

        /// <summary>
        /// The setting as a flag (True, False, 1 or 0), else the default.
        /// </summary>
        public bool GetSettingBool(string name, bool defaultValue)
        {
            string value = GetSetting(name);
            bool flag;
            if (value == "1" || value == "0")
                return value == "1";
            return bool.TryParse(value, out flag) ? flag : defaultValue;
        }

        /// <summary>
        /// The setting as a number, else the default.
        /// </summary>
        public int GetSettingInt(string name, int defaultValue = 0)
        {
            int number;
            return int.TryParse(GetSetting(name), out number) ? number : defaultValue;
        }

        public void SetSetting(string name, string val)
        {
            AddSetting(name, val);
        }

        public bool RemoveSetting(string name)
        {
            return RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
        }
    }
}
