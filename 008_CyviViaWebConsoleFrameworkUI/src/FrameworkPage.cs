/*
 * Base page that gives derived pages read access to a session-held dictionary and its Core entry,
 * to localized strings and to substitution of query-string parameters into text.
 */
using System.Collections.Specialized;
using System.Web.UI;
using System.Web;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for FrameworkPage.
	/// </summary>
	public class FrameworkPage : System.Web.UI.Page
	{
		#region Page Properties
		public HybridDictionary Dictionary 
		{
			get
			{
				if (Session["Dictionary"] != null)
				{
					return (HybridDictionary) Session["Dictionary"];
				}
				// When the session holds no dictionary, a new empty one is returned but not
				// stored, so entries added through this property are then lost.
				return new HybridDictionary();
			}
		}

		public string CoreName
		{
			get
			{
				string coreName = string.Empty;
				// A missing Core entry yields an empty string rather than null.
				if (Dictionary["Core"] != null)
				{
					coreName = Dictionary["Core"].ToString();
				}
				return coreName;
			}
		}
		#endregion
		/// <summary>
		/// Get localized string for string ID
		/// </summary>
		/// <param name="sID">Id of the string to get localized</param>
		/// <returns>Localized string</returns>
		public string GetL10nString(string sID)
		{
			return L10n.GetString(sID);
		}

		/// <summary>
		/// Unparameterizes a string using the query string values
		/// </summary>
		/// <param name="sInput">The string that contains the QS elements that need to be unparameterized</param>
		/// <returns>The unparameterized string</returns>
		protected string Unparameterize(string sInput)
		{
			return StringUtil.Unparameterize(sInput, Request.QueryString);
		}
	}
}
