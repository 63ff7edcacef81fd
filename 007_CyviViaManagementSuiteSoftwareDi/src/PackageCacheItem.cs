/*
 * Holds one package's name, id, type, group and user as a plain mutable record. The constructor
 * sets all five, and each property reads or writes its backing field directly. PackageItemCache
 * stores these records and selects them by Group and PackageType.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class PackageCacheItem
	{
		private string _packageName = string.Empty;

		public string PackageName
		{
			get { return _packageName; }
			set { _packageName = value; }
		}

		private int _packageID;

		public int PackageID
		{
			get { return _packageID; }
			set { _packageID = value; }
		}

		private TYPES _packageType = TYPES.ALL;

		public TYPES PackageType
		{
			get { return _packageType; }
			set { _packageType = value; }
		}

		private int _group;

		public int Group
		{
			get { return _group; }
			set { _group = value; }
		}

		private int _user;

		public int User
		{
			get { return _user; }
			set { _user = value; }
		}

		public PackageCacheItem(string name, int id, TYPES type, int group, int user)
		{
			PackageName = name;
			PackageID = id;
			PackageType = type;
			Group = group;
			User = user;
		}
	}
}
