using System.Resources;

namespace CyviVia.WebConsole.Framework.Business
{
	/// <summary>
	/// The web console frame's strings (L10n.resx).
	/// </summary>
	public static class L10n
	{
		private static readonly ResourceManager resources = new ResourceManager(typeof(L10n).FullName, typeof(L10n).Assembly);

		public static string GetString(string id)
		{
			return resources.GetString(id) ?? id;
		}
	}
}
