/*
 * Gives a light read-only view of one package record, taking each property straight from the
 * wrapped data object. A full Package is built from that same record only when FullPackage is
 * first read, and it is then cached.
 */
using System;
using CyviVia.ManagementSuite.Data;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Summary description for PackageSummary.
	/// </summary>
	public class PackageSummary
	{
        /// <summary>
        /// This public field is the only source for every property below, and FullPackage also
        /// builds from it.
        /// </summary>
        public CyviVia.SWD.Package.Data.EPackage _packageData = null;
		Package     _package = null;

		public static PackageSummary GetInstance(Package package)
		{
            return DoGetInstance(package);
		}

		public static PackageSummary GetInstance(IPackage ipkg)
		{
			return DoGetInstance(ipkg as Package);
		}

		/// <summary>
		/// Needs a non-null Package, because it reads ConsoleUserIdn and _PackageData from it.
		/// </summary>
		private static PackageSummary DoGetInstance(Package package)
		{
			User user              = new User();
			UserInfo userInfo      = user.GetUserById(package.ConsoleUserIdn);
            return new PackageSummary(package._PackageData);
		}

        public PackageSummary(CyviVia.SWD.Package.Data.EPackage package)
        {
            _packageData = package;
        }

		public Int32 Id  
		{
			get {
                return _packageData.ID;
			}
		}

		public TYPES Type
		{
			get {
                // The stored integer is cast directly to TYPES, with no check that it names a
                // defined member.
                return (TYPES)_packageData.Type;
			}
		}

		public String Name
		{
			get {
                return _packageData.Name;
			}
		}

		public String Description
		{
			get {
                return _packageData.Description;
			}
		}

		public Int32 ConsoleUserIdn
		{
			get {
                // The owner id comes from the record's OwnerIDAsInt.
                return _packageData.OwnerIDAsInt;
			}
		}

		public String Owner
		{
			get {
                return _packageData.Owner;
            }
		}

        public Boolean IsContentPackage
        {
            get
            {
                return _packageData.IsContentPackage;
            }
        }

        public Package FullPackage
        {
            get
            {
                // Built once from the same data record and then reused, so later changes to
                // _packageData do not reach an already created Package.
                if (_package == null)
                {
                    _package = new Package(this._packageData);
                }
                return _package;
            }
        }
    }
}
