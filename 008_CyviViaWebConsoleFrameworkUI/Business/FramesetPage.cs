using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace CyviVia.WebConsole.Framework.Business
{
	/// <summary>
	/// Base of the frameset pages: reads the query string and hands it on to the frames.
	/// </summary>
	public class FramesetPage : Page
	{
		/// <summary>The request's query string, to hand on to a frame ("" when there is none).</summary>
		public string Params
		{
			get
			{
				string qs = Request.QueryString.ToString();
				return qs.Length > 0 ? "?" + qs : string.Empty;
			}
		}

		public string QSElementAsString(string name)
		{
			return QSElementAsString(name, string.Empty);
		}

		public string QSElementAsString(string name, string defaultValue)
		{
			return Request.QueryString[name] ?? defaultValue;
		}

		public string SanitizedQSElementAsString(string name)
		{
			return SanitizedQSElementAsString(name, string.Empty);
		}

		/// <summary>A query-string value naming a document: only the characters of a path are kept.</summary>
		public string SanitizedQSElementAsString(string name, string defaultValue)
		{
			return Regex.Replace(QSElementAsString(name, defaultValue), @"[^\w./:~-]", string.Empty);
		}

		public string RenderAsQueryString(NameValueCollection values)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string key in values.AllKeys)
			{
				if (key == null)
				{
					continue;
				}
				foreach (string value in values.GetValues(key))
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(HttpUtility.UrlEncode(key)).Append('=').Append(HttpUtility.UrlEncode(value));
				}
			}
			return sb.ToString();
		}
	}
}
