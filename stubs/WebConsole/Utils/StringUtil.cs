// Stand-in for the web console's string helpers: {name} in a string stands for the query-string value "name".
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace CyviVia.WebConsole.Utils
{
	public static class StringUtil
	{
		private static readonly Regex Parameter = new Regex(@"\{(\w+)\}");

		public static string Unparameterize(string input, NameValueCollection queryString)
		{
			if (input == null)
			{
				return string.Empty;
			}
			return Parameter.Replace(input, delegate(Match m) { return queryString[m.Groups[1].Value] ?? string.Empty; });
		}
	}
}
