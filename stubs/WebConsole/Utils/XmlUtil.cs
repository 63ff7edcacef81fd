// Stand-in for the web console's XML helpers.
using System.Xml;

namespace CyviVia.WebConsole.Utils
{
	public static class XmlUtil
	{
		public static string GetAttribute(XmlNode node, string name, string defaultValue)
		{
			XmlAttribute attribute = node.Attributes[name];
			return attribute == null ? defaultValue : attribute.Value;
		}
	}
}
