// Stand-in for the suite's key/value store: settings by application and key in the core database's KeyValue table.
using System;
using System.Data;
using System.Globalization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.KeyValue
{
    /// <summary>
    /// A key that is not in the store, or a store that cannot be read.
    /// </summary>
    public class KeyValueException : Exception
    {
        public KeyValueException(string message) : base(message)
        {
        }
    }

    public class KeyValue
    {
        /// <summary>
        /// The key's text; throws KeyValueException when the application has no such key.
        /// </summary>
        public string GetStringValue2(CyviViaDatabase db, string application, string key)
        {
            DataRow row = db.ExecuteRowP("select StringValue from KeyValue where ApplicationName = ? and KeyName = ?", application, key);
            if (row == null)
                throw new KeyValueException("There is no key " + key + " of " + application + ".");
            return row[0] is DBNull ? null : row[0].ToString();
        }

        public int GetIntValue2(CyviViaDatabase db, string application, string key)
        {
            string value = GetStringValue2(db, application, key);
            int number;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                throw new KeyValueException("The key " + key + " of " + application + " is not a number.");
            return number;
        }

        /// <summary>
        /// Sets the key's text, adding the key when it is new.
        /// </summary>
        public void SetStringValue2(CyviViaDatabase db, string application, string key, string value)
        {
            if (db.ExecuteNonQueryP("update KeyValue set StringValue = ? where ApplicationName = ? and KeyName = ?", value, application, key) == 0)
                db.ExecuteInsert("KeyValue", new[] { "ApplicationName", "KeyName", "StringValue" }, application, key, value);
        }

        public void SetIntValue2(CyviViaDatabase db, string application, string key, int value)
        {
            SetStringValue2(db, application, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void DeleteValue2(CyviViaDatabase db, string application, string key)
        {
            db.ExecuteNonQueryP("delete from KeyValue where ApplicationName = ? and KeyName = ?", application, key);
        }
    }
}
