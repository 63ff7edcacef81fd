/*
 * Each instance stands for one package type, holding its localized name and TYPES value, and
 * lazily loads the package records of that type. Which records it loads depends on its filter,
 * console user and custom group, and changing any of these marks the cache for reload. Static
 * helpers map a type to its localized name, XML file name and file-dialog filter, and group types
 * by platform for compatibility checks. GetTypes builds one instance per supported type, sorted by
 * localized name through CompareTo when asked. The Load*, FromPackageData and GetPackage* members
 * turn the loaded records into Package objects, in full or Turbo form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Queries;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// PackageTypes
	/// </summary>
	public class PackageTypes: IComparable
	{
		/// <summary>
		/// GetTypes uses this list when serverManager is false, and its order is the output order
		/// when sorting is off.
		/// </summary>
		protected static TYPES[] _managementSuiteSupportedTypes = new TYPES[]
			{
                TYPES.WINDOWS_ACTIONS,
                TYPES.MSI,
                TYPES.ESWD,
                TYPES.GENERIC_EXE,
                TYPES.BATCH_FILE,
                TYPES.MACINTOSH,
                TYPES.LINUX,
                TYPES.THINSTALL,
                TYPES.WINDOWS_SCRIPT,
                TYPES.POWERSHELL,
                TYPES.DOCUMENT,
				TYPES.WINDOWS_METRO
			};
		/// <summary>
		/// This subset serves GetTypes for the server manager. It is also expanded into an explicit
		/// type list whenever Type is TYPES.ALL_LDSM.
		/// </summary>
		protected static TYPES[] _serverManagerSupportedTypes = new TYPES[]
			{
				TYPES.MSI,
				TYPES.ESWD,
				TYPES.GENERIC_EXE,
				TYPES.BATCH_FILE,
				TYPES.LINUX,
				TYPES.THINSTALL,
				TYPES.POWERSHELL
			};
		/// <summary>
		/// Every query goes through this object, and its ConnectionString is what the Package
		/// conversions receive.
		/// </summary>
		private CyviVia.SWD.Package.Data.Package _packageTable;
		/// <summary>
		/// Filled by LoadIfNeeded. It stays null until a load succeeds, or when the filter matches
		/// no case there.
		/// </summary>
		private CyviVia.SWD.Package.Data.EPackage[] _packages;
		private string      _name;
		private TYPES       _type;
		private VIEW_FILTERS _filter = VIEW_FILTERS.Unfiltered;
		private int         _customGroupIdn = 0;
		private int	      _consoleUserIdn = 0;
		
		/// <summary>
		/// Starts true so the first access loads. The Filter, ConsoleUserIdn and CustomGroupIdn
		/// setters and Refresh set it again.
		/// </summary>
		private bool _bReload = true;

		/// <summary>
		/// CompareTo
		/// </summary>
        /// <param name="obj"></param>
		public int CompareTo(Object obj)
		{
			// Orders by localized name, so the sort order follows the current language. Anything
			// that is not a PackageTypes, null included, throws ArgumentException.
			if (obj is PackageTypes)
			{
				PackageTypes that = (PackageTypes)obj;
				return Name.CompareTo(that.Name);
			}

			throw new ArgumentException("object is not a PackageTypes class");
		}

		/// <summary>
		/// PackageTypeName
		/// </summary>
		/// <param name="type"></param>
		public static string PackageTypeName(TYPES type )
		{
			string sz;
            // Unlisted types give an empty string, and that becomes the instance's Name. The two
            // streamed-document types share the "Package.All" key.
            switch (type)
            {
                case TYPES.MACINTOSH:
                    sz = L10n.GetString("Package.Macintosh");
                    break;
                case TYPES.LINUX:
                    sz = L10n.GetString("Package.Linux");
                    break;
                case TYPES.MSI:
                    sz = L10n.GetString("Package.MSI");
                    break;
                case TYPES.ESWD:
                    sz = L10n.GetString("ToolBar.NewPackage.ESWD");
                    break;
                case TYPES.GENERIC_EXE:
                    sz = L10n.GetString("Package.GenericExe");
                    break;
                case TYPES.BATCH_FILE:
                    sz = L10n.GetString("TreeNode.BatchFile");
                    break;
                case TYPES.THINSTALL:
                    sz = L10n.GetString("Package.Thinstall");
                    break;
                case TYPES.WINDOWS_SCRIPT:
                    sz = L10n.GetString("Package.WindowsScript");
                    break;
                case TYPES.POWERSHELL:
                    sz = L10n.GetString("TreeNode.PowerShell");
                    break;
                case TYPES.PACKAGE_BUNDLE:
                    sz = L10n.GetString("Package.Bundle");
                    break;
                case TYPES.LINK:
                    sz = L10n.GetString("Package.Link");
                    break;
                case TYPES.DOCUMENT:
                    sz = L10n.GetString("Package.Document");
                    break;
                case TYPES.PROVISIONING:
                    sz = L10n.GetString("Package.Provisioning");
                    break;
				case TYPES.WINDOWS_METRO:
					sz = L10n.GetString("ToolBar.NewPackage.WinMetro");
					break;
                case TYPES.WINDOWS_ACTIONS:
                    sz = L10n.GetString("Toolbar.NewPackage.WindowsActions");
                    break;
                case TYPES.MAC_VPP:
                    sz = L10n.GetString("ToolBar.NewPackage.MacVPP");
                    break;
                case TYPES.ADDITIONAL_STREAMED_DOCUMENT:
                case TYPES.CIDEL_ITUNES_DOCUMENT:
                    sz = L10n.GetString("Package.All");
                    break;
                default:
                    sz = string.Empty;
                    break;
            }
			return sz;
		}

		public static string PackageTypeXMLFile(TYPES type )
		{
			string sz = "";

			// Types not listed here, such as the two streamed-document types, return the empty
			// string set above.
			switch(type)
			{
				case TYPES.LINUX:
					sz = "SWD.Package.Linux.xml";
					break;
				case TYPES.MACINTOSH:
					sz = "SWD.Package.Macintosh.xml";
					break;
				case TYPES.MSI:
					sz = "SWD.Package.MSI.xml";
					break;
				case TYPES.ESWD:
					sz = "SWD.Package.ESWD.xml";
					break;
				case TYPES.GENERIC_EXE:
					sz = "SWD.Package.GenericExe.xml";
					break;
				case TYPES.BATCH_FILE:
					sz = "SWD.Package.BATFile.xml";
					break;
				case TYPES.THINSTALL:
					sz = "SWD.Package.Virtual.xml";
					break;
				case TYPES.WINDOWS_SCRIPT:
					sz = "SWD.Package.WindowsScript.xml";
					break;
				case TYPES.POWERSHELL:
					sz = "SWD.Package.PowerShell.xml";
					break;
				case TYPES.LINK:
					sz = "SWD.Package.Link.xml";
					break;
                case TYPES.DOCUMENT:
                    sz = "SWD.Package.Document.xml";
					break;
                case TYPES.PACKAGE_BUNDLE:
                    sz = "SWD.Package.BundlePackage.xml";
                    break;
                case TYPES.PROVISIONING:
                    sz = "SWD.Package.Provisioning.xml";
                    break;
				case TYPES.WINDOWS_METRO:
					sz = "SWD.Package.WinMetro.xml";
					break;
                case TYPES.WINDOWS_ACTIONS:
                    sz = "SWD.Package.WindowsActions.xml";
                    break;
                case TYPES.MAC_VPP:
                    sz = "SWD.Package.Mobile.xml";
                    break;
                default:
                    break;
            }
			return sz;
		}

		public static string PackageFileFilter( TYPES type )
		{
			string szFilter;

			// Returns semicolon-separated wildcard patterns. ESWD, GENERIC_EXE, THINSTALL and
			// PROVISIONING all give "*.exe", DOCUMENT allows any file, and unlisted types such as
			// MAC_VPP give an empty filter.
			switch(type)
			{
				case TYPES.MACINTOSH:
					szFilter = "*.dmg;*.tar;*.tgz;*.zip;*.bzip;*.img;*.sh;*.workflow;*.app;*.pkg;*.ldpatch;*.mobileconfig";
					break;
				case TYPES.LINUX:
					szFilter = "*.rpm;*.sh;*.deb;*.py;*.pl;*.php;*.tcl;*.rb";
					break;
				case TYPES.MSI:
					szFilter = "*.msi";
					break;
				case TYPES.ESWD:
				case TYPES.GENERIC_EXE:
					szFilter = "*.exe";
					break;
				case TYPES.BATCH_FILE:
					szFilter = "*.bat;*.cmd";
					break;
				case TYPES.THINSTALL:
					szFilter = "*.exe"; //Only exe's are virtualized
					break;
				case TYPES.WINDOWS_SCRIPT:
					szFilter = "*.vbs;*.js";
					break;
				case TYPES.POWERSHELL:
					szFilter = "*.ps1";
					break;
				case TYPES.LINK:
					szFilter = "*.lnk";
					break;
				case TYPES.DOCUMENT:
					szFilter = "*.*";
					break;
                case TYPES.PROVISIONING:
                    szFilter = "*.exe";
                    break;
				case TYPES.WINDOWS_METRO:
					szFilter = "*.appx;*.appxbundle;*.msix;*.msixbundle";
					break;
				default:
					szFilter = string.Empty;
					break;
			}
			return szFilter;
		}

		protected static PackageTypes[] GetTypes(bool serverManager, bool sorted)
		{
            TYPES[] serverSupportedTypes = _managementSuiteSupportedTypes;
			if (serverManager)
			{
				serverSupportedTypes = _serverManagerSupportedTypes;
			}

            ArrayList loadedTypes = new ArrayList();
            foreach (TYPES type in serverSupportedTypes)
            {
                loadedTypes.Add(new PackageTypes(type));
            }

			// ArrayList.Sort without a comparer calls each element's CompareTo, so the result is
			// ordered by localized name.
			if(sorted)
				loadedTypes.Sort();

			return (PackageTypes[])loadedTypes.ToArray(typeof(PackageTypes));
		}

		public static PackageTypes[] GetTypes(bool serverManager)
		{
			return GetTypes(serverManager, false);
		}

		public static PackageTypes[] GetTypes()
		{
			return GetTypes(false, false);
		}

		public static PackageTypes[] GetTypesSorted(bool serverManager)
		{
			return GetTypes(serverManager, true);
		}

		
		public static PackageTypes[] GetTypesSorted()
		{
			return GetTypes(false, true);
		}

        /// <summary>
        /// These platform groups back AreTypesCompatible. The properties hand out these same static
        /// ArrayList objects, so a change made through them is seen by every caller.
        /// </summary>
        private static ArrayList windowsPkgTypes = new ArrayList(
            new TYPES[]{
                                TYPES.BATCH_FILE, 
                                TYPES.ESWD, 
                                TYPES.GENERIC_EXE, 
                                TYPES.MSI, 
                                TYPES.THINSTALL,
                                TYPES.WINDOWS_SCRIPT, 
                                TYPES.POWERSHELL,
                                TYPES.LINK,
                                TYPES.DOCUMENT,
                                TYPES.PROVISIONING,
                                TYPES.WINDOWS_METRO,
                                TYPES.WINDOWS_ACTIONS
				});
        public static ArrayList WindowsTypes
        {
            get
            {
                return windowsPkgTypes;
            }
        }
        private static ArrayList linuxPkgTypes = new ArrayList(new TYPES[] { TYPES.LINUX });
        public static ArrayList LinuxTypes
        {
            get
            {
                return linuxPkgTypes;
            }
        }

        private static ArrayList macintoshPkgTypes = new ArrayList(new TYPES[] { TYPES.MACINTOSH });
        public static ArrayList MacintoshTypes
        {
            get
            {
                return macintoshPkgTypes;
            }
        }

        public static bool AreTypesCompatible(TYPES first, TYPES second)
        {
            // Two types are compatible only when both are in the same platform group. Example: MSI
            // with POWERSHELL gives true and MSI with LINUX gives false. MAC_VPP is in no group,
            // so it gives false against every type.
            if (WindowsTypes.Contains(first))
            {
                return WindowsTypes.Contains(second);
            }
            if (LinuxTypes.Contains(first))
            {
                return LinuxTypes.Contains(second);
            }
            if (MacintoshTypes.Contains(first) && MacintoshTypes.Contains(second))
            {
                return true;
            }
            return false;
        }

        public static string PackagePropertiesTitle(TYPES type)
        {
            // The localized type name is passed as the first format argument of the title string.
            return String.Format(L10n.GetString("Package.Properties.TitleFormat"), PackageTypeName(type));
        }

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public TYPES Type
		{
			get
			{
				return _type;
			}
		}

		public VIEW_FILTERS Filter
		{
			set
			{
				_filter = value;
				_bReload = true;
			}
			get
			{
				return _filter;
			}
		}

		public int ConsoleUserIdn
		{
			set
			{
				_consoleUserIdn = value;
				_bReload = true;
			}
			get
			{
				return _consoleUserIdn;
			}
		}
		
		public int CustomGroupIdn
		{
			set
			{
				_customGroupIdn = value;
				_bReload = true;
			}
			get
			{
				return _customGroupIdn;
			}
		}

		public PackageTypes(TYPES type)
		{
			_packageTable = new CyviVia.SWD.Package.Data.Package();
			// The name is fixed here from the current language and does not change afterwards.
			_name = PackageTypeName(type);
			_type = type;
		}

		[Obsolete("Connection string not required")]
		public PackageTypes(string connectionString, TYPES type)
			: this (type)
		{
		}

		public PackageTypes()
		{
			// Gives TYPES.UNKNOWN and an empty name. An unfiltered load then queries by the
			// integer value of UNKNOWN.
			_packageTable = new CyviVia.SWD.Package.Data.Package();
			_name = "";
			_type = TYPES.UNKNOWN;
		}

        [Obsolete("Connection string not required")]
        public PackageTypes(string connectionString)
            : this()
        {
        }

        #region LoadingAndFiltering

        private int[] ConvertTypeArrayToIntArray(TYPES[] types)
        {
            // A null array stays null, and otherwise each enum value is cast to its integer.
            if (types == null)
                return null;

            int[] typesAsInts = new int[types.Length];
            for (int i = 0; i < types.Length; ++i)
            {
                typesAsInts[i] = (int)types[i];
            }

            return typesAsInts;
        }

        private EPackage[] LoadUnfilteredPackages()
        {
            // ALL loads every package, ALL_LDSM loads the server-manager types, and anything else
            // loads the single type. CustomGroupIdn is not applied on this path.
            if (TYPES.ALL == Type)
            {
                return _packageTable.LoadAllPackages();
            }
            else if (TYPES.ALL_LDSM == Type)
            {
                return _packageTable.LoadPackagesByType(ConvertTypeArrayToIntArray(_serverManagerSupportedTypes));
            }
            else
            {
                return _packageTable.LoadPackages((int)Type);
            }
        }

        private CyviVia.SWD.Package.Data.EPackage[] LoadUserPackages(int[] userIds)
        {
            // A CustomGroupIdn of 0 means no group restriction. Any other value is passed to each
            // query as a third argument.
            if (CustomGroupIdn == 0)
            {
                switch (Type)
                {
                    case TYPES.ALL:
                        return _packageTable.LoadAllPackages(userIds);
                    case TYPES.ALL_LDSM:
                        return _packageTable.LoadPackagesByType(userIds, ConvertTypeArrayToIntArray(_serverManagerSupportedTypes));
                    default:
                        return _packageTable.LoadPackages(userIds, (int)Type);
                }
            }
            else
            {
                switch (Type)
                {
                    case TYPES.ALL:
                        return _packageTable.LoadAllPackages(userIds, CustomGroupIdn);
                    case TYPES.ALL_LDSM:
                        return _packageTable.LoadPackagesByType(userIds, ConvertTypeArrayToIntArray(_serverManagerSupportedTypes), CustomGroupIdn);
                    default:
                        return _packageTable.LoadPackages(userIds, (int)Type, CustomGroupIdn);
                }
            }
        }

        private void LoadIfNeeded()
        {
            if (!_bReload)
                return;

            // The flag is cleared before the switch, and only the default case sets it back.
            _bReload = false;

            switch (Filter)
            {
                case VIEW_FILTERS.Unfiltered:
                    _packages = LoadUnfilteredPackages();
                    break;
                case VIEW_FILTERS.My:
                case VIEW_FILTERS.User:
                    _packages = LoadUserPackages(new int[] { ConsoleUserIdn });
                    break;
                case VIEW_FILTERS.Public:
                    // The Public filter is served by packages owned by console user id 1.
                    _packages = LoadUserPackages(new int[] { 1 });
                    break;
                case VIEW_FILTERS.All:
                    // Collects the current user, user 1 and each team from LoadTeams. Example:
                    // user 5 in teams 12 and 14 gives ids [5, 1, 12, 14].
                    List<int> consoleUserIds = new List<int> { ConsoleUserIdn, 1 };
                    List<DBConsoleUser> ts = DBConsoleUser.LoadTeams(ConsoleUserIdn);
                    foreach (DBConsoleUser t in ts)
                        consoleUserIds.Add(t.ConsoleUser_Idn);
                    _packages = LoadUserPackages(consoleUserIds.ToArray());
                    break;
                case VIEW_FILTERS.NonPublished:
                    // This case ignores Type, ConsoleUserIdn and CustomGroupIdn.
                    _packages = _packageTable.GetAllNonPublishedPackages();
                    break;
                default:
                    // We didn't decide to load then let's set the reload flag in case
                    // the filter gets changed in the future, and we check this routine
                    // again before fulfilling a request for packages.
                    _bReload = true;
                    break;
            }
        }
        #endregion
        #region FromPackageData

        /// <summary>
        /// FromPackageData 2
        /// </summary>
        /// <param name="packageDatas"></param>
        /// <returns>Package</returns>
        protected Package[] FromPackageDataTurbo(EPackage[] packageDatas)
        {
            // Builds one Package per record in input order. A null array throws when its Length is
            // read.
            Package[] pkgs = new Package[packageDatas.Length];
            for (int i = 0; i < packageDatas.Length; i++)
            {
                pkgs[i] = Package.FromPackageDataTurbo(_packageTable.ConnectionString, packageDatas[i]);
            }

            return pkgs;
        }

		/// <summary>
		/// FromPackageData
		/// </summary>
		/// <param name="packageDatas"></param>
		/// <returns>Package</returns>
		protected Package[] FromPackageData(EPackage[] packageDatas)
		{
			Package[] pkgs = new Package[packageDatas.Length];
			for (int i = 0; i < packageDatas.Length; i++)
			{
				pkgs[i] = Package.FromPackageData(_packageTable.ConnectionString, packageDatas[i]);
			}

			return pkgs;
		}
		#endregion

		public Package[] LoadPackages()
		{
			try
			{
				// Bypasses the cached list and the filters and queries by Type alone. The catch
				// only rethrows, so the exception reaches the caller unchanged.
				EPackage[] packageDatas = _packageTable.LoadPackages((int)Type);
                return FromPackageData(packageDatas);
			}
			catch
			{
				throw;
			}
		}

		public Package[] LoadPackages(int userIdn)
		{
			try
			{
                // Like LoadPackages() but limited to one owner, again without using the cache.
                EPackage[] packageDatas = _packageTable.LoadPackages((new int[]{userIdn}), (int)Type);
                return FromPackageData(packageDatas);
			}
			catch
			{
				throw;
			}
		}

		public Package[] LoadAllPackagesTurbo()
		{
			// Returns every package whatever this instance's Type is.
			EPackage[] packageDatas = _packageTable.LoadAllPackagesTurbo();
			return FromPackageDataTurbo(packageDatas);
		}

		public Package[] LoadPublicPackagesTurbo()
		{
			// Public packages here means those owned by console user id 1, as in LoadIfNeeded.
			EPackage[] packageDatas = _packageTable.LoadPackagesTurboByUser(1);
			return FromPackageDataTurbo(packageDatas);
		}

		public Package[] LoadAllPackages()
		{
			try
			{
				EPackage[] packageDatas = _packageTable.LoadAllPackages();
				return FromPackageData(packageDatas);
			}
			catch
			{
				throw;
			}
		}

		public Int32 GetPublishingRootGroupIdn()
		{
			try 
			{
				// Any exception gives 0, so callers cannot tell a failure from a result of 0.
				return _packageTable.GetPublishingRootGroupIdn();
			}
			catch 
			{
				return 0;
			}
		}

		public int GetPackageCount()
		{
			LoadIfNeeded();

            // Returns 0 when the cache is null, for example after a filter that loads nothing.
            if (_packages == null)
				return 0;

			return _packages.Length;
		}

		public Package GetPackage(int index)
		{
			LoadIfNeeded();

			// Out-of-range indexes return null. Each call builds a new Package, and the result is
			// not cached.
			if (index < 0 || index >= GetPackageCount())
				return null;

			return Package.FromPackageData(_packageTable.ConnectionString, _packages[index]);
		}

		public Package GetPackageTurbo(int index)
		{
			LoadIfNeeded();

			if (index < 0 || index >= GetPackageCount())
				return null;
			
			return Package.FromPackageDataTurbo(_packageTable.ConnectionString, _packages[index]);
		}

        /// <summary>
        /// GetPackages
        /// </summary>
        /// <param name="connectionString"></param>
        public ArrayList GetPackages(string connectionString)
        {
            // Uses the given connection string rather than the data object's own. The result is
            // sorted by Package.Name through PkgNameComparer.
            ArrayList packages = new ArrayList();

            LoadIfNeeded();

            foreach (CyviVia.SWD.Package.Data.EPackage ePackage in _packages)
            {
                packages.Add(Package.FromPackageDataTurbo(connectionString, ePackage));
            }

            IComparer sorter = new PkgNameComparer();
            packages.Sort(sorter);
            return packages;
        }

		// Flag our internal cache as dirty due to a change
		public void Refresh()
		{
			// Loads nothing itself. The next count or package request reloads with the current
			// settings.
			_bReload = true;
		}

		/// <summary>
		/// ToString
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			// Returns the localized name, so list displays show the same text used for sorting.
			return Name;
		}

        public static int[] GetUnhashedPackageIds(string connectionString)
        {
            // Passes straight through to the data layer's static query.
            return CyviVia.SWD.Package.Data.Package.GetUnhashedPackageIds(connectionString);
        }

        private class PkgNameComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                Package first = x as Package;
                Package second = y as Package;
                // Casts with as and compares Name with culture-sensitive string comparison, so
                // both items must be non-null Packages with a non-null Name.
                return first.Name.CompareTo(second.Name);
            }
        }
    }
}
