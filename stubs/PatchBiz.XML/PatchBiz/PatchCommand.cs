// Stand-in for the patch business layer's rule commands: the steps a rule runs to repair or remove (a type such as
// UNZIPFILE, EXECUTE or SCRIPT and its named arguments), as the definition XML carries them.
using System.Collections;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.PatchBiz
{
    [XmlType("Command")]
    public class PatchCommand
    {
        [XmlAttribute]
        public string Type = "";

        [XmlArray("Args"), XmlArrayItem("Arg", typeof(PatchCommandArg))]
        public ArrayList Arguments = new ArrayList();

        public static PatchCommand CreatePatchCommand(string type)
        {
            return new PatchCommand { Type = type ?? "" };
        }

        [XmlIgnore]
        public string DisplayName
        {
            get { return PatchResources.GetString("PatchCommand." + Type); }
        }

        /// <summary>
        /// Sets the argument's serialized value, adding the argument when the command has none of that name.
        /// </summary>
        public void SetArgumentValue(string name, string valueSerialized)
        {
            foreach (PatchCommandArg arg in Arguments)
                if (string.Compare(arg.Name, name, true) == 0)
                {
                    arg.ValueSerialized = valueSerialized;
                    return;
                }
            Arguments.Add(new PatchCommandArg { Name = name, ValueSerialized = valueSerialized });
        }
    }

    /// <summary>
    /// A command argument: its name and its text (ValueSerialized, as the definition XML holds it).
    /// </summary>
    [XmlType("Arg")]
    public class PatchCommandArg
    {
        [XmlAttribute]
        public string Name = "";

        [XmlText]
        public string ValueSerialized = "";

        public PatchCommandArg()
        {
        }

        public PatchCommandArg(string name, string valueSerialized)
        {
            Name = name;
            ValueSerialized = valueSerialized;
        }

        /// <summary>
        /// The argument's text as stored (the caller escapes and unescapes it, see XmlHelper).
        /// </summary>
        [XmlIgnore]
        public string Value
        {
            get { return ValueSerialized; }
            set { ValueSerialized = value ?? ""; }
        }
    }
}
