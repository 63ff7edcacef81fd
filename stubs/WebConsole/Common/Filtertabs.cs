// Stand-in for the web console's tab filter: the tab elements of a tab file, in order.
using System.Collections;
using System.Xml;

namespace CyviVia.WebConsole.Common
{
	public static class Filtertabs
	{
		public static ArrayList ProcessTabs(XmlDocument doc)
		{
			ArrayList tabs = new ArrayList();
			foreach (XmlNode node in doc.SelectNodes("//tab"))
			{
				tabs.Add(node);
			}
			return tabs;
		}
	}
}
