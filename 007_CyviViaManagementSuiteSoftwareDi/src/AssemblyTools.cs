using System.IO;
using System.Reflection;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Where this library was loaded from.
	/// </summary>
	public class AssemblyTools
	{
		public static string AssemblyDirectory
		{
			get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
		}
	}
}
