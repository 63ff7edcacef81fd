// Stand-in for the web console's page title control: the title, with its help tip as tool tip.
using System.Web;
using System.Web.UI;

namespace CyviVia.WebConsole.Controls
{
	public class PageTitle : Control
	{
		public string title { get; set; }
		public string helpTip { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class=\"pageTitle\" title=\"{0}\">{1}</div>\n", HttpUtility.HtmlAttributeEncode(helpTip), HttpUtility.HtmlEncode(title));
		}
	}
}
