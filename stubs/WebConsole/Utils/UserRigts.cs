// Stand-in for the web console's rights and product checks, read from the signed-in user (Session["Dictionary"]).
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;

namespace CyviVia.WebConsole.Utils
{
	public static class UserRigts
	{
		/// <summary>
		/// True when the signed-in user holds one of the comma-separated rights; "Any" asks only for a signed-in user.
		/// </summary>
		public static bool HasRight(HttpContext context, string rights)
		{
			HybridDictionary user = context.Session == null ? null : (HybridDictionary)context.Session["Dictionary"];
			if (user == null)
			{
				return false;
			}
			string[] held = ((string)user["Rights"] ?? string.Empty).Split(',');
			foreach (string right in rights.Split(','))
			{
				if (right.Trim() == "Any" || Array.IndexOf(held, right.Trim()) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>True when one of the comma-separated products is the product this console serves (setting ProductName).</summary>
		public static bool IsValidProduct(string products)
		{
			string product = ConfigurationManager.AppSettings["ProductName"];
			foreach (string p in products.Split(','))
			{
				if (string.Equals(p.Trim(), product, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
