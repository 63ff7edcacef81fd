using System.Xml;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Queries;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	/// <summary>
	/// Provides a mechanism to serialize and deserialize packages to/from Xml.  No data actually
	/// moves into or out of the core... It's for display and such only.  
	/// </summary>
	public class PackageMarshaler : PackagePorter
	{
		/// <summary>
		/// Produces XML only for display; nothing is written to the database.
		/// </summary>
		public static PackageMarshaler GetInstance() { return new PackageMarshaler(); }
		protected PackageMarshaler() {}

		public string Marshal(Package package, string connectionString)
		{
			XmlDocument doc = new XmlDocument();
			// The empty core path leaves names as they are, though the call still rewrites the
			// package's Name property with that empty prefix.
			XmlNode root = BuildPackageNode(doc, package,NullPorterCallback.GetInstance(), "");
			return XmlPorterHelper.MarshalXmlNode(root);
		}
	}
}
