// Stand-in for the web console's skins: the "default" skin, and per-device files under skins/<device id>/.
using System.Configuration;
using System.IO;
using System.Web;

namespace CyviVia.WebConsole.Common
{
	public static class Skinner
	{
		public static string Skin
		{
			get { return ConfigurationManager.AppSettings["Skin"] ?? "default"; }
		}

		/// <summary>Site-relative path of the device's skinned copy of a file, or "" when the device has none.</summary>
		public static string GetAgentSkinPath(int computerIdn, string file)
		{
			string path = "skins/" + computerIdn + "/" + file;
			return File.Exists(HttpContext.Current.Server.MapPath(path)) ? path : string.Empty;
		}
	}
}
