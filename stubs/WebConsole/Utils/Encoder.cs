// Stand-in for the web console's encoder: makes a query string safe inside a quoted script or HTML attribute.
using System.Text;

namespace CyviVia.WebConsole.Utils
{
	public static class Encoder
	{
		public static string CommonVBSUrlStr(string url)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in url)
			{
				if (c == '"' || c == '\'' || c == '<' || c == '>' || c == ' ' || c == '\\')
				{
					sb.AppendFormat("%{0:X2}", (int)c);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
