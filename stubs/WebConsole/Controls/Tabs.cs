// Stand-in for the web console's tab strip control: one cell a tab, tabs on top or at the bottom.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace CyviVia.WebConsole.Controls
{
	public class Tabs : Control
	{
		private readonly List<TabItem> items = new List<TabItem>();

		public bool TopAlign { get; set; }
		public bool Configurable { get; set; }

		public List<TabItem> TabItems
		{
			get { return items; }
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string style = TopAlign ? "navTabTop" : "navTab";
			writer.Write("<table border=0 cellpadding=0 cellspacing=0 id=tabs><tr>\n");
			foreach (TabItem item in items)
			{
				writer.Write("<td class={0} nowrap id=\"{1}\">", style, HttpUtility.HtmlAttributeEncode(item.ID));
				if (item.OnClickHandler)
				{
					writer.Write("<a href=\"javascript:void(0);\" onclick=\"return selectTab('{0}', '{1}', '{2}');\" class=tabLink>",
						HttpUtility.HtmlAttributeEncode(item.ID), HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(item.URL)),
						HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(item.Target)));
				}
				else
				{
					writer.Write("<a href=\"{0}\" target=\"{1}\" class=tabLink>", HttpUtility.HtmlAttributeEncode(item.URL), HttpUtility.HtmlAttributeEncode(item.Target));
				}
				if (!string.IsNullOrEmpty(item.Image))
				{
					writer.Write("<img src=\"img/{0}\" border=0 width=16 height=16 align=absmiddle> ", HttpUtility.HtmlAttributeEncode(item.Image));
				}
				writer.Write("{0}</a></td>\n", HttpUtility.HtmlEncode(item.value));
			}
			writer.Write("</tr></table>\n");
		}
	}

	public class TabItem : Control
	{
		public string URL { get; set; }
		public string Target { get; set; }
		public string value { get; set; }
		public string Image { get; set; }
		public bool OnClickHandler { get; set; }
	}
}
