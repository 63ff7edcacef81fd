// Stand-in for the data layer's core-wide patch settings: named values kept as text in the PatchSettings table.
using System;
using System.Globalization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public static class PatchSettings
    {
        /// <summary>
        /// The setting's text, or the default when it is not set.
        /// </summary>
        public static string GetStringValue(string name, string defaultValue = null)
        {
            return DBCache.db.ExecuteScalarP<string>("SELECT Value FROM PatchSettings WHERE Name = ? ORDER BY PatchSettings_Idn DESC", defaultValue, name);
        }

        /// <summary>
        /// The setting as a number, or the default when it is not set or not a number.
        /// </summary>
        public static int GetIntValue(string name, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetStringValue(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The setting as a date, or DateTime.MinValue when it is not set.
        /// </summary>
        public static DateTime GetDateValue(string name)
        {
            DateTime value;
            return DateTime.TryParse(GetStringValue(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : DateTime.MinValue;
        }

        /// <summary>
        /// Sets the setting, adding it when it is new.
        /// </summary>
        public static void SetStringValue(string name, string value)
        {
            if (DBCache.db.ExecuteNonQueryP("UPDATE PatchSettings SET Value = ? WHERE Name = ?", value, name) == 0)
                DBCache.db.ExecuteNonQueryP("INSERT INTO PatchSettings (Name, Value) VALUES (?, ?)", name, value);
        }

        public static void SetIntValue(string name, int value)
        {
            SetStringValue(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
