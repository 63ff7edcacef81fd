// Stand-in for the data layer's custom scripts: a script the core's "Execute INI Script" handler runs on targets, kept
// as a row of Script and as the file Scripts\<Name>.ini in the core's install folder, where the handler reads it.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public enum ScriptType
    {
        Internal = 0, External = 1,
    }

    public class EScript : Exportable
    {
        const string Extension = ".ini";

        [XmlIgnore]
        public override string TableName
        {
            get { return "Script"; }
        }

        [EColumn]
        public ScriptType ScriptType { get; set; }

        [EColumn]
        public string Description { get; set; }

        /// <summary>Whether the file is written in the system's multi-byte code page rather than UTF-8.</summary>
        [EColumn]
        public bool IsMBCSScript { get; set; }

        /// <summary>The script's text (the .ini file's contents).</summary>
        [EColumn("Content")]
        public string iniFileContent { get; set; }

        /// <summary>The script's file.</summary>
        [XmlIgnore]
        public string FilePath
        {
            get { return Path.Combine(DB.SetupPath, "Scripts", Name + Extension); }
        }

        public void CalculateGuid()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        public static string RemoveScriptExtensionIfExists(string name)
        {
            return name != null && name.EndsWith(Extension, StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - Extension.Length) : name;
        }

        /// <summary>The script with the name, or null.</summary>
        public static EScript Find(string name)
        {
            return (EScript)LoadFromDBByColumn(typeof(EScript), "Name", RemoveScriptExtensionIfExists(name)).FirstOrDefault();
        }

        /// <summary>Saves the row, then writes the file the handler runs.</summary>
        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            base.OnSaveToDB(failIfCoresDontMatch, whatToSave);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, iniFileContent ?? "", IsMBCSScript ? Encoding.Default : Encoding.UTF8);
        }

        public override void OnDeleteFromDB()
        {
            base.OnDeleteFromDB();
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
    }

    /// <summary>Options of a multicast delivery a repair task's script asks for (the agents' defaults).</summary>
    public class MulticastConfiguration
    {
    }

    /// <summary>The core's "Execute INI Script" handler, which runs custom scripts.</summary>
    public static class CustJobSnapin
    {
        public const string ExeName = "Execute INI Script";

        public static int GetExeIdn()
        {
            return SoftwareDistribution.Data.TaskTable.GetScheduleExeId(ExeName);
        }
    }
}
