// Stand-in for the web console's sign-in: signs the local console user in, filling Session["Dictionary"].
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;

namespace CyviVia.WebConsole.Security
{
	/// <summary>
	/// HTTP module: the first request of a session signs in the local user. Core name, rights and the core
	/// database connection come from the site's settings (Core, UserRights, connection string "Core").
	/// </summary>
	public class SignIn : IHttpModule
	{
		public void Init(HttpApplication application)
		{
			application.PostAcquireRequestState += delegate
			{
				HttpContext context = application.Context;
				if (context.Session != null && context.Session["Dictionary"] == null)
				{
					context.Session["Dictionary"] = SignInLocalUser();
				}
			};
		}

		public static HybridDictionary SignInLocalUser()
		{
			ConnectionStringSettings core = ConfigurationManager.ConnectionStrings["Core"];
			HybridDictionary user = new HybridDictionary();
			user["User"] = Environment.UserName;
			user["Core"] = ConfigurationManager.AppSettings["Core"] ?? Environment.MachineName;
			user["Rights"] = ConfigurationManager.AppSettings["UserRights"] ?? string.Empty;
			user["ConnectionString"] = core == null ? string.Empty : core.ConnectionString;
			user["IsOracle"] = false;
			return user;
		}

		public void Dispose()
		{
		}
	}
}
