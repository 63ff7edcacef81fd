// Stand-in for the web console's browser detection: the browser name ASP.NET reads from the user agent.
using System.Web;

namespace CyviVia.WebConsole.Utils
{
	public static class browser
	{
		public static string GetBrowser()
		{
			return HttpContext.Current.Request.Browser.Browser;
		}
	}
}
