// Stand-in for the Dart SNMP library's variable classes: a variable bound in an SNMP response.
using System.Collections.Generic;

namespace Dart.Snmp
{
    /// <summary>The MIB definition of a variable, as far as the caller knows it.</summary>
    public class MibNode
    {
        public string ComposedSyntax { get; set; }
    }

    public class Variable
    {
        public Variable(string id, object value)
        {
            Id = id;
            Value = value;
        }

        /// <summary>The variable's object identifier in dotted form.</summary>
        public string Id { get; private set; }

        /// <summary>long for the integer types, string for an object identifier, IPAddress for an
        /// IpAddress, SimpleType.Opaque for an octet string or opaque value.</summary>
        public object Value { get; private set; }

        public MibNode Definition { get; set; }
    }

    public class VariableList
    {
        public List<Variable> Values { get; } = new List<Variable>();

        public int Count => Values.Count;
    }
}

namespace Dart.Snmp.SimpleType
{
    /// <summary>An octet string or opaque value: text when printable, else hexadecimal.</summary>
    public class Opaque
    {
        public Opaque(byte[] bytes)
        {
            Bytes = bytes;
        }

        public byte[] Bytes { get; private set; }

        public string ToHexString(string separator)
        {
            string[] parts = new string[Bytes.Length];
            for (int i = 0; i < Bytes.Length; i++)
                parts[i] = Bytes[i].ToString("X2");
            return string.Join(separator, parts);
        }

        public override string ToString()
        {
            foreach (byte b in Bytes)
                if ((b < 0x20 || b > 0x7E) && b != '\r' && b != '\n' && b != '\t')
                    return ToHexString(" ");
            return System.Text.Encoding.ASCII.GetString(Bytes);
        }
    }
}
