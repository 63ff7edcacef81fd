// Stand-in for the patch business layer's security agent settings: how a settings object keeps its lists and small
// objects in the behaviour's name/value pairs (each as the XML of its element), which the core database keeps in the
// behaviour row's settings XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    internal static class BehaviorSettings
    {
        /// <summary>
        /// The object kept in the pair, or null when the pair is missing or empty.
        /// </summary>
        public static T Read<T>(AgentBehavior behavior, string name) where T : class
        {
            string xml = behavior.GetValue(name);
            if (string.IsNullOrEmpty(xml))
                return null;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(name)).Deserialize(reader);
        }

        /// <summary>
        /// Keeps the object in the pair as its XML (null removes the pair's value).
        /// </summary>
        public static void Write<T>(AgentBehavior behavior, string name, T value) where T : class
        {
            if (value == null)
            {
                behavior.SetPair(name, "");
                return;
            }
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    XmlSerializerNamespaces none = new XmlSerializerNamespaces();
                    none.Add("", "");
                    new XmlSerializer(typeof(T), new XmlRootAttribute(name)).Serialize(writer, value, none);
                }
                behavior.SetPair(name, text.ToString());
            }
        }

        /// <summary>
        /// The list kept in the pair (a new empty one when there is none).
        /// </summary>
        public static List<T> ReadList<T>(AgentBehavior behavior, string name)
        {
            return Read<List<T>>(behavior, name) ?? new List<T>();
        }

        public static T Enum<T>(AgentBehavior behavior, string name, T otherwise) where T : struct
        {
            T value;
            return System.Enum.TryParse(behavior.GetValue(name), true, out value) ? value : otherwise;
        }

        public static string Text(AgentBehavior behavior, string name, string otherwise = "")
        {
            return behavior.GetValue(name) ?? otherwise;
        }
    }
}
