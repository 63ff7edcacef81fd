// Stand-in for the web console's navigation bar control: groups of links, each group folding open and shut.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace CyviVia.WebConsole.Controls
{
	public class NavBar : Control
	{
		private readonly List<NavGroup> groups = new List<NavGroup>();

		public List<NavGroup> NavGroups
		{
			get { return groups; }
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class=\"navBar\">\n");
			foreach (NavGroup group in groups)
			{
				string id = HttpUtility.HtmlAttributeEncode("grp_" + group.Name);
				writer.Write("<div class=\"{0}\"><a class=\"navGroupTitle\" href=\"javascript:toggleGroup('{1}');\">{2}</a>\n",
					group.Secondary ? "navGroup navSecondary" : "navGroup", id, HttpUtility.HtmlEncode(group.Title));
				writer.Write("<div id=\"{0}\" class=\"navItems\"{1}>\n", id, group.Collapsed ? " style=\"display:none\"" : string.Empty);
				foreach (NavItem item in group.NavItems)
				{
					writer.Write("<a class=\"navItem\" href=\"{0}\" target=\"{1}\" title=\"{2}\">",
						HttpUtility.HtmlAttributeEncode(item.Href), HttpUtility.HtmlAttributeEncode(item.Target), HttpUtility.HtmlAttributeEncode(item.Hint));
					if (!string.IsNullOrEmpty(item.Image))
					{
						writer.Write("<img src=\"img/{0}\" border=0 width=16 height=16 align=absmiddle> ", HttpUtility.HtmlAttributeEncode(item.Image));
					}
					writer.Write("{0}</a>\n", HttpUtility.HtmlEncode(item.Text));
				}
				writer.Write("</div></div>\n");
			}
			writer.Write("</div>\n");
		}
	}

	public class NavGroup
	{
		private readonly List<NavItem> items = new List<NavItem>();

		public string Name { get; set; }
		public string Title { get; set; }
		public bool Collapsed { get; set; }
		public bool Secondary { get; set; }

		public List<NavItem> NavItems
		{
			get { return items; }
		}
	}

	public class NavItem
	{
		public string Text { get; set; }
		public string Href { get; set; }
		public string Target { get; set; }
		public string Hint { get; set; }
		public string Image { get; set; }
	}
}
