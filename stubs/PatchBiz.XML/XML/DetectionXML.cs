// Stand-in for the patch business layer's detection-rule XML: the files, registry keys, scripts and uninstall
// information a definition's patch (rule) is detected and removed by, as the definition XML writes them
// (<File><Path/><FileDate/>...</File>, <Key><Key/><Name/>...</Key>, <Advanced><DetectScript/></Advanced>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    public enum RebootEnum
    {
        RUnknown,
        RNever,
        RAlways,
        RMaybe
    }

    public enum DownloadEnum
    {
        DUnknown,
        DAutomatic,
        DManual,
        DNone
    }

    public enum CanRunSilentEnum
    {
        Unknown,
        AlwaysSilent,
        SometimesSilent,
        NeverSilent
    }

    /// <summary>
    /// A custom detection script and its description.
    /// </summary>
    public class ScriptXML
    {
        public string DetectScript;
        public string DetectScriptDescription;

        public ScriptXML Clone()
        {
            return (ScriptXML)MemberwiseClone();
        }
    }

    /// <summary>
    /// One file a rule checks: its path (with macros), and the version, date, size, checksum or MSI product code it
    /// must have; Flags holds letters ("r" recursive, "p" product code); CommandID says which check applies.
    /// </summary>
    public class VA_File
    {
        public string Path = "";
        public DateTime FileDate = DateTime.MinValue;
        public long FileSize;
        public string Checksum = "";
        public string Version = "";
        public string CommandID = "";
        public string Flags = "";

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// The XML form of a VA_File (element File), sharing the file object it wraps.
    /// </summary>
    [XmlType("File")]
    public class VA_FileXML
    {
        [XmlIgnore]
        public VA_File _f;

        public VA_FileXML()
        {
            _f = new VA_File();
        }

        public VA_FileXML(VA_File file)
        {
            _f = file ?? new VA_File();
        }

        public string Path
        {
            get { return _f.Path; }
            set { _f.Path = value; }
        }

        public DateTime FileDate
        {
            get { return _f.FileDate; }
            set { _f.FileDate = value; }
        }

        public long FileSize
        {
            get { return _f.FileSize; }
            set { _f.FileSize = value; }
        }

        public string Checksum
        {
            get { return _f.Checksum; }
            set { _f.Checksum = value; }
        }

        public string Version
        {
            get { return _f.Version; }
            set { _f.Version = value; }
        }

        public string CommandID
        {
            get { return _f.CommandID; }
            set { _f.CommandID = value; }
        }

        public string Flags
        {
            get { return _f.Flags; }
            set { _f.Flags = value; }
        }
    }

    /// <summary>
    /// One registry value a rule checks (element Key): the key, the value name, the data it must hold.
    /// </summary>
    [XmlType("Key")]
    public class RegKeyXML
    {
        public string Key = "";
        public string Name = "";
        public string Value = "";
        public string CommandID = "";
    }

    /// <summary>
    /// How a patch is removed: whether it can be, whether the original patch file is needed, the commands, and
    /// the files and keys that tell it is gone.
    /// </summary>
    public class PatchUninstallXML
    {
        public bool canBeUninstalled;
        public bool requiresOriginalPatch;

        [XmlArray("Files"), XmlArrayItem("File", typeof(VA_FileXML))]
        public ArrayList AssociatedFiles = new ArrayList();

        [XmlArray("RegKeys"), XmlArrayItem("Key", typeof(RegKeyXML))]
        public ArrayList AssociatedRegistryKeys = new ArrayList();

        [XmlArray("Commands"), XmlArrayItem("Command", typeof(PatchCommand))]
        public ArrayList Commands = new ArrayList();

        public PatchUninstallXML Clone()
        {
            PatchUninstallXML copy = (PatchUninstallXML)MemberwiseClone();
            copy.AssociatedFiles = Definitions.CloneList(AssociatedFiles);
            copy.AssociatedRegistryKeys = Definitions.CloneList(AssociatedRegistryKeys);
            copy.Commands = Definitions.CloneList(Commands);
            return copy;
        }
    }

    /// <summary>
    /// The definitions that replace a patch.
    /// </summary>
    public class SupercededByXML
    {
        [XmlElement("Vul_ID")]
        public List<string> Vulnerabilities = new List<string>();

        public override string ToString()
        {
            return string.Join(", ", Vulnerabilities);
        }
    }

    /// <summary>
    /// Copies of the definition parts through their XML form, so that an edited copy shares nothing with the stored
    /// object.
    /// </summary>
    internal static class Definitions
    {
        public static T CloneByXml<T>(T item) where T : class
        {
            if (item == null)
                return null;
            XmlSerializer serializer = new XmlSerializer(item.GetType());
            using (System.IO.StringWriter writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, item);
                using (System.IO.StringReader reader = new System.IO.StringReader(writer.ToString()))
                    return (T)serializer.Deserialize(reader);
            }
        }

        public static ArrayList CloneList(ArrayList list)
        {
            if (list == null)
                return null;
            ArrayList copy = new ArrayList();
            foreach (object item in list)
            {
                if (item is VA_FileXML)
                {
                    VA_File f = ((VA_FileXML)item)._f;
                    copy.Add(new VA_FileXML(new VA_File { Path = f.Path, FileDate = f.FileDate, FileSize = f.FileSize, Checksum = f.Checksum, Version = f.Version, CommandID = f.CommandID, Flags = f.Flags }));
                }
                else if (item is string || item == null || item.GetType().IsValueType)
                    copy.Add(item);
                else
                    copy.Add(CloneByXml(item));
            }
            return copy;
        }
    }
}
