// Stand-in for the web console's error control: the message, and the details below it.
using System.Web.UI;

namespace CyviVia.WebConsole.Controls
{
	public class ErrorCtrl : Control
	{
		public string Message { get; set; }
		public string FullMessage { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class=\"fail\">{0}</div>\n", Message);
			if (!string.IsNullOrEmpty(FullMessage))
			{
				writer.Write("<div class=\"errorDetail\">{0}</div>\n", FullMessage);
			}
		}
	}
}
