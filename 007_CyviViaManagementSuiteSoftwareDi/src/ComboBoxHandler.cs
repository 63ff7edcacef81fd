/*
 * Maps the two localized combo box captions, success and failed, to a two-member enum and back, so
 * UI code can move between the displayed text and an integer value. The map is built on the first
 * read of ComboBoxValues and serves every lookup on that instance, and each instance from
 * GetInstance builds its own copy. Text-to-value lookups index the dictionary directly, while
 * value-to-text lookups scan it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ComboBoxHandler
    {
        // private dictionary
        Dictionary<String, ComboValueTypes> _comboBoxValues = null;

        // published dictionary - for consistency checks
        public Dictionary<String, ComboValueTypes> ComboBoxValues
        {
            get
            {
                // The map is built on first read, and the captions are read from SharedResources
                // at that moment, so an existing instance keeps the text it first saw.
                if (_comboBoxValues == null)
                {
                    _comboBoxValues = new Dictionary<string, ComboValueTypes>();
                    // The captions are the dictionary keys, so Add throws ArgumentException if
                    // both localize to the same text.
                    _comboBoxValues.Add(SharedResources.SuccessString, ComboValueTypes.Success);
                    _comboBoxValues.Add(SharedResources.FailedString, ComboValueTypes.Failed);
                }

                return _comboBoxValues;
            }
        }

        // get the combobox value
        public int SuccessValue
        {
            get
            {
                // Looks up the current success caption and casts the enum, so with the declared
                // order Success gives 0.
                return (int)GetValue(SharedResources.SuccessString);
            }
        }

        // get the combobox key
        public String SuccessKey
        {
            get
            {
                return GetString(ComboValueTypes.Success);
            }
        }

        // get the combobox value
        public int FailedValue
        {
            get
            {
                // Same lookup for the failed caption, which gives 1.
                return (int)GetValue(SharedResources.FailedString);
            }
        }

        // get the combobox key
        public String FailedKey
        {
            get
            {
                return GetString(ComboValueTypes.Failed);
            }
        }

        // create a new instance
        public static ComboBoxHandler GetInstance()
        {
            ComboBoxHandler instance = new ComboBoxHandler();
            return instance;
        }

        // constructor
        private ComboBoxHandler()
        {

        }

        // Get the string version of the value from its enum
        private String GetString(ComboValueTypes value)
        {

            // Scans the entries and returns the first key whose value matches. Both declared
            // members are in the map, so the empty-string fallback is not reached for them.
            foreach (KeyValuePair<String, ComboValueTypes> kv in ComboBoxValues)
            {
                if (kv.Value == value)
                    return kv.Key;
            }

            return String.Empty;
        }

        // Get the enum value version of the string
        private ComboValueTypes GetValue(String s)
        {
            // The indexer throws KeyNotFoundException for any text other than the two captions,
            // including a difference only in letter case, and throws ArgumentNullException for
            // null.
            return ComboBoxValues[s];
        }

        // Get the enum value version of the string
        public int ValueFromString(String s)
        {
            // Public form of GetValue for arbitrary UI text. For example, the failed caption
            // yields 1.
            return (int)GetValue(s);
        }

        // combo box items
        public enum ComboValueTypes
        {
            /// <summary>
            /// Member order fixes the integers returned by SuccessValue, FailedValue and
            /// ValueFromString: Success is 0 and Failed is 1.
            /// </summary>
            Success,
            Failed
        }
    }
}
