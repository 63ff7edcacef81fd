/*
 * Holds the saved download configurations and the directory-browsing flag, stored as XML in the
 * PatchSettings row named "Office365Settings". Saving serializes the list with XmlSerializer,
 * inserts or updates that row, and keeps the XML in a static field. Loading deserializes that
 * field when it is set. Otherwise it reads the row, falls back to the older single-configuration
 * format, and returns an empty list on any error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace Office365Util
{
    [Serializable]
    public class SerializedConfigList
    {
        /// <summary>
        /// Shared by every instance in the process and set only on save; once set,
        /// LoadConfiguration stops reading the database and returns a new copy of this text each
        /// time.
        /// </summary>
        private static string serializedConfiguration = string.Empty;
        public List<SerializedConfig> ConfigList { get; private set; } = new List<SerializedConfig>();

        public bool EnableDirectoryBrowsing { get; set; }

        public void SaveConfigurationToDB()
        {
            string patchSettings = "PatchSettings";

            try
            {
                serializedConfiguration = SerializeString(this);

                // The row is found by name with a parameter; only the constant table name is
                // joined into the SQL.
                var row = DBCache.db.ExecuteRowP(@"SELECT PatchSettings_Idn FROM " + patchSettings + @" WHERE " + patchSettings + @".Name = ?", new object[] { "Office365Settings" });
                // With no row, a new Name/Value row is inserted; otherwise only Value is updated,
                // by the row's key.
                if (row == null)
                {
                    string[] changes = new string[] { "Name", "Value" };
                    string[] args = new string[] { "Office365Settings", serializedConfiguration };
                    DBCache.db.ExecuteInsert(patchSettings, changes, args);
                }
                else
                {
                    string[] changes = new string[] { "Value" };
                    string[] args = new string[] { serializedConfiguration };
                    int IDN = Convert.ToInt32(row["PatchSettings_Idn"]);
                    DBCache.db.ExecuteUpdate(patchSettings, changes, args, IDN);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private static SerializedConfigList DeserializeString(string str)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(str)))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SerializedConfigList));
                // CanDeserialize checks that the root element fits this type; otherwise null is
                // returned, which LoadConfiguration takes as the older single-configuration
                // format.
                if (serializer.CanDeserialize(reader))
                {
                    return (SerializedConfigList)serializer.Deserialize(reader);
                }

                return null;
            }
        }

        private static string SerializeString(SerializedConfigList cfg)
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(SerializedConfigList));
            using (StringWriter Writer = new StringWriter())
            {
                Serializer.Serialize(Writer, cfg);
                return Writer.ToString();
            }
        }

        public static SerializedConfigList LoadConfiguration()
        {
            if (!String.IsNullOrEmpty(serializedConfiguration))
            {
                return DeserializeString(serializedConfiguration);
            }

            SerializedConfigList ret;
            try
            {
                DataRow row = DBCache.db.ExecuteRowP(@"SELECT * FROM PatchSettings WHERE PatchSettings.Name =?", new object[] { "Office365Settings" });
                if (row != null)
                {
                    string serializedString = Convert.ToString(row["Value"]);
                    var configList = DeserializeString(serializedString);
                    
                    // no serialized objects with multiple saved configurations
                    if (configList == null)
                    {
                        configList = new SerializedConfigList();

                        //try load old deserialized options
                        var config = SerializedConfig.DeserializeString(serializedString);

                        if (config != null)
                        {
                            configList.ConfigList.Add(config);
                        }
                    }

                    ret = configList;
                }
                else
                {
                    ret = new SerializedConfigList();
                }
            }
            catch
            {
                ret = new SerializedConfigList();
            }
            
            return ret;
        }
    }
}
