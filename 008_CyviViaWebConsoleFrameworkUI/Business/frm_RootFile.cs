using System.Web;
using System.Xml;

namespace CyviVia.WebConsole.Framework.Business
{
	/// <summary>
	/// The console's root file (xml/&lt;root&gt;, query string "root", default dalsalor.root): the frame settings
	/// as attributes of its "nav" element, the skin under nav/skinning, the utility frame and the nav groups.
	/// </summary>
	public class frm_RootFile
	{
		private XmlElement nav;

		public string headerheight { get { return Attribute("headerheight"); } }
		public string headerFile { get { return Attribute("headerFile"); } }
		public string navWidth { get { return Attribute("navWidth"); } }
		public string defaultDoc { get { return Attribute("defaultDoc"); } }
		public string defaultQS { get { return Attribute("defaultQS"); } }

		public string skinBrowserCaption
		{
			get
			{
				XmlNode caption = nav == null ? null : nav.SelectSingleNode("skinning/mainconsole/browsercaption");
				return caption == null ? string.Empty : caption.InnerText;
			}
		}

		public XmlNode utilityFrame
		{
			get { return nav == null ? null : nav.SelectSingleNode("utilityFrame"); }
		}

		internal XmlNodeList Groups
		{
			get { return nav == null ? null : nav.SelectNodes("group"); }
		}

		public void Load(HttpRequest request)
		{
			string name = request.QueryString["root"] ?? "dalsalor.root";
			if (name.Contains("..") || name.Contains("/") || name.Contains("\\") || name.Contains(":"))
			{
				return;
			}
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(request.MapPath("~/xml/" + name.ToLower()));
				nav = doc.DocumentElement;
			}
			catch (System.Exception)
			{
				nav = null;
			}
		}

		private string Attribute(string name)
		{
			return nav == null ? string.Empty : nav.GetAttribute(name);
		}
	}
}
