using System.IO;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Where the custom branding images of the client notifications are kept: the core's
	/// ldlogon images folder, under the names the notifier looks for (its banner "hero" image
	/// and its icon, as .png or .jpg).
	/// </summary>
	public static class Branding
	{
		public const string CustomNotifierHeroFileName = "LDNotifyHero";
		public const string CustomNotifierIconFileName = "LDNotifyIcon";

		public static string CustomFolderPath()
		{
			return Path.Combine(((Database.Database)DBCache.db).LDLogonPath, "images");
		}
	}
}
