// Stand-in for the patch business layer's custom variables: a value a rule's detection or repair reads on the
// device, which a custom-variables agent setting may override (element CustomVariable of a rule).
using System;
using System.Collections;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    [XmlType("CustomVariable")]
    public class CustomVariableXML
    {
        /// <summary>
        /// How a multi-string value keeps its lines in one line.
        /// </summary>
        const string LineSeparator = "|";

        [XmlAttribute]
        public string Name;

        /// <summary>
        /// String, Int, MultiString, Enum, FirewallConfiguration or EncryptedString.
        /// </summary>
        [XmlAttribute]
        public string Type = "String";

        [XmlAttribute]
        public bool Hidden;

        [XmlAttribute]
        public bool ReadOnly;

        public string DisplayName;
        public string Description;
        public string Value;
        public string DefaultValue;

        [XmlArray("PossibleValues"), XmlArrayItem("Value", typeof(string))]
        public ArrayList PossibleValues = new ArrayList();

        bool Is(string type)
        {
            return string.Compare(Type, type, StringComparison.OrdinalIgnoreCase) == 0;
        }

        [XmlIgnore]
        public bool IsString
        {
            get { return Is("String") || IsEncrypted; }
        }

        [XmlIgnore]
        public bool IsInt
        {
            get { return Is("Int"); }
        }

        [XmlIgnore]
        public bool IsMultiString
        {
            get { return Is("MultiString"); }
        }

        [XmlIgnore]
        public bool IsEnum
        {
            get { return Is("Enum"); }
        }

        [XmlIgnore]
        public bool IsFirewallConfiguration
        {
            get { return Is("FirewallConfiguration"); }
        }

        [XmlIgnore]
        public bool IsEncrypted
        {
            get { return Is("EncryptedString"); }
        }

        public string GetDisplayName()
        {
            return string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
        }

        [XmlIgnore]
        public string DisplayValue
        {
            get { return GetDisplayValue(Value, false); }
        }

        /// <summary>
        /// A value as the console shows it: an enum's index as its name, an encrypted one as stars (or its text when
        /// reveal is set), a multi-string on one line.
        /// </summary>
        public string GetDisplayValue(string value, bool reveal)
        {
            if (value == null)
                return "";
            if (IsEnum)
            {
                int index;
                if (int.TryParse(value, out index) && index >= 0 && index < PossibleValues.Count)
                    return Convert.ToString(PossibleValues[index]);
                return value;
            }
            if (IsEncrypted)
                return reveal ? CryptoHelper.Decrypt(value, CryptoHelper.Strength.AES256) : new string('*', 8);
            if (IsMultiString)
                return ConvertToOneLineDisplayFormat(value);
            return value;
        }

        /// <summary>
        /// The index of a possible value (ignoring case), or -1.
        /// </summary>
        public int GetPossibleValueIndex(string value)
        {
            for (int i = 0; i < PossibleValues.Count; i++)
                if (string.Compare(Convert.ToString(PossibleValues[i]), value, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            return -1;
        }

        /// <summary>
        /// Sets the value, encrypted with the core's key when the variable is an encrypted one; returns what was
        /// stored.
        /// </summary>
        public string SetValueAndEncryptIfNecessary(string value)
        {
            Value = IsEncrypted ? CryptoHelper.EncryptWithCore(value, CryptoHelper.Strength.AES256) : value;
            return Value;
        }

        /// <summary>
        /// A stored multi-string (lines joined by "|") as lines.
        /// </summary>
        public static string ConvertToMultiLineDisplayFormat(string value)
        {
            return value == null ? "" : value.Replace(LineSeparator, Environment.NewLine);
        }

        /// <summary>
        /// Lines as a stored multi-string (joined by "|"), empty lines left out.
        /// </summary>
        public static string ConvertToOneLineDisplayFormat(string value)
        {
            if (value == null)
                return "";
            string[] lines = value.Replace("\r\n", "\n").Split('\n');
            ArrayList kept = new ArrayList();
            foreach (string line in lines)
                if (line.Length > 0)
                    kept.Add(line);
            return string.Join(LineSeparator, (string[])kept.ToArray(typeof(string)));
        }
    }
}
