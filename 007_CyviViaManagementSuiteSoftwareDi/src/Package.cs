/*
 * Wraps one software-distribution package record, an EPackage data object plus a data-access table
 * object, and exposes its fields as properties, many of them backed by a name/value settings list.
 * Instances either load from the database by id or name or start as a cleared new package. Edits
 * stay in memory until Commit runs the validators and saves, or until CommitNoValidate saves
 * directly after regenerating the Windows actions script settings. Hashing, manifest building,
 * dependency ordering, deletion and cloning walk the package relationship graph recursively, with
 * bundle packages containing child packages. Static helpers cover lookups, bundle creation, name
 * uniqueness inside a bundle, cloud storage paths, and direct SQL for revisions, ownership and
 * associated tasks and workflows. Several operations commit the package themselves as a side
 * effect, among them hashing a THINSTALL file, reading a downloaded MSI's GUID and adding the
 * agent-install switch.
 */
using System;
using System.IO;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Information;
using PackageFile = CyviVia.SWD.Package.Data.PackageFilesHashData;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.AmazonS3;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.AzureBlob;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class Package : IPackage, IAuthProvider
    {
		/// <summary>
		/// Data-access object for the package tables. It supplies ConnectionString and is queried
		/// live for file paths, hashes, dependencies and custom groups, so those members reflect
		/// the database rather than the in-memory data.
		/// </summary>
		protected CyviVia.SWD.Package.Data.Package _packageTable;

        /// <summary>
        /// Setting keys written by CheckAndGenerateActions: the base64 script and the parameter
        /// string. WindowsActionsSettingList is the key of the encoded action list that the method
        /// reads.
        /// </summary>
        public const string WindowsActionsSettingGenerated = "WindowsActionsGenerated";
        public const string WindowsActionsSettingList = "WindowsActionsList";
        public const string WindowsActionsParams = "WindowsActionsParams";
        /// <summary>
        /// Format for one entry of the parameter setting. With index 0 and value "v" it yields
        /// "%Param-0%#v", and the entries are joined with ';'.
        /// </summary>
        public const string ParamMacro = "%Param-{0}%#{1}";
        /// <summary>
        /// Setting keys under which GetGuid stores four properties read from an MSI file.
        /// </summary>
        private const string MSIProductVersion = "MSIProductVersion";
        private const string MSIProductName = "MSIProductName";
        private const string MSIProductALLUSERS = "MSIProductALLUSERS";
        private const string MSIProductUpgradeCode = "MSIProductUpgradeCode";

        /// <summary>
        /// Optional caller-supplied credentials. When null, UNC and HTTP authentication fall back
        /// to a remote credential lookup.
        /// </summary>
        protected ICredentials _credentials;
        /// <summary>
        /// Created on the first UNC authentication and reused by later calls on the same instance.
        /// </summary>
        protected UNCAuthentication _authObject;

        /// <summary>
        /// All field values live here and the properties are thin views over it, so replacing this
        /// object, as FromPackageDataTurbo does, changes every property at once.
        /// </summary>
        public EPackage _PackageData { get; set; }

        #region Private Methods

		#region Constructors
		/// <summary>
		/// Resets the in-memory record to new-package defaults, with PackageIdn -1 marking it
		/// unsaved. Delete calls this after a successful removal so the instance no longer
		/// describes the deleted row. HealOptions defaults to 1, and Install and
		/// EnableVirtualAppShortcuts default to true.
		/// </summary>
		protected void ClearPackageData()
		{
			_PackageData.PackageIdn = -1;
			Type = TYPES.UNKNOWN;
			Name = "";
			ConsoleUserIdn = 0;
			Description = "";
			PrimaryFile = "";
			Guid = "";
			Install = true;
			CommandLine = "";
			HealOptions = 1;
			Background = false;
			PackageDependencies = null;
			ShortcutStartMenuPath = "";
			ShortcutName = "";
			HasDesktopShortcut = false;
			IsCyviviaVirtualApp2 = false;
			DisableWow64Redirect = false;
			EnableVirtualAppShortcuts = true;
			Username = string.Empty;
			Password = string.Empty;
			RunMsiexecDirectly = false;
		}

        /// <summary>
        /// Only sets the lazy-load flag on the data object instead of fetching anything, so related
        /// data is read when first needed.
        /// </summary>
        private void LoadAdditionalData()
        {
            _PackageData.MustLazyLoad = true;
        }

		/// <summary>
		/// The connection string is not used; both overloads take the same path through the data
		/// layer's own connection.
		/// </summary>
		private void CommonConstructor(int packageIdn, string connectionString)
		{
            CommonConstructor(packageIdn);
		}

        /// <summary>
        /// A positive id loads that row, while zero or a negative id yields a cleared new package.
        /// Lookups that return 0 for "not found" therefore produce an empty new package rather than
        /// an error.
        /// </summary>
        private void CommonConstructor(int packageIdn)
        {
            try
            {
                // Created before the branch so that ClearPackageData has an object to write to in
                // the new-package case.
                _PackageData = new EPackage();

                _packageTable = new CyviVia.SWD.Package.Data.Package(); // ignore connectionString

                // Special care for loading existing packages
                if (0 < packageIdn)
                {
                    EPackage eP;
                    _packageTable.Load(packageIdn, out eP);
                    _PackageData = eP;
                    LoadAdditionalData();
                }
                else
                {
                    ClearPackageData();
                }
            }
            catch (CyviVia.SWD.Package.Data.PackageNotFoundException e)
            {
                // Translates the data layer's not-found exception into the business layer's type,
                // passing the original along.
                throw new PackageNotFoundException(e);
            }
        }

        /// <summary>
        /// Creates neither the data object nor the table object, so members that read package data
        /// need _PackageData assigned before use.
        /// </summary>
        public Package()
        {
            ParentBundleIdForNewPackage = 0;
        }

        /// <summary>
        /// Wraps already-loaded data without a database read, and sets the lazy-load flag so
        /// related data loads on demand.
        /// </summary>
        public Package(EPackage data)
        {
            _packageTable = new CyviVia.SWD.Package.Data.Package(); // ignore connectionString
            _PackageData = data;
            LoadAdditionalData();
        }

		/// <summary>
		/// Starts a new, unsaved package.
		/// </summary>
		public Package(string connectionString)
		{
            CommonConstructor(-1, connectionString);
		}

        public Package(int iPackageIdn)
        {
            CommonConstructor(iPackageIdn);
        }

		public Package(string connectionString, int packageIdn)
		{
			CommonConstructor(packageIdn, connectionString);
		}


		/// <summary>
		/// FindPackage resolves the name to an id, and a result of 0 goes through the cleared
		/// new-package branch.
		/// </summary>
		public Package(string connectionString, string name)
		{
            CommonConstructor(CyviVia.SWD.Package.Data.Package.FindPackage(connectionString, name), connectionString);
		}

		/// <summary>
		/// Same lookup, limited to packages of the given console user.
		/// </summary>
		public Package(string connectionString, string name, int consoleUserIdn)
		{
			CommonConstructor(CyviVia.SWD.Package.Data.Package.FindPackage(connectionString, name, consoleUserIdn), connectionString);
		}

        // Unlike the FromPackageData method, this does not call the & 
        // LoadAdditionalData. It's used by PackageTypes to create a list
        // of Package objects without a trip to the DB per package. The
        // caller must call FromPackageData to do the LoadAdditionalData 
        // hence Data
        public static Package FromPackageDataTurbo(string connectionString, EPackage data)
        {
            // The constructor clears a fresh data object, which is then replaced by data, so the
            // cleared values are discarded.
            Package pkg = new Package(connectionString);
            pkg._PackageData = data;

            return pkg;
        }

        /// <summary>
        /// Full form of the factory: the Turbo wrap plus the lazy-load flag.
        /// </summary>
        public static Package FromPackageData(string connectionString, EPackage data)
        {
            Package pkg = FromPackageDataTurbo(connectionString, data);
            pkg.LoadAdditionalData();
            return pkg;
        }
		#endregion Constructors
		#endregion Private Methods

		#region Static Constants
        /// <summary>
        /// Limits exposed to callers. The validators compare against the same numbers written as
        /// literals; name, primary-file and command-line limits are UTF-8 byte counts, while the
        /// description limit counts characters.
        /// </summary>
        public static int MaxDescriptionLength { get { return 250; } }
        public static int MaxPrimaryFileLength { get { return 1020; } }
        public static int MaxNameLength { get { return 250; } }
        public static int MaxCmdLineLength { get { return 1024; } }

        #endregion Static Constants

		#region Public Methods
		#region Accessors

		#region Properties
        public bool CanSchedule
        {
            // Only a bundle carrying the "DontAllowBundleToBeScheduled" setting reports false;
            // every other package can be scheduled.
            get { return !(TYPES.PACKAGE_BUNDLE == Type && _PackageData.FindSettingBool("DontAllowBundleToBeScheduled")); }
        }

        public Architecture Architecture
        {
            // Stored as the enum's integer value in the "ArchitectureOptions" setting.
            get { return (Architecture)_PackageData.Settings.GetSettingInt("ArchitectureOptions"); }
            set { _PackageData.Settings.AddSetting("ArchitectureOptions", ((int)value).ToString()); }
        }
        public string CloudPreSignedURL { get { return _PackageData.PresignedUrl; } set { _PackageData.PresignedUrl = value; } }
        public string CloudPreSignedExpiration { get { return _PackageData.Settings.GetSetting("CloudPreSignedExpiration"); } set { _PackageData.Settings.AddSetting("CloudPreSignedExpiration", value); } }
        public string CloudRegion { get { return _PackageData.Settings.GetSetting("CloudRegion"); } set { _PackageData.Settings.AddSetting("CloudRegion", value); } }
        /// <summary>
        /// Returns -1 when the setting is absent.
        /// </summary>
        public int CloudPreSignedProtocol { get { return _PackageData.Settings.GetSettingInt("CloudPreSignedProtocol", -1); } set { _PackageData.Settings.AddSetting("CloudPreSignedProtocol", value); } }
        public string Guid
        {
            get { return _PackageData.Package_Guid; }
            set { _PackageData.Package_Guid = value; }
        }

        /// <summary>
        /// Falls back to an id built from PackageIdn. For PackageIdn 42 with no legacy value, the
        /// result is "{Package-42}".
        /// </summary>
        public string ApmGuid
        {
            get
            {
                if (string.IsNullOrEmpty(_PackageData.LegacyApmGuid))
                {
                    return "{Package-" + _PackageData.PackageIdn + "}";
                }
                return _PackageData.LegacyApmGuid;
            }
        }

        public string LegacyApmGuid
        {
            get { return _PackageData.LegacyApmGuid; }
            set { _PackageData.LegacyApmGuid = value; }
        }

        /// <summary>
        /// The getter is not read-only. When no positive template id is stored, it writes a
        /// type-based default (MSI, PowerShell or other) into the data and returns it, so a later
        /// save persists that default.
        /// </summary>
        public int ReturnCodeTemplateId
        {
            get
            {
                // Try to get the ReturnCodeTemplateId for the package
                if (_PackageData.ReturnCodeTemplate_Idn.HasValue && _PackageData.ReturnCodeTemplate_Idn > 0)
                {
                    return _PackageData.ReturnCodeTemplate_Idn.Value;
                }

                // Otherwise use a default based on the type
                if (Type == TYPES.MSI)
                {
                    _PackageData.ReturnCodeTemplate_Idn = SharedResources.DefaultMSI;
                }
                else if (Type == TYPES.POWERSHELL)
                {
                    _PackageData.ReturnCodeTemplate_Idn = SharedResources.DefaultPowerShell;
                }
                else
                {
                    _PackageData.ReturnCodeTemplate_Idn = SharedResources.DefaultOther;
                }

                // We've setup the default in the package data, return  the value
                return _PackageData.ReturnCodeTemplate_Idn.Value;
            }
            set
            {
                _PackageData.ReturnCodeTemplate_Idn = value;
            }
        }

        /// <summary>
        /// Unlike ReturnCodeTemplateId, this never assigns a default and returns 0 when no positive
        /// template is stored. GetManifestContents uses it to decide whether to emit return-code
        /// mappings.
        /// </summary>
        public int PackageReturnCodeTemplateId
        {
            get
            {
                // Try to get the ReturnCodeTemplateId for the package
                if (_PackageData.ReturnCodeTemplate_Idn.HasValue && _PackageData.ReturnCodeTemplate_Idn > 0)
                {
                    return _PackageData.ReturnCodeTemplate_Idn.Value;
                }

                return 0;
            }
        }

        public string ConnectionString
        {
            get { return _packageTable.ConnectionString; }
        }

        /// <summary>
        /// Computed on every read by querying name uniqueness; nothing is cached.
        /// </summary>
        public string DefaultName
        {
            get
            {
                // Only default names for new packages
                Data.NameHelper nh = new Data.NameHelper(Data.NameHelper.NameTypes.Package);
                string name = L10n.GetString("Package.Default.Name");
                if (nh.IsNameUnique(name))
                {
                    return name;
                }

                // Otherwise, find the first unique name
                string parameterized = L10n.GetString("Package.Default.Name.Parameterized");
                int suffix = 1;
                // The for-increment runs after each failed check. The first pass re-tests the
                // plain default, and later passes test the parameterized format with suffix 1, 2,
                // 3 and so on until a name is unique, with no upper bound.
                for (; ; name = string.Format(parameterized, (suffix++).ToString()))
                {
                    // Truncating to 245 characters leaves room under the 250 limit.
                    name = NameHelper.TruncateToMaxLengthIfNeeded(name, 245);
                    if (nh.IsNameUnique(name))
                    {
                        break;
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Like DefaultName, but uniqueness is checked only among the children of parentBundleId,
        /// and suffixes are appended as " (n)".
        /// </summary>
        public string GetDefaultNameUniqueInBundle(int parentBundleId)
        {
            // Only default names for new packages
            string name = L10n.GetString("Package.Default.Name");
            string originalName = name;
            if (Data.NameHelper.IsNameUniqueInPackageBundle(name, parentBundleId))
            {
                return name;
            }

            // Otherwise, find the first unique name
            int nameCnt = 1;
            // Each pass restarts from the original name, truncates it to 245 characters and
            // appends " (n)". For a base name "X" the candidates are "X (1)", "X (2)" and so on
            // until one is free in the bundle.
            for (; ; name = originalName)
            {
                name = NameHelper.TruncateToMaxLengthIfNeeded(name, 245);
                name += " (" + nameCnt + ")";
                if (Data.NameHelper.IsNameUniqueInPackageBundle(name, parentBundleId))
                {
                    break;
                }
                nameCnt++;
            }

            return name;
        }

        public int Id
        {
            // Negative stored ids read as 0, so an unsaved package reports 0 here and IsNewPackage
            // is true.
            get { return Math.Max(0, _PackageData.ID); }
            set { _PackageData.ID = value; }
        }

        public bool IsContentPackage
        {
            get { return _PackageData.IsContentPackage; }
            set { _PackageData.IsContentPackage = value; }
        }

        public int ParentBundleIdForNewPackage { get; set; }

        public bool IsNewPackage
        {
            get { return 0 >= Id; }
        }


        // Property changes occur during the package creation wizard to 
        // accommodate the user's different selections
        public virtual TYPES Type
        {
            get { return (TYPES)_PackageData.Type; }
            set { _PackageData.Type = (int)value; }
        }

        public string Name
        {
            get { return _PackageData.Name; }
            set { _PackageData.Name = value; }
        }

        public int ConsoleUserIdn
        {
            get { return _PackageData.OwnerIDAsInt; }
            set { _PackageData.OwnerID = value; }
        }

        /// <summary>
        /// Queried from the database on every read.
        /// </summary>
        public int CustomGroupIdn
        {
            get
            {
                // This requires too much threadsafety to cache it like the hashtable
                return _packageTable.CustomGroup(Id);
            }
        }

        public string Description
        {
            get { return _PackageData.Description; }
            set { _PackageData.Description = value; }
        }

        public string PrimaryFile
        {
            get { return _PackageData.PrimaryFile; }
            set { _PackageData.PrimaryFile = value; }
        }
        public DateTime LastSavedDate { get { return _PackageData.LastSavedDate; } }
        public string LastSavedBy { get { return _PackageData.LastSavedBy; } }

        public NameValueList ESettings
        {
            get { return _PackageData.Settings; }
            set { _PackageData.Settings = value; }
        }

        // NOTE: Sets are ignored. The gets on the other hand depend on the database value
        public virtual string PrimaryFileHash
        {
            get
            {
                PackageFile[] packagePaths = _packageTable.GetPrimaryFilePaths(Id);
                if (packagePaths == null || packagePaths.Length == 0)
                {
                    return "";
                }

                return packagePaths[0].Hash;
            }
            set
            {
            }
        }

        public virtual string PrimaryFileSha256Hash
        {
            get
            {
                PackageFile[] packagePaths = _packageTable.GetPrimaryFilePaths(Id);
                if (packagePaths == null || packagePaths.Length == 0)
                {
                    return "";
                }

                return packagePaths[0].Sha256Hash;
            }
            set
            {
            }
        }

        /// <summary>
        /// A bundle returns a freshly loaded package for its first direct child that is neither a
        /// bundle nor a Windows actions package, or null if there is none. Document packages return
        /// null, and every other type returns itself.
        /// </summary>
        public Package DependentPackageNeedsDownload
        {
            get
            {
                // Bundle package is not real package but a path to see all its child packages is a real package
                if (TYPES.PACKAGE_BUNDLE == Type)
                {
                    foreach (EPackage ep in _PackageData.DependentPackages)
                    {
                        if (ep.Type != (int)TYPES.PACKAGE_BUNDLE && ep.Type != (int)TYPES.WINDOWS_ACTIONS)
                        {
                            // The child is reloaded from the database by id rather than built from
                            // ep.
                            return new Package(ep.ID);
                        }
                    }
                    return null;
                }
                else if (TYPES.DOCUMENT == Type)
                {
                    // We only document packages do not need to download
                    return null;
                }

                return this;
            }
        }

        public bool Install
        {
            get { return _PackageData.Install; }
            set { _PackageData.Install = value; }
        }

        public string CommandLine
        {
            get
            {
                if (null != _PackageData.CommandLine)
                {
                    return _PackageData.CommandLine;
                }
                return "";
            }
            set { _PackageData.CommandLine = value; }
        }

        public int HealOptions
        {
            get { return _PackageData.HealOptions; }
            set { _PackageData.HealOptions = value; }
        }

        public bool Background
        {
            get { return _PackageData.Background; }
            set { _PackageData.Background = value; }
        }

        public int UninstallPackageID
        {
            get { return _PackageData.uninstallPackageID; }
            set { _PackageData.uninstallPackageID = value; }
        }

        public string[] AdditionalFiles
        {
            // Backed by the data object's additional-files collection.
            get { return _PackageData._additionalFilesCollection.AdditionalFiles; }
            set { _PackageData._additionalFilesCollection.AdditionalFiles = value; }
        }

		public List<int> PackageDependencies
		{
            get { return _PackageData.PackageDependencies; }
            set { _PackageData.PackageDependencies = value; }
		}

        /// <summary>
        /// Write-only. The relations are held on the data object until it is saved.
        /// </summary>
        public List<PackageDependencies.DependentChild> PendingCommitDependencyRelations
        {
            set { _PackageData.PendingCommitDependencyRelations = value; }
        }

        /// <summary>
        /// Recursive: nested bundles are checked the same way, and every other child is loaded and
        /// tested with IsUNCPath. A bundle with no children counts as all UNC.
        /// </summary>
        private bool IsAllPackageInBundleUNCPath(int pkgId)
        {
            List<int> childIds = GetChildPackageIdns(pkgId);
            foreach(int childId in childIds)
            {
                if (IsBundlePackage(childId))
                {
                    if (!IsAllPackageInBundleUNCPath(childId)) return false;
                } 
                else
                {
                    Package p = new Package(childId);
                    if (!p.IsUNCPath) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A non-bundle is UNC when its primary file starts with two backslashes; bundles delegate
        /// to the recursive child check.
        /// </summary>
        public bool IsUNCPath
        {
            get
            {
                if (TYPES.PACKAGE_BUNDLE == this.Type)
                    return IsAllPackageInBundleUNCPath(this.Id);
                string primaryFile = PrimaryFile;
                return (primaryFile != null && primaryFile.Length > 1 && primaryFile[0] == '\\' && primaryFile[1] == '\\');
            }
        }

        public RUN_AS RunAs
        {
            get { return (RUN_AS)_PackageData.RunAs; }
            // Stored as an int.
            set { _PackageData.RunAs = Convert.ToInt32(value); }
        }

        public bool UACElevation
        {
            get { return _PackageData.UACElevation; }
            set { _PackageData.UACElevation = value; }
        }

		public bool DisableClientQueue
		{
			get { return _PackageData.DisableClientQueue; }
			set { _PackageData.DisableClientQueue = value; }
		}

		public bool EnableLoggedOffUserInstall
		{
			get { return _PackageData.EnableLoggedOffUserInstall; }
			set { _PackageData.EnableLoggedOffUserInstall = value; }
		}

		public int DiscardPeriodHours
		{
			get { return _PackageData.DiscardPeriodHours; }
			set { _PackageData.DiscardPeriodHours = value; }
		}

		/// <summary>
		/// Stored in the data as 1 or 0.
		/// </summary>
		public virtual bool HasDesktopShortcut
		{
			get { return (0 != _PackageData.DesktopShortcut); }
			set
			{
				if (value)
				{
					_PackageData.DesktopShortcut = 1;
				}
				else
				{
					_PackageData.DesktopShortcut = 0;
				}
			}
		}
		/// <summary>
		/// Derived from whether a start-menu path is set; assignments are ignored.
		/// </summary>
		public virtual bool HasStartMenuShortcut
		{
			get { return (0 != ShortcutStartMenuPath.Length); }
			set { }
		}

		public virtual string ShortcutStartMenuPath
		{
			get
			{
				if (null != _PackageData.ShortcutStartMenuPath)
				{
					return _PackageData.ShortcutStartMenuPath;
				}
				return "";
			}
			// Null is stored as "", so values set through this property are never null.
			set
			{
				_PackageData.ShortcutStartMenuPath = value;
				if (null == value)
				{
					_PackageData.ShortcutStartMenuPath = "";
				}
			}
		}

		public virtual string ShortcutName
		{
			get
			{
				if (null != _PackageData.ShortcutName)
				{
					return _PackageData.ShortcutName;
				}
				return "";
			}
			set
			{
				_PackageData.ShortcutName = value;
				if (null == value)
				{
					_PackageData.ShortcutName = "";
				}
			}
		}

		public virtual bool EnableVirtualAppShortcuts
		{
			get { return _PackageData.EnableVirtualAppShortcuts; }
			set { _PackageData.EnableVirtualAppShortcuts = value; }
		}

        public virtual bool IsCyviviaVirtualApp2
		{
            get { return _PackageData.IsCyviviaVirtualApp2; }
            set { _PackageData.IsCyviviaVirtualApp2 = value; }
		}

		public virtual bool DisableWow64Redirect
		{
			get { return _PackageData.DisableWow64Redirect; }
			set { _PackageData.DisableWow64Redirect = value; }
		}

		/// <summary>
		/// Adds the sizes of this package's own file records to the recursive totals of every
		/// package returned by GetPackageRelations. Each related package is reloaded and walked in
		/// turn, so a package reachable through two relations is counted once per path.
		/// </summary>
		public long TotalPackageSize
		{
			get
			{
				long totalSize = 0;

				PackageFile[] paths = _packageTable.GetPackagePaths(Id);
				foreach (PackageFile filePathAndSize in paths)
				{
					totalSize += filePathAndSize.FileSize;
				}

				// Find all the related packages.
				PackageRelationships pr = new PackageRelationships(_packageTable.ConnectionString);
				ArrayList arr = PackageRelationships.GetPackageRelations(Id);

				foreach (PackageRelationships.Relationships rs in arr)
				{
					Package pkg = new Package(_packageTable.ConnectionString, rs.packageId);
					totalSize += pkg.TotalPackageSize;
				}

				return totalSize;
			}
		}

        public bool RunMsiexecDirectly
        {
            get { return _PackageData.RunMsiexecDirectly; }
            set { _PackageData.RunMsiexecDirectly = value; }
        }

        public bool ResetPackageDependencies
        {
            set { _PackageData.ResetPackageDependencies = value; }
        }

        public bool TimeoutEnabled
        {
            get { return _PackageData.TimeoutEnabled; }
            set { _PackageData.TimeoutEnabled = value; }
        }
        #endregion
        public int CategoryId
        {
            get { return _PackageData.CategoryID; }
            set { _PackageData.CategoryID = value; }
        }

        public string Username
        {
            get { return _PackageData.Username; }
            set { _PackageData.Username = value; }
        }

        /// <summary>
        /// The stored value is encrypted, and the getter returns that stored form. The setter
        /// encrypts only when the incoming value differs from what is stored, so writing back the
        /// value just read leaves it as is instead of encrypting it a second time. Empty input
        /// stores string.Empty.
        /// </summary>
        public string Password
        {
            get { return _PackageData.Password; }
            set
            {
                if (value != _PackageData.Password)
                {
                    _PackageData.Password = value.IsNullOrEmpty() ? string.Empty : CryptoHelper.EncryptWithCore(value, 1);
                }
            }
        }
        public int TimeoutPeriod
        {
            get { return _PackageData.TimeoutPeriod; }
            set { _PackageData.TimeoutPeriod = value; }
        }
        public string CategoryName { get { return _PackageData.CategoryName; } set { _PackageData.CategoryName = value; } }
        public int CategoryID
        {
            get { return _PackageData.CategoryID; }
            set { _PackageData.CategoryID = value; }
        }
		#endregion Accessors

		#region Checks

        public bool SupportsShortcuts
        {
            get { return TYPES.THINSTALL == Type; }
        }

		/// <summary>
		/// Determines if the object has previously set dependencies. Dependencies
		/// are set outside of this class via {@link #PackageDependencies}, and are
		/// applied to a package when the Package.Commit() method is called.
		/// </summary>
		/// <returns>True if dependencies are set; false if not</returns>
		public bool HasDependencies()
		{
			if ((null == PackageDependencies) || (0 == PackageDependencies.Count))
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Joins the mappings with commas and no spaces. For example, {"0","3010"} gives "0,3010",
        /// and an empty array gives "".
        /// </summary>
        private string StringFromMappings(string[] mappings)
        {
            string outputString = string.Empty;
            for (int i = 0; i < mappings.Length; i++)
            {
                if (i > 0)
                {
                    outputString += ",";
                }
                outputString += mappings[i];
            }

            return outputString;
        }

        /// <summary>
        /// Loads the success or failure codes for the effective template. Because it reads
        /// ReturnCodeTemplateId, it may first assign the type default to the data.
        /// </summary>
        public string GetRetrunCodeMappingString(bool bSucceeded)
        {
            string[] success = null;
            if (bSucceeded)
            {
                success = DBReturnCodeMapping.LoadSuccessMappingsByTemplateId(this.ReturnCodeTemplateId);
            }
            else
            {
                success = DBReturnCodeMapping.LoadFailedMappingsByTemplateId(this.ReturnCodeTemplateId);
            }

            return StringFromMappings(success);
        }

        /// <summary>
        /// Determines if the current package is being used as a dependency.
        /// </summary>
        /// <returns>True if package is a dependent package, false if not</returns>
        public bool IsADependency()
        {
            // Uses the same query as GetDependencies. Any non-null result, even an empty array,
            // counts as true.
            return _packageTable.GetDependencies(Id) != null;
        }

        /// <summary>
        /// Returns a list of this package's dependencies.
        /// </summary>
        public string[] GetDependencies()
        {
            return _packageTable.GetDependencies(Id);
        }

        public ArrayList GetDependentPackages()
        {
            return _packageTable.GetDependentPackages(Id);
        }

        public List<string> GetParentPackages(int packageId)
        {
            // Returns null when the data layer returns null, and otherwise a list copy.
            var parentPackages = _packageTable.GetOnlyPackageParents(packageId);
            if (parentPackages != null)
            {
                return parentPackages.ToList();
            }

            return null;
        }

		/// <summary>
		/// Determines if a package is being used by a task.
		/// </summary>
		/// <returns>True if used by task, false otherwise.</returns>
		public bool IsUsedByTask()
		{
            return _packageTable.IsUsedByTask(Id);
		}

        /// <summary>
        /// Check if the specified package (IDN) is a bundle package.
        /// </summary>
        /// <param name="pkgId">The ID of the package to check.</param>
        /// <returns>True if it's a bundle package; otherwise false.</returns>
        private bool IsBundlePackage(int pkgId)
        {
            // Reads the TYPE column directly instead of loading a Package, which keeps the
            // recursive bundle walks to one query per node.
            return (TYPES.PACKAGE_BUNDLE == (TYPES)(Convert.ToInt32(DBCache.db.ExecuteScalarP("select TYPE from PACKAGE WITH(NOLOCK) where PACKAGE_IDN=?", pkgId))));
        }

        /// <summary>
        /// True when id1 is a package of TYPE 3500 that lists id2 as a direct child in
        /// PACKAGE_DEPENDENCIES.
        /// </summary>
        private bool IsParentBundle (int id1, int id2)
        {
            string strSql = "select COUNT(pd.PACKAGE_IDN) from PACKAGE_DEPENDENCIES pd WITH(NOLOCK) left join PACKAGE p WITH(NOLOCK) on pd.PACKAGE_IDN=p.PACKAGE_IDN where p.TYPE=3500 and pd.PACKAGE_IDN=? and CHILD_PACKAGE_IDN=?";
            return Convert.ToInt32(DBCache.db.ExecuteScalarP(strSql, id1, id2)) > 0;
        }

        /// <summary>
        /// The twelve types treated as ordinary packages when judging dependency parents. Bundles,
        /// THINSTALL and any type not listed return false.
        /// </summary>
        private bool IsPackage(TYPES type)
        {
            return new[] { TYPES.BATCH_FILE, TYPES.DOCUMENT, TYPES.ESWD, TYPES.GENERIC_EXE, TYPES.WINDOWS_ACTIONS, TYPES.MSI, TYPES.POWERSHELL, TYPES.WINDOWS_SCRIPT, TYPES.MACINTOSH, TYPES.LINK, TYPES.LINUX, TYPES.WINDOWS_METRO }.Contains(type);
        }

        /// <summary>
        /// Considers each dependency parent of pkgId that lies outside the branch being deleted.
        /// Such a parent counts when it is an ordinary package, or a non-root bundle that directly
        /// contains pkgId. A counted parent is recorded, and the result becomes true, only when
        /// pkgId has more than one dependency parent in total; with a single parent nothing is
        /// recorded.
        /// </summary>
        private bool HasDependencyInDifferentBranch(int pkgId, Hashtable pkgsInBranch, List<PkgIdName> list)
        {
            bool hasDependents = false;
            ArrayList dependents = PackageRelationships.GetDependencyParents(pkgId);
            if (0 < dependents.Count)
            {
                foreach (PackageRelationships.Relationships rs in dependents)
                {
                    if (!pkgsInBranch.ContainsKey(rs.packageId) && ( IsPackage(rs.type) || (TYPES.PACKAGE_BUNDLE == rs.type && IsParentBundle(rs.packageId, pkgId) && !PackageRelationships.IsRootBundle(rs.packageId))))
                    {
                        if (1 < dependents.Count)
                        {
                            list.Add(new PkgIdName(){Id=rs.packageId, Name=rs.name});
                            hasDependents = true;
                        }
                    }
                }
            }

            return hasDependents;
        }

        /// <summary>
        /// Walks the whole branch below pkgId, recursing into nested bundles, and does not stop at
        /// the first blocker, so list collects every outside parent found. Returns false if pkgId
        /// itself or any descendant has a recorded outside parent.
        /// </summary>
        private bool CheckDependencyToBranch(int pkgId, Hashtable pkgsInBranch, List<PkgIdName> list)
        { 
            bool canDelete = true;
            List<int>  childIds = GetChildPackageIdns(pkgId);
            foreach (int id in childIds)
            {
                if (IsBundlePackage(id) && !CheckDependencyToBranch(id, pkgsInBranch, list))
                {
                    canDelete = false;                    
                }

                if (HasDependencyInDifferentBranch(id, pkgsInBranch, list))
                {
                    canDelete = false;
                }
            }

            if (HasDependencyInDifferentBranch(pkgId, pkgsInBranch, list))
            {
                return false;
            }

            return canDelete;
        }

        /// <summary>
        /// Fills descendants with an id-to-name entry for every package below pkgId, adding a
        /// nested bundle's children before the bundle itself. A package reached twice keeps the
        /// last name written.
        /// </summary>
        private void GetAllDescendants(int pkgId, ref Hashtable descendants)
        {
            List<PkgIdName> childList = GetChildPackageInfoList(pkgId);
            foreach (PkgIdName pidName in childList)
            {
                if (IsBundlePackage(pidName.Id))
                {
                    GetAllDescendants(pidName.Id, ref descendants);
                }

                descendants[pidName.Id] = pidName.Name;
            }
        }

        /// <summary>
        /// Lists the packages that name this one as a child, leaving out parents of types 3500 and
        /// 3501. An empty list means no such package needs it.
        /// </summary>
        public List<PkgIdName> IsPackageNeeded()
        {
            string strSql = "select needy.package_idn as ID, needy.NAME as Name from PACKAGE needy WITH(NOLOCK), PACKAGE_DEPENDENCIES pd WITH(NOLOCK), PACKAGE needed WITH(NOLOCK) where needed.PACKAGE_IDN = ? and needed.PACKAGE_IDN = pd.CHILD_PACKAGE_IDN and needy.PACKAGE_IDN = pd.PACKAGE_IDN and needy.TYPE != 3500 and needy.TYPE != 3501";

            DataTable dtPackageNames = DBCache.db.ExecuteDataTableP(strSql, Id);
            return dtPackageNames.AsEnumerable().Select(row => new PkgIdName() {Name = row.GetString("Name"), Id = row.GetInt("ID")}).ToList();
        }

        /// <summary>
        /// The package itself joins the set only when it has descendants, so for a package without
        /// children the set is empty. When the result is false, list holds the blocking packages.
        /// </summary>
        public bool CheckBundleDependenciesForDelete(out List<PkgIdName> list)
        {
            list = new List<PkgIdName>();

            // Get all descendants in bundle of this package
            Hashtable children = new Hashtable();
            GetAllDescendants(Id, ref children);
            if (0 < children.Count)
            {
                children[Id] = Name;
            }

            return CheckDependencyToBranch(Id, children, list);
        }

        /// <summary>
        /// On failure, dependencyIds receives the blocking packages' names joined by commas.
        /// </summary>
        public bool CheckPackageDependenciesForDelete(ref string dependencyIds)
        {
            dependencyIds = string.Empty;
            List<PkgIdName> list;
            if (CheckBundleDependenciesForDelete(out list))
            {
                return true;
            }

            dependencyIds = string.Join(",", list.Select(r => r.Name).ToArray());
            return false;
        }

        public bool WindowsPackage
        {
			get
			{
                // These twelve types count as Windows packages; MACINTOSH, LINUX and MAC_VPP are
                // not among them.
                return ((TYPES.BATCH_FILE == Type)
                    || (TYPES.ESWD == Type)
                    || (TYPES.GENERIC_EXE == Type)
                    || (TYPES.MSI == Type)
                    || (TYPES.THINSTALL == Type)
                    || (TYPES.WINDOWS_SCRIPT == Type)
                    || (TYPES.POWERSHELL == Type)
                    || (TYPES.DOCUMENT == Type)
                    || (TYPES.PACKAGE_BUNDLE == Type)
                    || (TYPES.LINK == Type)
                    || (TYPES.WINDOWS_METRO == Type)
                    || (TYPES.WINDOWS_ACTIONS == Type));
            }
        }

        public bool LinkPackage
        {
            get { return (TYPES.LINK == Type); }
        }

        public bool DocumentPackage
        {
            get { return (TYPES.DOCUMENT == Type); }
        }

        public bool MacintoshPackage
        {
            get { return (TYPES.MACINTOSH == Type); }
        }

        public bool LinuxPackage
        {
            get { return (TYPES.LINUX == Type); }
        }

        public bool MacVPPPackage
        {
            get { return (TYPES.MAC_VPP == Type); }
        }

		protected void LoadDetectableItems()
		{
            _PackageData.LoadDetectableItems();
		}

        public Hashtable[] DetectableItems
		{
            get { return _PackageData.DetectableItems; }
            set { _PackageData.DetectableItems = value; }
		}

		protected void SetDetectableItems()
		{
            _PackageData.SetDetectableItems();
		}

		public bool IsDetectable()
		{
			// A package is detectable when it has detectable items or a non-empty Guid.
			if (DetectableItems != null && DetectableItems.Length > 0)
			{
				return true;
			}

			if (Guid != null && Guid.Length > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns "" when there is no Guid. IsInstalled is the inverse of Install: an install
		/// package writes "false" and an uninstall package writes "true".
		/// </summary>
		protected string PackageVulnerability()
		{
			if (Guid == null || Guid.Length == 0)
			{
				return "";
			}

			string isInstalled;
			if (Install)
			{
				isInstalled = "false";
			}
			else
			{
				isInstalled = "true";
			}

			return "<Packages><Package><Type>" + Type.ToString() + "</Type><Guid>" + Guid + "</Guid>" + "<IsInstalled>" + isInstalled + "</IsInstalled></Package></Packages>";
		}

        /// <summary>
        /// Returns an XML definition suitable for insertion into the
        /// APM database as the detection method.
        /// </summary>
        public string GetPackageVulnerabilityDefinition()
        {
            // Non-detectable packages get "". Any exception while building the definition is
            // logged and also gives "".
            if (!IsDetectable())
            {
                return "";
            }

            string packageVulnerability = "";
            try
            {
                PackageDetection pkd = new PackageDetection(Id);
                packageVulnerability = pkd.BuildVulnerabilityDefinition(Name, PackageVulnerability());
            }
            catch (Exception e)
            {
                RollingLog.Log("exception building vulnerability : " + e.ToString());
            }

            return packageVulnerability;
        }

        public string PrereqCommandLine
        {
            get { return _PackageData.PrereqCommandLine; }
            set { _PackageData.PrereqCommandLine = value; }
        }

		/// <summary>
		/// 0 means no prerequisite query. Setting a different id drops the loaded query object
		/// whose ID no longer matches, and values of 0 or less store null.
		/// </summary>
		public int PrereqQueryId
        {
            get { return (_PackageData.PrereqQueryIdn == null) ? 0 : _PackageData.PrereqQueryIdn.Value; }
			set
			{
				if (_PackageData.PrereqQuery != null && _PackageData.PrereqQuery.ID != value)
				{
					_PackageData.PrereqQuery = null;
				}
                if (value <= 0)
                {
                    _PackageData.PrereqQueryIdn = null;
                }
                else
                {
                    _PackageData.PrereqQueryIdn = value;
                }
			}
		}

		public string PrereqPackageFileString
		{
            get { return _PackageData.PrereqPackageFileString; }
            set { _PackageData.PrereqPackageFileString = value; }
		}

		#region Validation
        public string ValidateName()
        {
            // Writes the trimmed value back to Name, so validating also normalizes the stored
            // name.
            Name = Name.Trim();
            if (null == Name || 0 == Name.Length || (0 == Name.Length))
            {
                return L10n.GetString("Validation.NameNotEmpty");
            }

            // Validate name is < 250 bytes
            int nNameLen = Encoding.UTF8.GetByteCount(Name);
            if (nNameLen > 250)
            {
                return L10n.GetString("Error.PackageNameTooLong");
            }

            return string.Empty;
        }

        public string ValidateDescription()
        {
            // Counted in characters, not bytes.
            if (Description.Length > 250)
            {
                return L10n.GetString("Error.PackageDescriptionTooLong");
            }

            return string.Empty;
        }

        public ICredentials Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        /// <summary>
        /// The machine name is the text between the leading "\\" and the next backslash, so
        /// "\\srv\share\a.msi" gives "srv". With no caller credentials it uses the remote lookup
        /// and treats any exception as failure; otherwise RemoteCredentials resolves the
        /// credentials. In both cases the shared _authObject then connects with the resolved
        /// username and password.
        /// </summary>
        private bool AuthenticateToNetResource(string directory, string core, ICredentials credentials)
        {
            string username = string.Empty;
            string password = string.Empty;

            string machine = directory.Substring(2);
            machine = machine.Substring(0, machine.IndexOf("\\"));

            if (credentials == null)
            {
                bool res = false;

                try
                {
                    using (CyviVia.ManagementSuite.Information.UNCAuthentication _auth = new CyviVia.ManagementSuite.Information.UNCAuthentication())
                    {
                        if (_auth.GetCredentialsRemote(core, credentials, machine, out username, out password))
                        {
                            res = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (!res)
                {
                    return false;
                }
            }
            else
            {
                if (!RemoteCredentials.Get(core, credentials, machine, out username, out password))
                {
                    return false;
                }
            }

            if (_authObject == null)
            {
                _authObject = new UNCAuthentication();
                _authObject.Initialize();
            }

            return _authObject.Authenticate(directory, username, password);
        }

        private bool DoesFilenameContainsUnallowed(string filename)
        {
            // True when the name contains '%', '#' or '?'.
            return (filename.IndexOfAny(new char[] { '%', '#', '?' }) >= 0);
        }

        private bool ValidateFilenameExtension(string filename)
        {
            // Each ';'-separated entry of the type's file filter becomes a case-insensitive
            // pattern anchored at the end of the name, with the entry's dots escaped.
            string[] allowedExtenstions = PackageTypes.PackageFileFilter(Type).Split(';');
            foreach (var ext in allowedExtenstions)
            {
                if (Regex.IsMatch(filename, "." + ext.Replace(".", "\\.") + "$", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks run in order and the first failure's message is returned: missing file (link and
        /// actions types excepted), early acceptance of link, actions and bundle types, the UTF-8
        /// byte limit, per-type rules, then reachability. Any exception is logged and reported as
        /// an invalid path.
        /// </summary>
        public string ValidatePrimaryFile()
        {
            try
            {
                if (TYPES.LINK != Type && TYPES.WINDOWS_ACTIONS != Type && (0 == PrimaryFile.Length))
                {
                    return L10n.GetString("Validation.PrimaryFileNotEmpty");
                }

                // Link type, return it immediately
                if (TYPES.LINK == Type || TYPES.WINDOWS_ACTIONS == Type || TYPES.PACKAGE_BUNDLE == Type)
                {
                    return "";
                }

                // Validate path is < 1020 bytes
                int nPrimLen = Encoding.UTF8.GetByteCount(PrimaryFile);
                if (nPrimLen > 1020)
                {
                    return L10n.GetString("Validation.PrimaryFileTooLong");
                }

                var primaryFileName = Path.GetFileName(PrimaryFile);
                switch (Type)
                {
                    case TYPES.LINUX:
                        if (!PathHelper.IsHTTPPath(PrimaryFile) && !PathHelper.IsHTTPSPath(PrimaryFile))
                        {
                            return L10n.GetString("Validation.LinuxMustBeHTTP");
                        }
                        break;
                    case TYPES.BATCH_FILE:
                        if (this.DoesFilenameContainsUnallowed(primaryFileName))
                        {
                            return L10n.GetString("Validation.BatchFileMustNotHavePercent");
                        }
                        break;
                    case TYPES.THINSTALL:
                        if (!this.ValidateFilenameExtension(primaryFileName))
                        {
                            return L10n.GetString("Validation.ExtensionNotAllowed");
                        }
                        break;
                }

                // If the path is http then treat it specially
                if (PathHelper.IsHTTPPath(PrimaryFile) || PathHelper.IsHTTPSPath(PrimaryFile))
                {
                    // Check that the file isn't an error page
                    bool bError = true;
                    try
                    {
                        ICredentials cred = null;
                        bError = FileList.IsHTMLContent(PrimaryFile, ref cred, this);
                    }
                    catch (Exception)
                    {
                        RollingLog.Log("Error: File '{0}' not found when validating primary package file", this.PrimaryFile);
                    }

                    if (bError)
                    {
                        return string.Format(L10n.GetString("Validation.InvalidPackagePath"), PrimaryFile);
                    }
                }
                else
                {
                    // A one-character path makes this index throw, and the outer catch turns that
                    // into an invalid-path result.
                    if (PrimaryFile[0] == '\\' && PrimaryFile[1] == '\\')
                    {
                        bool exists = File.Exists(PrimaryFile);
                        if (!exists)
                        {
                            // The authentication result is not read; the file is simply checked
                            // again after the attempt.
                            AuthenticateToNetResource(PrimaryFile, Settings.CoreName, Credentials);
                            exists = File.Exists(PrimaryFile);
                            if (!exists)
                            {
                                return string.Format(L10n.GetString("Validation.InvalidPackagePath"), PrimaryFile);
                            }
                        }
                    }
                    else
                    {
                        // Paths that are neither HTTP nor UNC are checked through the core's
                        // cloud-file web service.
                        if (!WebServiceHelper.PkgCloudFileExists(DBCache.db.CoreName, UserSessionCache.GetNetworkCredentials(), PrimaryFile))
                        {
                            {
                                return string.Format(L10n.GetString("Validation.InvalidPackagePath"), PrimaryFile);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Validation fails silently
                RollingLog.Log("An exception (" + e.Message + ") occurred validating the primary file, assuming it is not valid.");
                RollingLog.Log(e.ToString());
                return string.Format(L10n.GetString("Validation.InvalidPackagePath"), PrimaryFile);
            }
            return "";
        }

        /// <summary>
        /// Types without an entry in the table pass. The path is lowercased and must end with one
        /// of the listed extensions, so "Setup.MSI" passes for MSI. The error message lists the
        /// allowed extensions as stored.
        /// </summary>
        protected virtual string ValidateExtension()
        {
            string extensionError = "";
            // do windows files
            Hashtable htExtensions = new Hashtable();
            htExtensions[TYPES.ESWD] = ".exe";
            htExtensions[TYPES.BATCH_FILE] = ".bat;.cmd";
            htExtensions[TYPES.GENERIC_EXE] = ".exe";
            htExtensions[TYPES.MSI] = ".msi";
            htExtensions[TYPES.LINUX] = ".rpm;.sh;.rpm;.sh;.deb;.py;.pl;.php;.tcl;.rb";
            htExtensions[TYPES.WINDOWS_SCRIPT] = ".vbs;.js";
            htExtensions[TYPES.POWERSHELL] = ".ps1";
            htExtensions[TYPES.WINDOWS_METRO] = ".appx;.appxbundle;.msix;.msixbundle";

            if (htExtensions.ContainsKey(Type))
            {
                // split into individual extensions first
                bool foundIt = false;
                string[] correctExtensions = Regex.Split((string)htExtensions[Type], ";");
                foreach (string extension in correctExtensions)
                {
                    string primaryPkg = PrimaryFile;

                    if (primaryPkg.ToLower().EndsWith(extension))
                    {
                        foundIt = true;
                        break;
                    }
                }

                if (!foundIt)
                {
                    extensionError = string.Format(L10n.GetString("Validation.InvalidExtension"), (string)htExtensions[Type]);
                }
            }

            return extensionError;
        }

		/// <summary>
		/// For ESWD and MSI packages on a core, recomputes the product GUID from the file and
		/// overwrites Guid when one is found; for MSI files GetGuid also stores four properties as
		/// settings. Clients and other types pass. An empty GUID is accepted for HTTP(S) paths but
		/// reported for any other non-empty path.
		/// </summary>
		public virtual string ValidateGuid()
		{
            // guid only exists for MSIs
            if ((TYPES.ESWD != Type) && (TYPES.MSI != Type))
            {
                return "";
            }
            // Can't look up guids on client, so we'll
            // no-op to meet client's expectations
            if (!DBCache.db.IsCore)
            {
                return "";
            }
            try
            {
                string CalculatedGuid = GetGuid();
                if (false == string.IsNullOrEmpty(CalculatedGuid))
                {
                    Guid = CalculatedGuid;
                }
            }
            catch (WebException)
            {
                // if downloading the http file fails, skip guid validation.
            }

            // Make sure we have a valid guid
            // (And throw an error out.)
            if (String.IsNullOrEmpty(Guid) && (String.Empty != PrimaryFile))
            {
                if (PathHelper.IsHTTPPath(PrimaryFile) || PathHelper.IsHTTPSPath(PrimaryFile))
                {
                    return "";
                }
                
                return string.Format(L10n.GetString("Validation.PackageGuid"), PrimaryFile);
            }

            return "";
		}

        /// <summary>
        /// The match is a plain substring test on the lowercased command line, so a listed switch
        /// anywhere, including inside a property value, makes the line unsupported.
        /// </summary>
        private bool SupportedMSICommandOption()
        {
            string[] unsupportedOptNames = new string[] { "/i", "/a", "/f", "/x", 
                "/j", "/l", "/p", "/q", "/h", "/y", "/z" };
            string msiCmdLine = CommandLine;
            msiCmdLine = msiCmdLine.ToLower();
            foreach (string unsupportedOptName in unsupportedOptNames)
            {
                if (msiCmdLine.IndexOf(unsupportedOptName) >= 0)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// An empty command line passes, except for an uninstall WINDOWS_METRO package, which needs
        /// the full package name. Otherwise the byte limit, forbidden characters and MSI-specific
        /// rules are checked in that order.
        /// </summary>
        public string ValidateCmdLine()
        {
            if (string.IsNullOrEmpty(CommandLine))
            {
                if (Type == TYPES.WINDOWS_METRO && Install == false)
                {
                    return L10n.GetString("Validation.MetroAppFullPackageName");
                }

                return "";
            }

            // Validate commandline is < 1024 bytes
            int nCmdLineLength = Encoding.UTF8.GetByteCount(CommandLine);
            if (nCmdLineLength > 1024)
            {
                return L10n.GetString("Validation.CmdLineTooLong");
            }

            // Validate commandline doesn't contain unsupported characters
            string result = ValidateInvalidCmdLine();
            if (result.Length != 0)
            {
                return result;
            }

            // Validate MSI package command line
            if (Type == TYPES.MSI)
            {
                return ValidateMSICommandLine();
            }
            return "";
        }

		public string ValidatePrereqCommandLine()
		{
            // Validate prereq commandline is < 1024 bytes
            int nCmdLineLength = Encoding.UTF8.GetByteCount(PrereqCommandLine);
            // 1024 UTF-8 bytes, the same limit as for the main command line.
            if (nCmdLineLength > 1024)
			{
                return L10n.GetString("Validation.PrereqCmdLineTooLong");
			}

            return "";
        }

        /// <summary>
        /// Applies only to THINSTALL packages with shortcuts enabled, and the 250 limit counts
        /// characters.
        /// </summary>
        public string ValidateShortcutName()
        {
             if (TYPES.THINSTALL !=  Type)
             {
                 return string.Empty;
             }

            if (!EnableVirtualAppShortcuts)
            {
                return string.Empty;
            }

            if (ShortcutName.Length == 0)
            {
                return L10n.GetString("Validation.ShortcutNameMissing");
            }

            if (ShortcutName.Length > 250)
            {
                return L10n.GetString("Validation.ShortcutNameTooLong");
            }

            if (!PathHelper.IsValidFilename(ShortcutName))
            {
                return L10n.GetString("Validation.ShortcutNameInvalid");
            }

            return string.Empty;
        }

        public string ValidateShortcutStartMenuPath()
        {
            if (ShortcutStartMenuPath.Length > 250)
            {
                return L10n.GetString("Validation.ShortcutStartMenuPathTooLong");
            }

            if (!PathHelper.IsValidPath(ShortcutStartMenuPath))
            {
                return L10n.GetString("Validation.ShortcutStartMenuPathisInvalid");
            }

            return string.Empty;
        }

        /// <summary>
        /// Every path returns an empty string, so this check never reports an error.
        /// </summary>
        public string ValidateShortcutSelection()
        {
            if (TYPES.THINSTALL != Type)
            {
                return string.Empty;
            }

            if (!EnableVirtualAppShortcuts)
            {
                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs every validator and lets the exception object collect the messages, then throws
        /// once if any were recorded. The primary-file check is skipped when the
        /// "MobilePackageLocation" setting is Store, VPP or MacVPP. Some validators change the
        /// package: ValidateName trims Name, and ValidateGuid may set Guid and MSI settings.
        /// </summary>
        public void Validate()
        {
            InvalidDistributionPackageException ide = new InvalidDistributionPackageException();
            var mobilePackageLocationSetting = ESettings.GetSetting("MobilePackageLocation");
            ide.CheckValidationForError(ValidateName());
            if (mobilePackageLocationSetting != "Store" && mobilePackageLocationSetting != "VPP" && mobilePackageLocationSetting != "MacVPP")
            {
                ide.CheckValidationForError(ValidatePrimaryFile());
            }
            ide.CheckValidationForError(ValidateDescription());
            ide.CheckValidationForError(ValidateExtension());
            ide.CheckValidationForError(ValidateGuid());
            ide.CheckValidationForError(ValidateCmdLine());
            ide.CheckValidationForError(ValidatePrereqCommandLine());
            ide.CheckValidationForError(ValidateShortcutName());
            ide.CheckValidationForError(ValidateShortcutStartMenuPath());
            ide.CheckValidationForError(ValidateShortcutSelection());
            ide.ThrowIfNeeded();
        }
        public bool IsInstallUninstallSupported()
        {
            return (TYPES.MSI == Type) || (TYPES.ESWD == Type)
                    || (TYPES.LINUX == Type) || (TYPES.THINSTALL == Type) || (TYPES.WINDOWS_METRO == Type);
        }

        public bool IsCommmandLineSupported()
        {
            return (TYPES.MACINTOSH == Type) ||(TYPES.MSI == Type) || (TYPES.GENERIC_EXE == Type) || (TYPES.BATCH_FILE == Type) || (TYPES.LINUX == Type) || (TYPES.WINDOWS_SCRIPT == Type) || (TYPES.POWERSHELL == Type) || (TYPES.WINDOWS_METRO == Type);
        }

        public bool IsAdditionalFileAutoDetectSupported()
        {
            return (TYPES.MSI == Type);
        }

        public bool AreAdditionalFilesSupported()
        {
            // These eight types accept additional files; every other type returns false.
            switch (Type)
            {
                case TYPES.MSI:
                case TYPES.ESWD:
                case TYPES.GENERIC_EXE:
                case TYPES.BATCH_FILE:
                case TYPES.THINSTALL:
                case TYPES.WINDOWS_SCRIPT:
                case TYPES.POWERSHELL:
                case TYPES.WINDOWS_METRO:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public IPackage FindPackage(int packageId)
        {
            return GetPackageById(packageId);
        }

        #endregion Validation

        #region Hashing
		/// <summary>
		/// Creates a hasherizer for this call and disposes it when the walk finishes.
		/// </summary>
		public void Hash()
		{
			using (Hasherizer hasherizer = new Hasherizer())
			{
				Hash(hasherizer);
			}
		}

		/// <summary>
		/// Unsaved packages cannot be hashed. Dependent packages are hashed first, recursively
		/// through their own Hash call with the same hasherizer, and then this package's own files.
		/// </summary>
		public void Hash(Hasherizer hasherizer)
		{
			if (IsNewPackage)
			{
				throw new InvalidForNewPackageException();
			}

            HashDependentPackages(hasherizer);
            HashPackageFiles(hasherizer);
		}

        /// <summary>
        /// The primary file is found by exact, case-sensitive comparison with PrimaryFile, and
        /// every other file record is hashed as an additional file.
        /// </summary>
        private void HashPackageFiles(Hasherizer hasherizer)
        {
            PackageFile[] packagePaths = _packageTable.GetPackagePaths(Id);
            foreach (PackageFile packageFile in packagePaths)
            {
                if (PrimaryFile == packageFile.FullPath)
                {
                    HashPrimaryFile(hasherizer, packageFile);
                }
                else
                {
                    HashAdditionalFile(hasherizer, packageFile);
                }
            }
        }

        /// <summary>
        /// A record that already has MD5, SHA-256 and a positive size is left alone and 0 is
        /// returned. Otherwise both hashes, the byte count and the file time come from one
        /// hasherizer pass and are written back, and the update's return value is returned.
        /// HashPrimaryFile stores that value in Package_Files_Hash_Idn, so an already-hashed
        /// primary file sets it to 0.
        /// </summary>
        private int HashAdditionalFile(Hasherizer hasherizer, PackageFile packageFile)
        {
            if (
                    !string.IsNullOrEmpty(packageFile.Hash) 
                    && !string.IsNullOrEmpty(packageFile.Sha256Hash)
                    && packageFile.FileSize > 0
               )
            {
                // Don't recalculate the hash
                return 0;
            }
            RollingLog.Log("Calculating hash for " + packageFile.FullPath);
            (string sha256Hash, string hash) hashes = hasherizer.HasherizeSha256AndMD5Types(packageFile.FullPath);
            packageFile.Sha256Hash = hashes.sha256Hash;
            packageFile.Hash = hashes.hash;
            packageFile.FileSize = hasherizer.BytesReaded;
            packageFile.FileTime = hasherizer.FileTime;

            return _packageTable.UpdateFileHashes(new[] { packageFile });
        }

        /// <summary>
        /// Only THINSTALL packages are checked. The flag is committed with full validation, and any
        /// failure, whether a file that cannot be loaded or a validation error, is swallowed.
        /// </summary>
        private void UpdateIsCyviviaVirtualApp2(string pathToFile)
        {
            try
            {
                if (Type == TYPES.THINSTALL)
                {
                    IsCyviviaVirtualApp2 = IsCyviViaVirtualApp2(pathToFile);
                    Commit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// These two types have no primary file to hash.
        /// </summary>
        public static bool NonhashablePrimaryFile(TYPES type)
        {
            return TYPES.PACKAGE_BUNDLE == type || TYPES.WINDOWS_ACTIONS == type;
        }

		/// <summary>
		/// For an HTTP(S) primary file, a download happens only when an ESWD or MSI package lacks a
		/// Guid or the package is THINSTALL; local and UNC files are checked for virtualization in
		/// place. The record is then hashed, and for GENERIC_EXE the agent-install switch may be
		/// added.
		/// </summary>
		private void HashPrimaryFile(Hasherizer hasherizer, PackageFile packageFile)
		{
            // Bundles and action packages don't have a primary file
            if (NonhashablePrimaryFile(Type))
            {
                return;
            }

			// Need to redownload or figure out a way to set the file in Hasherizer
			if (PathHelper.IsHTTPPath(packageFile.FullPath) || PathHelper.IsHTTPSPath(packageFile.FullPath))
			{
				if (PackageNeedsGuidFromHttpAuthenticationSource() || Type == TYPES.THINSTALL)
				{
					DownloadHashAndValidatePrimaryFile(hasherizer, packageFile);
				}
			}
			else
			{
                UpdateIsCyviviaVirtualApp2(packageFile.FullPath);
			}
            _PackageData.Package_Files_Hash_Idn = HashAdditionalFile(hasherizer, packageFile);
            AdjustClientInstallCommandLine(packageFile.FullPath);
		}

        /// <summary>
        /// Adds "--CyviviaClientInstall" to the command line of GENERIC_EXE packages whose primary
        /// file is the agent installer, adding it only when it is missing and separating it with a
        /// space. The package is committed even when nothing changed.
        /// </summary>
        private void AdjustClientInstallCommandLine(string fullpath)
        {
            if (TYPES.GENERIC_EXE != Type)
            {
                return;
            }

            using (CyviviaClientExe clientExe = new CyviviaClientExe())
            {
                if (!clientExe.IsCyviviaClientExe(fullpath))
                {
                    return;
                }
            }

            int indexCommandString = CommandLine.IndexOf("--CyviviaClientInstall");
            if (indexCommandString < 0)
            {
                if (CommandLine.Length != 0)
                {
                    CommandLine += " ";
                }

                CommandLine += "--CyviviaClientInstall";
            }

            // Commit validates first, so this step can throw a validation exception even when the
            // command line was already correct.
            Commit();
        }

        /// <summary>
        /// The temporary download exists only inside the using block. ESWD and MSI files must yield
        /// a Guid, which is committed, or the method throws FailedToValidatePackageException.
        /// THINSTALL files are checked for virtualization. Other types throw, though
        /// HashPrimaryFile sends only these three here. Only the MD5 hash and size of the
        /// downloaded copy are written.
        /// </summary>
        private void DownloadHashAndValidatePrimaryFile(Hasherizer hasherizer, PackageFile packageFile)
        {
            using (HttpTempDownload httpTemp = HttpTempDownload.GetInstance())
            {
                httpTemp.Download(packageFile.FullPath);

                switch (Type)
                {
                    case TYPES.MSI:
                    case TYPES.ESWD:
                        {
                            // A 1024-character buffer receives the GUID text.
                            StringBuilder guid = new StringBuilder(1024);
                            if (GetGuid(httpTemp.TempPathName, ref guid))
                            {
                                Guid = guid.ToString();
                                Commit();
                                RollingLog.Log("Obtained package Guid for primary file " + packageFile.FullPath + " '" + Guid + "'");
                            }
                            else
                            {
                                RollingLog.Log("Failed to obtain the package Guid from " + packageFile.FullPath);
                                throw new FailedToValidatePackageException();
                            }
                            break;
                        }
                    case TYPES.THINSTALL:
                        UpdateIsCyviviaVirtualApp2(httpTemp.TempPathName);
                        break;
                    default:
                        throw new ArgumentException("Unsupported package type in DownloadHashAndValidatePrimaryFile");
                }

                RollingLog.Log("Calculating hash for primary file " + packageFile.FullPath);
                // Hashed from the temporary copy, since the recorded path is a URL.
                packageFile.Hash = hasherizer.Hasherize(httpTemp.TempPathName);
                packageFile.FileSize = hasherizer.BytesReaded;
                _packageTable.UpdateFileHashes(new[] { packageFile });
            }
        }

        /// <summary>
        /// ESWD and MSI packages need the download only while their Guid is empty.
        /// </summary>
        private bool PackageNeedsGuidFromHttpAuthenticationSource()
        {
            if ((TYPES.ESWD != Type) && (TYPES.MSI != Type))
            {
                return false;
            }

            return string.IsNullOrEmpty(Guid); //loading package whether the ESWD/MSI guid field is inserted
        }

		/// <summary>
		/// Each related package is reloaded from the database and hashed with the same hasherizer.
		/// </summary>
		private void HashDependentPackages(Hasherizer hasherizer)
		{
			PackageRelationships pr = new PackageRelationships(_packageTable.ConnectionString);
			ArrayList arr = PackageRelationships.GetPackageRelations(Id);

			foreach (PackageRelationships.Relationships rs in arr)
			{
				Package pkg = new Package(_packageTable.ConnectionString, rs.packageId);
				pkg.Hash(hasherizer);
			}
		}

		#endregion Hashing

		#region Dependencies
		/// <summary>
		/// Get the list of dependency packages that need to be installed prior 
		/// to installation of "this" package.
		/// </summary>
		/// <returns></returns>
		public List<int> GetDependenciesInInstallOrder()
		{
			List<int> packages = new List<int>();
            AddPackagesToListInInstallOrder(ref packages, PackageDependencies);
			return packages;
		}

        /// <summary>
        /// Depth-first post-order: a package's own dependencies are added before the package
        /// itself, so every id comes after everything it needs. Duplicates keep their first
        /// position. A package already reached (or this one) is not walked again, so a cycle ends.
        /// </summary>
        private void AddPackagesToListInInstallOrder(ref List<int> packages, IList dependencies, HashSet<int> visited = null)
        {
            if (dependencies == null)
                return;

            visited = visited ?? new HashSet<int> { Id };
            foreach (int packageId in dependencies)
            {
                if (!visited.Add(packageId))
                    continue;

                Package package = new Package(this.ConnectionString, packageId);

                this.AddPackagesToListInInstallOrder(ref packages, package.PackageDependencies, visited);

                if (!packages.Contains(packageId))
                {
                    packages.Add(packageId);
                }
            }
        }

        /// <summary>
        /// The transitive set comes from the database relations rather than PackageDependencies.
        /// </summary>
        public ArrayList GetAllPackageDependencies()
        {
            return GetDependencies(Id);
        }

        /// <summary>
        /// Unboxes the ints from the ArrayList into a new list, and an empty result becomes an
        /// empty list.
        /// </summary>
        public List<int> GetAllPackageDependenciesAsGenericList()
        {
            ArrayList dependencyList = GetDependencies(Id);

            if(dependencyList != null && dependencyList.Count > 0)
            {
                return dependencyList.Cast<int>().ToList();

            }

            return new List<int>();
        }

		/// <summary>
		/// Removes any duplicate entries from the dependency list. NOTE: The list is 
		/// is changed prior to returning, so there is no need to assign the return
		/// value to the dependency list.
		/// </summary>
		/// <param name="dependencies"></param>
		/// <returns></returns>
		protected ArrayList RemoveDuplicateDependencies( ArrayList dependencies )
		{
			// Lists of 0 or 1 entries come back unchanged. Otherwise the list is rebuilt in place
			// only when duplicates exist, and the rebuilt order follows the HybridDictionary key
			// enumeration, which need not match the input order.
			if (dependencies.Count <= 1)
			{
				return dependencies;
			}

			System.Collections.Specialized.HybridDictionary dic = new System.Collections.Specialized.HybridDictionary();
			foreach(int aDependency in dependencies)
			{
				if (!dic.Contains(aDependency))
				{
					dic.Add(aDependency, true);
				}
			}
			if (dic.Count != dependencies.Count)
			{
				dependencies.Clear();
				foreach (int pkgId in dic.Keys)
				{
					dependencies.Add(pkgId);
				}
			}

			return dependencies;
		}

		/// <summary>
		/// Gets the list of dependencies of this package
		/// </summary>
		/// <param name="packageId"></param>
		/// <returns></returns>
		protected ArrayList GetDependencies(int packageId)
		{
			ArrayList packageRelations = PackageRelationships.GetPackageRelations(packageId);
			ArrayList dependencies = new ArrayList();

			foreach (PackageRelationships.Relationships pkgRelation in packageRelations)
			{
				dependencies.Add(pkgRelation.packageId);
				dependencies.AddRange(GetDependencies( pkgRelation.packageId));
			}

			return RemoveDuplicateDependencies(dependencies);
		}
		#endregion

		#region Manifest, etc

		/// <summary>
		/// File sections are numbered from 1 in file-record order, and every line ends with CRLF.
		/// The return-code section appears only when a template is stored explicitly. DefaultAction
		/// is "Continue" when the template's default-action flag is true and "Abort" otherwise.
		/// </summary>
		public virtual string GetManifestContents()
		{
            if (Id <= 0)
            {
                throw new InvalidForNewPackageException();
            }

            //  [1]
            //  FULLPATH=\\localhost\cyvivia\files\notepad.exe
            //  HASH=c62628a84e5de91ed469e5503e8d8e71
            //  [ReturnCodeMapping]
            //  SucceededMappings=0
            //  FailedMappings=42, -55
            //  DefaultAction=Continue
			StringBuilder buf = new StringBuilder();

			int cntFiles = 0;
            foreach (var packageFiles in _packageTable.GetPackagePaths(Id))
			{
				cntFiles++;
				// For two files the output has sections "[1]" and "[2]", each with FULLPATH and
				// HASH lines followed by a blank line.
				buf.AppendFormat("[{0}]\r\n", cntFiles);
				buf.AppendFormat("FULLPATH={0}\r\n", packageFiles.FullPath);
				buf.AppendFormat("HASH={0}\r\n", packageFiles.Hash);
				buf.Append("\r\n");
			}

            if (PackageReturnCodeTemplateId > 0)
            {
                string defaultAction = DBReturnCodeMapping.GetDefaultActionByTemplateId(this.ReturnCodeTemplateId) ? @"Continue" : @"Abort";

                buf.Append("[ReturnCodeMapping]\r\n");
                buf.AppendFormat("SucceededMappings={0}\r\n", this.GetRetrunCodeMappingString(true));
                buf.AppendFormat("FailedMappings={0}\r\n", this.GetRetrunCodeMappingString(false));
                buf.AppendFormat("DefaultAction={0}\r\n", defaultAction);
            }

			return buf.ToString();
		}

		public PackageFileInformation[] GetAllPackageFiles()
		{
            // Size is written as a decimal string and file time as a Windows file time, with 0
            // when no time is recorded.
            return _packageTable.GetPackagePaths(Id).Select(data => new PackageFileInformation { filepath = data.FullPath, hash = data.Hash, sha256Hash = data.Sha256Hash, size = data.FileSize.ToString(), fileTime = data.FileTime == null ? 0 : data.FileTime.Value.ToFileTime(), presignedUrl = data.PresignedUrl}).ToArray();
		}

		/// <summary>
		/// Clears MD5, SHA-256 and size on every file record so the next Hash recomputes them. It
		/// then records the clear time and raises the revision with a core request.
		/// </summary>
		public void ClearHashes()
		{
            if (Id <= 0)
            {
                throw new InvalidForNewPackageException();
            }

            PackageFile[] packagePaths = _packageTable.GetPackagePaths(Id);
            for (int i = 0; i < packagePaths.Length; i++)
			{
                packagePaths[i].Hash = "";
                packagePaths[i].Sha256Hash = "";
                packagePaths[i].FileSize = 0;
			}
            _packageTable.UpdateFileHashes(packagePaths);

			// Update the last hash clear time to now and tell core
            ClearHashData cd = new ClearHashData();
            cd.SetLastHashClearTimeToNow();
            _PackageData.IncrementRevisionAndAddCoreRequest();
		}

        /// <summary>
        /// Unsaved packages and empty names are ignored. Only the first record whose path contains
        /// the name, compared case-insensitively, is cleared, and its update entry carries the path
        /// with an empty MD5 and zero size. If nothing matches, nothing is written and the revision
        /// is not raised.
        /// </summary>
        public void ClearAdditionalFileHash(string file)
        {
            if (Id < 1)
            {
                return;
            }

            if (string.IsNullOrEmpty(file))
                return;

            PackageFile[] packagePaths = _packageTable.GetPackagePaths(Id);

            PackageFile[] pkgFiles = null;

            for (int i = 0; i < packagePaths.Length; i++)
            {
                if (packagePaths[i].FullPath.ToLower().Contains(file.ToLower()))
                {
                    pkgFiles = new PackageFilesHashData[1];
                    pkgFiles[0].FullPath = packagePaths[i].FullPath;
                    pkgFiles[0].Hash = string.Empty;
                    pkgFiles[0].FileSize = 0;
                    break;
                }
            }

            if (pkgFiles == null)
            {
                return;
            }

            _packageTable.UpdateFileHashes(pkgFiles);

            // Update the last hash clear time to now and tell core
            ClearHashData cd = new ClearHashData();
            cd.SetLastHashClearTimeToNow();
            _PackageData.IncrementRevisionAndAddCoreRequest();
        }

		/// <summary>
		/// Parses the rpm file and does a dependency check on it's contents. The packages
		/// which are missing are returned with their full path eg "C:/folder1/dependent.rpm"
		/// associated to then package. To have rpm dependency checking you must have the
		/// "--nodeps" option in the install command line.
		/// </summary>
		/// <returns></returns>
		public System.Collections.ArrayList CheckDependencies()
		{
            // Any exception yields an empty list, so an empty result can mean either no missing
            // dependencies or a parse failure.
            try
            {
                // RPMs on core are looked in the same location as the packages
                System.Collections.ArrayList packageDependencies = RPMPackageMethods.ParseRPMPackage(
                    this, _packageTable.ConnectionString, this.PrimaryFile);
                System.Collections.ArrayList results = RPMPackageMethods.DoDependencyCheck(packageDependencies, this, _packageTable.ConnectionString);
                return results;
            }
            catch { }

            return new System.Collections.ArrayList();
		}

        public void ParseRPMPackage()
        {
            // The parse result is discarded and exceptions are swallowed.
            try
            {
                RPMPackageMethods.ParseRPMPackage(
                    this, _packageTable.ConnectionString, this.PrimaryFile);
            }
            catch { }
        }

        #endregion Manifest, etc
        #region Saving
		/// <summary>
		/// Validate throws on any error, so an invalid package is never saved here.
		/// </summary>
		public bool Commit()
		{
			// Validates and throws an exception if problems
			Validate();

            return CommitNoValidate();
		}

        public bool CommitNoValidate()
        {
            // Captured before the save so telemetry reports whether the package was new when the
            // commit started.
            bool bIsNewPackage = IsNewPackage;
            // Runs before SaveToDB so the generated Windows actions settings go out in the same
            // save.
            CheckAndGenerateActions();
            
            _PackageData.SaveToDB(false);

            // For a cloud-hosted ESWD or MSI package saved from a non-core machine, the core is
            // asked to fetch the GUID. A failure is only logged, and the commit still returns
            // true.
            if (PathHelper.IsCloudPath(this.PrimaryFile))
            {
                if(this.Type == TYPES.ESWD || this.Type == TYPES.MSI)
                {
                    if(!DBCache.db.IsCore && this.Id > 0)
                    {
                        if(!WebServiceHelper.PkgCloudGetGUID(DBCache.db.CoreName, UserSessionCache.GetNetworkCredentials(), this.Id))
                            RollingLog.Log("CommitNoValidate: PkgCloudGetGUID failed.");
                    }
                }
            }

            SendCreateEditTelemetry(bIsNewPackage);

            return true;
        }

        /// <summary>
        /// True when the primary file or any additional file is a cloud path.
        /// </summary>
        public bool UsesCloudStorage()
        {
            bool usesCloudStorage = PathHelper.IsCloudPath(PrimaryFile);
            if (!usesCloudStorage)
            {
                usesCloudStorage = AdditionalFiles.Any(af => PathHelper.IsCloudPath(af));
            }

            return usesCloudStorage;
        }

        /// <summary>
        /// Sends only the primary file's name, not its full path, and an unparsable path gives "".
        /// Any failure is logged and does not affect the commit.
        /// </summary>
        private void SendCreateEditTelemetry(bool bIsNewPackage)
        {
            string primaryFilePath(string pfile)
            {
                string filename = string.Empty;
                try
                {
                    filename = Path.GetFileName(pfile);
                }
                catch (ArgumentException)
                {
                }
                return filename;
            }

            try
            {
                var properties = new Dictionary<string, string>()
                {
                    {"ID", Id.ToString() },
                    {"Type", Type.ToString() },
                    {"PrimaryFile", primaryFilePath(PrimaryFile) },
                    {"AdditionalFileCount", AdditionalFiles.Length.ToString() },
                    {"UninstallPackageID", UninstallPackageID.ToString() },
                    {"UsesCloudStorage", UsesCloudStorage().ToString() }
                };
                
            
                SWDTelemetry.TelemetryTypes telemetryType = bIsNewPackage ? SWDTelemetry.TelemetryTypes.PackageCreated : SWDTelemetry.TelemetryTypes.PackageEdited;
                SWDTelemetry.TelemetryEvent(telemetryType, properties);
            }
            catch (Exception ex)
            {
                ex.LogExceptionWithStackAndPrefix($"Package.SendCreateEditTelemetry: Failed to send telemetry, error was:");
            }
        }
        #endregion

        #region Deletion
		/// <summary>
		/// Walks the dependency parents upward, skipping root bundles. A non-root parent used by a
		/// task, or a bundle with such an ancestor, raises TaskReferencesPackageException naming
		/// that parent. Whenever the method does not throw, it returns false.
		/// </summary>
		private bool IsParentBeingScheduled(int pkgId)
		{
            ArrayList arr = PackageRelationships.GetDependencyParents(pkgId);
			foreach (PackageRelationships.Relationships r in arr)
			{
				if (!PackageRelationships.IsRootBundle(r.packageId))
				{
					if (IsBundlePackage(r.packageId))
					{
						if (IsParentBeingScheduled(r.packageId))
						{
							throw new TaskReferencesPackageException(new Package(r.packageId).Name);
						}
					}
					if (_PackageData.IsUsedByTask(r.packageId))
					{
                        throw new TaskReferencesPackageException(new Package(r.packageId).Name);
					}
				}
			}

			return false;
		}

        /// <summary>
        /// The parent check can throw before anything is deleted. Data-layer exceptions for task
        /// references and uninstall links become business exceptions. Telemetry is sent only for
        /// non-bundle packages, and ClearPackageData runs only after a successful delete.
        /// </summary>
        public bool Delete()
        {
            try
            {
                if (!IsParentBeingScheduled(Id))
                {
                    // Id is read before the delete so telemetry still has it.
                    int iRet = Id;
                    _PackageData.DeleteFromDB();
                    if (TYPES.PACKAGE_BUNDLE != Type)
                    {
                        SendDeleteTelemetry(iRet);
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (EPackage.TaskReferencesMe)
            {
                throw new TaskReferencesPackageException(Name);
            }
            catch (EPackage.PackageUninstallsWithMe e)
            {
                throw new PackageUninstallException(e.UninstallPackages);
            }

            ClearPackageData();
            return true;
        }

        private void SendDeleteTelemetry(int iId)
        {
            var properties = new Dictionary<string, string>()
            {
                {"ID", iId.ToString() },
                {"Type", Type.ToString() },
            };
            SWDTelemetry.TelemetryEvent(SWDTelemetry.TelemetryTypes.PackageDeleted, properties);
        }

        /// <summary>
        /// True only when childId has exactly one dependency parent and that parent is parentId,
        /// meaning no other package shares it.
        /// </summary>
        private bool IsNoneSharedPackage(int childId, int parentId)
        {
            ArrayList arr = PackageRelationships.GetDependencyParents(childId);
            if (1 == arr.Count && (((PackageRelationships.Relationships)arr[0]).packageId == parentId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the children owned only by this bundle, adding a nested bundle's children
        /// before the bundle itself. VerifyCanDelete runs for each collected id and may throw,
        /// which aborts before anything is deleted. Returns true whenever it does not throw.
        /// </summary>
        private bool GetShouldDeleteChildren(int bundleId, ref List<int> pkgIdns)
        {
            // Delete all the packages included in the bundle first
            List<int> childIds = GetChildPackageIdns(bundleId);
            foreach (int id in childIds)
            {
                if (IsNoneSharedPackage(id, bundleId))
                {
                    if (IsBundlePackage(id))
                    {
                        GetShouldDeleteChildren(id, ref pkgIdns);
                    }
                    _PackageData.VerifyCanDelete(id);
                    pkgIdns.Add(id);
                }
            }
            return true;
        }
        /// <summary>
        /// Non-bundles return true without deleting anything. The bundle row is deleted first, then
        /// each collected child in collection order. The loop returns false at the first child that
        /// fails to delete, leaving the later children in place.
        /// </summary>
        public bool DeleteBundlePackage()
        {
            
            // This function is only for bundle packages, not other packages
            if (TYPES.PACKAGE_BUNDLE != Type)
            {
                return true;
            }

            // Delete all the packages included in the bundle first
            List<int> pkgIdns = new List<int>();
            if (!GetShouldDeleteChildren(this.Id, ref pkgIdns))
            {
                return false;
            }

            if (Delete())
            {
                Package pkg = null;
                foreach(int id in pkgIdns)
                {
                    pkg = new Package(id);
                    if (!pkg.Delete())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion Deletion
		#region Groups

		/// <summary>
		/// Clears only the in-memory group list; nothing is written until the data is saved.
		/// </summary>
		public void Remove()
		{
			_PackageData.Groups = null;
		}

        public static void UpdateGroupMembers(string connectionString, int group)
        {
            CyviVia.SWD.Package.Data.Package.UpdatePackageGroupMembers(connectionString, group);
        }
		public void AddToGroup()
		{
			_PackageData.SaveGroupMembership(true);
		}

        /// <summary>
        /// Links this package under its owner's root bundle when one exists, and otherwise does
        /// nothing.
        /// </summary>
        public void AddToBundle()
        {
            IPackage bundle = GetPackageBundleRoot(_PackageData.OwnerIDAsInt);
            if (bundle != null)
            {
                PackageRelationships pr = new PackageRelationships();
                pr.AddOneDependentRelationship(bundle.Id, new PackageDependencies.DependentChild() { childPkgId = Id });
            }
        }

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void AddToGroup(int group)
		{
			// Obsolete
		}

		/// <summary>
		/// The getter resolves the hierarchy from the database. The setter replaces any groups with
		/// a single entry, which is applied on save.
		/// </summary>
		public string Group
		{
            get { return CustomGroup.GetGroupHierarchy(ConnectionString, ConsoleUserIdn, CustomGroupIdn); }
			set
			{
                _PackageData.Groups = new List<string>();
                _PackageData.Groups.Add(value);
			}
		}

		#endregion Groups
		#region Clone And Save As

        /// <summary>
        /// The clone is reloaded from the database by Id, so in-memory edits on this instance carry
        /// over only through the lists copied below. Identity fields are cleared, and the name is
        /// made unique within ParentBundleIdForNewPackage when that is set, or globally otherwise.
        /// The clone is saved without validation. With bWithRelationship, the source's database
        /// relations are copied to the clone's id, and PackageDependencies is cleared after the
        /// save.
        /// </summary>
        private Package DoClone(bool bWithRelationship)
        {
            // Create a copy from the database (so that all values are set)
            Package theClone = new Package(_packageTable.ConnectionString, Id);

            // Clear some unique values
            theClone._PackageData.PackageIdn = -1;
            theClone._PackageData.Guid = null; // (for MSIs)
            theClone._PackageData.SyncEnabled = SyncEnabledEnum.empty;

            // Make the name unique
            theClone.Name = NameHelper.TruncateToMaxLengthIfNeeded(theClone.Name, 245);
            theClone.AdditionalFiles = AdditionalFiles;
            theClone.PrereqPackageFileString = PrereqPackageFileString;
            theClone.PrereqCommandLine = PrereqCommandLine;
            theClone.PrereqQueryId = PrereqQueryId;
            theClone.DetectableItems = DetectableItems;
            if (ParentBundleIdForNewPackage > 0)
            {
                theClone.Name = UniquePackageNameInBundle(ParentBundleIdForNewPackage, theClone.Name);
            }
            else
            {
                // Without a parent bundle, the data object makes the name unique among packages.
                theClone._PackageData.MakeNameUnique();
            }
    
            // Commit the clone, we want to leave relationship as out here
            theClone.CommitNoValidate();
            
            //Add Dependent Of Relationship, if apply.
            if ( bWithRelationship )
            {
                PackageRelationships pr = new PackageRelationships(_packageTable.ConnectionString);
                ArrayList arr = PackageRelationships.GetPackageRelations(Id);

                List<PackageDependencies.DependentChild> dependentIdns = 
                    (from PackageRelationships.Relationships r 
                      in arr select new PackageDependencies.DependentChild() {childPkgId = r.packageId}).ToList();

                // Relations are committed against the clone's new id, which exists only after the
                // save above.
                pr.Commit(theClone.Id, dependentIdns);
            }

            // Clear dependencies
            theClone.PackageDependencies = null;

            return theClone;
        }

		public Package Clone()
		{
            return DoClone(true);
		}

        /// <summary>
        /// Clones the package, links the clone under bundleId, sets its owner and clears its legacy
        /// APM GUID, then saves the top-level record again to store those two changes.
        /// </summary>
        private Package DoCloneToBundle(int bundleId, int userId, bool bWithRelationship)
        {
            Package theClone = DoClone(bWithRelationship);

            // Add relationship
            PackageDependencies.DependentChild dc = new PackageDependencies.DependentChild() { childPkgId = theClone.Id };
            PackageRelationships pr = new PackageRelationships();
            pr.AddOneDependentRelationship(bundleId, dc);


            theClone.ConsoleUserIdn = userId;
            theClone.LegacyApmGuid = string.Empty;

            theClone._PackageData.SaveToDB(DBLoadSaveLevel.Top);


            return theClone;
        }

        public Package CloneToBundle(int bundleId, int userId)
        {
            return DoCloneToBundle(bundleId, userId, true);
        }

        /// <summary>
        /// Returns null when bundleId is not a bundle. The bundle itself is cloned without copying
        /// its relations. Each child is then cloned into the new bundle, recursing into nested
        /// bundles, with ParentBundleIdForNewPackage set so names are made unique inside the new
        /// bundle.
        /// </summary>
        public Package CloneBundleToBundle(int bundleId, int userId)
        {
            if (!IsBundlePackage(bundleId))
            {
                return null;
            }

            Package childClone = null;
            Package parentClone = DoCloneToBundle(bundleId, userId, false);

            List<int> childIds = GetChildPackageIdns(Id);
            foreach (int id in childIds)
            {
                childClone = new Package(id);
                childClone.ParentBundleIdForNewPackage = parentClone.Id;

                if (childClone.Type == TYPES.PACKAGE_BUNDLE)
                {
                    childClone.CloneBundleToBundle(parentClone.Id, userId);
                }
                else
                {
                    childClone.DoCloneToBundle(parentClone.Id, userId, false);
                }
            }
            
            return parentClone;
        }

		#endregion Clone And Save As

		#region Add, Modify, Remove
		/// <summary>
		/// The return after Throw is reached only if Throw returns instead of throwing.
		/// </summary>
		protected int Add(EPackage package)
		{
			try
			{
				return _packageTable.Add(package);
			}
			catch (System.Exception e)
			{
				FriendlyExceptionThrower.Throw(e);
				return (int)SystemPackages.UnknownPackageNum;
			}
		}

		/// <summary>
		/// As with Add, false comes back only if Throw returns.
		/// </summary>
		protected bool Modify(EPackage package)
		{
			try
			{
				_packageTable.Modify(package);
			}
			catch (System.Exception e)
			{
				FriendlyExceptionThrower.Throw(e);
				return false;
			}
			return true;
		}
		#endregion
		#region Updating Return Codes, Renaming
        public void UpdateReturnCodeTemplateID(int templateId, int pkgId)
		{
            _PackageData.UpdateReturnCodeTemplateId(templateId, pkgId);
		}

		/// <summary>
		/// Writes the current in-memory Name straight to the database, without validation.
		/// </summary>
		public void Rename()
		{
			_packageTable.Rename(Id, Name);
		}
		#endregion
		#endregion Checks
		#endregion Public Methods
		#region Static Methods

        /// <summary>
        /// Returns the name without apended "(1)" or "(2)" ...
        /// </summary>        
		private static string NameFindBasePart(string name)
		{
            if (name[name.Length - 1] != ')')
            {
                return name;
            }

            int iPos = name.LastIndexOf(" (");
            if (iPos < 0)
            {
                return name;
            }

            try
            {
                Convert.ToInt64(name.Substring(iPos + 2, name.Length - (iPos + 2) - 1));
                return name.Substring(0, iPos);
            }
            catch(Exception e)
            {
                RollingLog.Log("NameFindBasePart: {0}", e.Message);
                return name;
            }            
		}

        /// <summary>
        /// Keeps the name when it is already free in the bundle. Otherwise numbering restarts from
        /// the base name, so for "Foo (2)" the candidates are "Foo (1)", "Foo (2)", "Foo (3)" and
        /// so on until one is free.
        /// </summary>
        private static string UniquePackageNameInBundle(int parentID, string name)
        {
            if (Data.NameHelper.IsNameUniqueInPackageBundle(name, parentID))
            {
                return name;
            }

            int cnt = 1;
            string newName;
            string baseName = NameFindBasePart(name);
            do
            {
                newName = string.Format("{0} ({1})", baseName, cnt++);
            }
            while (!Data.NameHelper.IsNameUniqueInPackageBundle(newName, parentID));

            return newName;
        }

        /// <summary>
        /// Saves, without validation, only when the name had to change, and returns the final name
        /// in either case.
        /// </summary>
        public static string EnsureNameUnique(int parentID, int pkgID)
        {
            // This is to fix the issue where packages are placed into a bundle and they 
            // may cause conflict of names when placed under the bundle. The naming
            // convension borrowed from Windows Explorer - <Original Name> (1) .
            Package pkg = new Package(pkgID);
            string name = UniquePackageNameInBundle(parentID, pkg.Name);
            if (name != pkg.Name)
            {
                pkg.Name = name;
                pkg.CommitNoValidate();
            }

            return pkg.Name;
        }
 
       
        /// <summary>
        /// Return all cloud storage info S3 and Azure Blob
        /// </summary>
        public static List<string> GetCloudStorages()
        {
            List<string> cloudStorage = new List<string>();
            string sql = "select Storage, Type from CloudStorage";

            DataTable storages = DBCache.db.ExecuteDataTable(sql);
            foreach (DataRow row in storages.Rows)
            {
                if (1 == row.GetInt("Type")) //0:AZBLOB; 1: S3
                {
                    cloudStorage.Add("S3:" + row.GetString("Storage") + ":\\");
                }
                else
                {
                    cloudStorage.Add("AZ:" + row.GetString("Storage") + ":/");
                }
            }

            return cloudStorage;
        }
		/// <summary>
		/// When creating a new package you get a list of all possible root paths
		/// to source packages based on the current core, and machines in the domain.
		/// </summary>
		/// <returns></returns>
        public static string[] GetSourceLocations()
        {
            SourceLocationCacheSingleton sourceLocationCache = SourceLocationCacheSingleton.Instance;
            string[] locations = sourceLocationCache.SourceLocations();

            if (locations == null || locations.Length < 1)
            {
                // Provide a fallback if nothing found during a search
                if (!DBCache.db.IsRollup)
                {
                    locations = new string[1];
                    locations[0] = "https://" + DBCache.db.CoreFQDN + "/cyvivia/files/";
                }
            }

            locations = AddDefaultSourceLocationIfNecessary(locations);
            return locations;
        }

        /// <summary>
        /// The default location always comes first. Any other location that contains it, compared
        /// case-insensitively, is dropped: with default "\\core\pkgs", "\\CORE\pkgs\apps" is
        /// removed and "\\other\x" is kept. Null input gives only the default.
        /// </summary>
        private static string[] AddDefaultSourceLocationIfNecessary(string[] locations)
        {
            string theDefaultLocation = PackageDefaultSettings.DefaultPackageLocation;

            ArrayList returnLocations = new ArrayList();
            returnLocations.Add(theDefaultLocation);

            foreach (string location in locations ?? new string[0])
            {
                if (!location.ToLower().Contains(theDefaultLocation.ToLower()))
                {
                    returnLocations.Add(location);
                }
            }

            return (string[])returnLocations.ToArray(typeof(string));
        }

		/// <summary>
		/// Expects a sorted list and returns the shallowest folders covering it. For "\\s\a\x.exe",
		/// "\\s\a\b\y.exe" and "\\s\c\z.exe", the folders are "\\s\a\", then "\\s\a\b\" (inside the
		/// current one, so skipped), then "\\s\c\", giving ["\\s\a\", "\\s\c\"]. When a shallower
		/// folder follows a deeper one, it replaces the current folder.
		/// </summary>
		protected static string[] ReduceList(string[] filelist)
		{
			// Filelist is presorted
			ArrayList list = new ArrayList();
			string current = "";
			foreach(string item in filelist)
			{
				int last = item.LastIndexOfAny(new char[] {'\\', '/'} );
				string thisgroup = item.Substring(0, last + 1);

				if (current.Length == 0)
				{
					current = thisgroup;
				}
				else if (false == thisgroup.ToLower().StartsWith(current.ToLower()))
				{
					if (current.ToLower().StartsWith(thisgroup.ToLower()))
					{
						current = thisgroup;
					}
					else
					{
						list.Add(current);
						current = thisgroup;
					}
				}
			}
			if (0 != current.Length)
			{
				list.Add(current);
			}
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// MSI files at HTTP(S) or cloud paths are first copied to a temp file, which is deleted
		/// after reading. Four MSI properties are stored as settings when readable, and then the
		/// product code is read, with the shared buffer cleared between reads. ESWD uses the
		/// helper-process path. Other types, and failed reads, return null.
		/// </summary>
		protected virtual string GetGuid()
		{
            StringBuilder guid = new StringBuilder(1024);
            bool result = false;
         
            switch (Type)
            {
                case TYPES.MSI:
                    {
                        string tempfilename = PrimaryFile;
                        // http path
                        if (PathHelper.IsHTTPPath(PrimaryFile) || PathHelper.IsHTTPSPath(PrimaryFile) || PathHelper.IsCloudPath(PrimaryFile))
                        {
                            // GetTempFileName creates an empty file and returns its path, and the
                            // download overwrites it.
                            tempfilename = System.IO.Path.GetTempFileName();

                            if (PathHelper.IsCloudPath(PrimaryFile))
                            {
                                string objectName = string.Empty;
                                ICloudPackageApi cloudApi = GetCloudApiInstance(PrimaryFile, ref objectName);
                                cloudApi.DownloadFileToLocal(objectName, tempfilename, true);
                            }
                            else
                            { 
                                // Default credentials are tried first. On failure, IsHTMLContent
                                // supplies credentials and the download is retried once with them.
                                // If none come back, the temp file stays empty and the reads that
                                // follow fail.
                                using (System.Net.WebClient client = new System.Net.WebClient())
                                {
                                    try
                                    {
                                        client.UseDefaultCredentials = true;
                                        client.DownloadFile(PrimaryFile, tempfilename);
                                    }
                                    catch (Exception e)
                                    {
                                        RollingLog.Log("GetGuid: default credential failed - " + e.Message);
                                        ICredentials credentials = null;
                                        FileList.IsHTMLContent(PrimaryFile, ref credentials, this);
                                        if (credentials != null)
                                        {
                                            client.UseDefaultCredentials = false;
                                            client.Credentials = credentials;
                                            client.DownloadFile(PrimaryFile, tempfilename);
                                        }
                                    }
                                }
                            }
                        }

                        // populate 4 MSI features
                        if (Win32.GetMsiProductVersion(tempfilename, guid, guid.Capacity))
                            _PackageData.AddSetting(MSIProductVersion, guid.ToString());

                        guid.Clear();
                        if (Win32.GetMsiProductName(tempfilename, guid, guid.Capacity))
                            _PackageData.AddSetting(MSIProductName, guid.ToString());

                        guid.Clear();
                        if (Win32.GetMsiProductALLUSERS(tempfilename, guid, guid.Capacity))
                            _PackageData.AddSetting(MSIProductALLUSERS, guid.ToString());

                        guid.Clear();
                        if (Win32.GetMsiProductUpgradeCode(tempfilename, guid, guid.Capacity))
                            _PackageData.AddSetting(MSIProductUpgradeCode, guid.ToString());

                        guid.Clear();
                        result = GetGuid(tempfilename, ref guid);
                        // Deleted only when a temp copy was made; local paths are read in place.
                        if (PathHelper.IsHTTPPath(PrimaryFile) || PathHelper.IsHTTPSPath(PrimaryFile) || PathHelper.IsCloudPath(PrimaryFile))
                        {
                            System.IO.File.Delete(tempfilename);
                        }
                        break;
                    }
                case TYPES.ESWD:
                        result = GetGuid(PrimaryFile, ref guid);
                        break;                
            }
            
            if (result)
            {
                return guid.ToString();
            }

			return null;
		}

		/// <summary>
		/// For MSI, the product code comes from the Win32 wrapper. For ESWD, a helper executable
		/// under the install's files folder runs with the path as its argument, and its standard
		/// output is the GUID. Output is read to the end before waiting, which avoids blocking on a
		/// full pipe, and the wait is capped at 10 seconds. Any output at all counts as success.
		/// </summary>
		private bool GetGuid(string pathname, ref StringBuilder guid)
		{
			if (TYPES.MSI == Type)
			{
				return Win32.GetMsiProductCode(pathname, guid, guid.Capacity);
			}
			else if (TYPES.ESWD == Type)
			{
				using (Process childProc = new Process())
				{
					childProc.StartInfo.RedirectStandardOutput = true;
					childProc.StartInfo.UseShellExecute = false;
					childProc.StartInfo.CreateNoWindow = true;
                    childProc.StartInfo.FileName = Path.Combine(DBCache.db.LDMainPath,Path.Combine(Path.Combine("cyvivia", Path.Combine("files", "getaiguid.exe"))));
					childProc.StartInfo.Arguments = pathname;
					childProc.Start();

					guid.Append(childProc.StandardOutput.ReadToEnd());
					childProc.WaitForExit(10000);
				}
				return (0 < guid.Length);
			}

			return false;
		}

        #region ToString

        public override string ToString()
        {
            return Name;
        }
        #endregion ToString

        #region Getters

        public static IPackage GetPackageById(int packageId)
        {
            return GetPackageById(DBCache.db.ConnectionString, packageId);
        }

		public static Package GetPackageById(string connectionString, int packageId)
		{
            return new Package(connectionString, packageId);
		}

		public static Package GetNewPackage(string connectionString)
		{
			return new Package(connectionString);
		}

		/// <summary>
		/// An id of 0 means no match and throws here, while GetPackageByName returns null in the
		/// same case.
		/// </summary>
		public static Package GetPackageByLegacyApmGuid(string connectionString, string legacyApmGuid)
		{
            int idn = CyviVia.SWD.Package.Data.Package.FindPackageByLegacyApmGuid(connectionString, legacyApmGuid);
		    if (idn == 0)
		    {
                throw new PackageNotFoundException();
		    }
		    return new Package(connectionString, idn);
		}

		public static Package GetPackageByName(string connectionString, string name)
		{
		    int packageIdn = CyviVia.SWD.Package.Data.Package.FindPackage(connectionString, name);
			if (0 == packageIdn)
			{
				return null;
			}

			return new Package(connectionString, packageIdn);
		}

        public static IPackage GetPackageByName(string name)
        {
            return GetPackageByName(DBCache.db.ConnectionString, name);
        }

        IPackage[] IPackage.GetAllPackagesByName(string name, int ownerId)
        {
            return GetAllPackagesByName(name, ownerId);
        }

        /// <summary>
        /// Loads every package and filters in memory. Bundles are excluded, a null or empty name
        /// matches everything, and otherwise StringMatchHelper.ContainsAll decides. A match is kept
        /// for admins, for its owner, when the system console user owns it, or when one of the
        /// user's teams owns it.
        /// </summary>
        public static IPackage[] GetAllPackagesByName(string name, int ownerId)
        {
            bool bUserIsAnAdmin = (new User(ownerId)).HasAdminRights();
            List<int> teamIds = LDConsoleUser.GetUserTeamsDBConsole(ownerId).Select(dbConUser => (dbConUser as DBConsoleUser).ID).ToList();
            Func<Package, bool> EqualOrContainsName = (p) =>
            {
                if(p.Type == TYPES.PACKAGE_BUNDLE ) 
                {
                    return false;
                }
                
                if (string.IsNullOrEmpty(name) || StringMatchHelper.ContainsAll(p.Name, name))
                {
                    int packageOwnerId = p._PackageData.OwnerIDAsInt;
                    if (bUserIsAnAdmin || packageOwnerId == ownerId || packageOwnerId == (int)Data.SystemConsoleUserIDs.System || teamIds.Contains(packageOwnerId))
                    {
                        return true;
                    }
                }

                return false;
            };

            return new PackageTypes().LoadAllPackages().Where(EqualOrContainsName).ToArray();
        }

        /// <summary>
        /// Returns null when the user has no positive root bundle id.
        /// </summary>
        public static IPackage GetPackageBundleRoot(int userId)
        {
            int id = EPackage.GetPackageBundleRootIdn(userId);
            if (id > 0)
            {
                return new Package(id);
            }
            
            return null;
        }

        public static IPackage GetContentBundleRoot(int userId)
        {
            // The id comes from EPackage.CreateContentBundlePackage with the localized root name,
            // and a non-positive id gives null.
            int id = EPackage.CreateContentBundlePackage(userId, L10n.GetString("RootNode.ContentPackages"));
            if (id > 0)
            {
                return new Package(id);
            }

            return null;
        }


        
        /// <summary>
        /// Tries the localized name as is, then "&lt;name&gt; (1)", "&lt;name&gt; (2)" and so on
        /// until the name is free in parentBundleId; the for loop has an empty body.
        /// </summary>
        private static string GetUniqueBundlePackageName(int parentBundleId)
        {
            // Bundle packages need to have a unique name
            int cnt = 1;
            string name;
            string newBundleNameFormat = L10n.GetString("Package.New.Bundle");
            for (name = newBundleNameFormat; !Data.NameHelper.IsNameUniqueInPackageBundle(name, parentBundleId); name = string.Format("{0} ({1})", newBundleNameFormat, cnt++));
            return name;
        }
		public static IPackage CreateBundlePackage(int userId, int parentBundleId)
		{
            return DoCreateBundlePackage(GetUniqueBundlePackageName(parentBundleId), userId, parentBundleId);
		}
        public static IPackage CreateBundlePackage(string name, int userId, int parentBundleId)
        {
            return DoCreateBundlePackage(name, userId, parentBundleId);
        }

        /// <summary>
        /// Creates the bundle row, then links it as a child of parentBundleId. Returns null when
        /// creation gives no positive id.
        /// </summary>
        private static IPackage DoCreateBundlePackage(string name, int userId, int parentBundleId)
        {
            int id = EPackage.CreateOneBundlePackage(userId, name);

            if (id > 0)
            {
                PackageDependencies.DependentChild dc = new PackageDependencies.DependentChild() { childPkgId = id };
                PackageRelationships pr = new PackageRelationships();
                pr.AddOneDependentRelationship(parentBundleId, dc);
                return new Package(id);
            }
            return null;
        }

        public static IPackage[] GetPackageBundles(int pkgId)
        {
            List<IPackage> pkgs = new List<IPackage>();
            List<int> ids = CyviVia.SWD.Package.Data.PackageDependencies.LoadPackagePackageBundleIdns(pkgId);

            foreach (int id in ids)
            {
                pkgs.Add(new Package(id));
            }

            return pkgs.ToArray();
        }

        public static bool HasPackageBundle(int pkgId)
        {
            return CyviVia.SWD.Package.Data.PackageDependencies.HasPackageBundle(pkgId);
        }

        public static int FindParenPackageBundleIdn(int pkgId)
        {
            int rootBundle = CyviVia.SWD.Package.Data.PackageDependencies.FindParentPackageBundleIdn(pkgId);
            return rootBundle;
        }

        public static List<int> GetAllNonbundlePackages(int consoleUserId)
        {
            return GetAllNonbundlePackages(consoleUserId, false);
        }

        /// <summary>
        /// Bundle and content packages are always excluded. With a positive user id, results are
        /// limited to packages owned by that user, by ConsoleUser_Idn 1, or by the user's teams.
        /// With no teams the list is "0", so the IN clause is not empty. Without a user id, every
        /// remaining package is returned, and bSorted orders by NAME.
        /// </summary>
        public static List<int> GetAllNonbundlePackages(int consoleUserId, bool bSorted)
        {
            // only return packages
            string query;
            DataTable packageListTable;
            if (consoleUserId > 0)
            {
                List<int> teamIds = new List<int>();
                Array.ForEach(LDConsoleUser.GetUserTeamsDBConsole(consoleUserId), obj => teamIds.Add((obj as DBConsoleUser).ID));
                string teamIdString;
                if (teamIds.Count() > 0)
                { 
                    teamIdString = GenericListTools.ListToCSV(teamIds);
                }
                else
                {
                    teamIdString = "0";
                }
                
                if (bSorted)
                {
                    query = string.Format("select PACKAGE_IDN as PackageID from PACKAGE WITH(NOLOCK) where TYPE <> ? and TYPE <> ? and (ConsoleUser_Idn=? or ConsoleUser_Idn=1 or ConsoleUser_Idn in ({0})) Order By NAME", teamIdString);
                }
                else
                {
                    query = string.Format("select PACKAGE_IDN as PackageID from PACKAGE WITH(NOLOCK) where TYPE <> ? and TYPE <> ? and (ConsoleUser_Idn=? or ConsoleUser_Idn=1 or ConsoleUser_Idn in ({0}))", teamIdString);
                }

                packageListTable = DBCache.db.ExecuteDataTableP(query, TYPES.PACKAGE_BUNDLE, TYPES.PACKAGE_CONTENT, consoleUserId);
            }
            else
            { // not logged in
                if (bSorted) 
                {
                    query = "select PACKAGE_IDN as PackageID from PACKAGE WITH(NOLOCK) where TYPE <> ? and TYPE <> ? Order By NAME";
                }
                else 
                {
                    query = "select PACKAGE_IDN as PackageID from PACKAGE WITH(NOLOCK) where TYPE <> ? and TYPE <> ?";
                }

                packageListTable = DBCache.db.ExecuteDataTableP(query, TYPES.PACKAGE_BUNDLE, TYPES.PACKAGE_CONTENT);
            }

            return packageListTable.AsEnumerable().Select(row => row.GetInt("PackageID")).ToList();
        }

        public static List<int> GetChildPackageIdns(int packageId)
        {
            // Direct children only, read from the relations table.
            List<int> packageIds = new List<int>();
            ArrayList rels = PackageRelationships.GetPackageRelations(packageId);
            foreach (PackageRelationships.Relationships r in rels)
            {
                packageIds.Add(r.packageId);
            }

            return packageIds;
        }

        public List<PkgIdName> GetChildPackageInfoList(int pkgId)
        {
            List<PkgIdName> packageIds = new List<PkgIdName>();
            ArrayList rels = PackageRelationships.GetPackageRelations(pkgId);
            foreach (PackageRelationships.Relationships r in rels)
            {
                PkgIdName info = new PkgIdName();
                info.Id = r.packageId;
                info.Name = r.name;
                packageIds.Add(info);
            }

            return packageIds;
        }

        /// <summary>
        /// For "S3:bucket:\dir\f.msi", the name runs from index 3 to the next ':' ("bucket"), and
        /// subDirs gets everything after that colon and the following separator ("dir\f.msi").
        /// Non-cloud paths return null and leave subDirs unchanged.
        /// </summary>
        public static ICloudPackageApi GetCloudApiInstance(string dir, ref string subDirs)
        {
            if (PathHelper.IsCloudPath(dir))
            {
                int nameEndPos = dir.IndexOf(':', 3);
                string strName = dir.Substring(3, nameEndPos - 3);
                subDirs = dir.Substring(nameEndPos + 2);
                if (PathHelper.IsS3Path(dir))
                {
                    return S3BucketApi.GetInstance(strName);
                }
                else if (PathHelper.IsAZPath(dir))
                {
                    return AZBlobApi.GetInstance(strName);
                }
            }

            return null;
        }

        public static string GetCloudPkgDownloadURL(string path, DateTime dt, int protocol)
        {
            // Failures are logged and return "".
            try
            {
                return WebServiceHelper.PkgCloudDownloadUrl(DBCache.db.CoreName, UserSessionCache.GetNetworkCredentials(), path, dt, protocol);
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetCloudPkgDownloadURL: exception - {0}", ex.Message);
            }

            return string.Empty;
        }

        public static bool GetCloudPkgDownloadFileToLocal(string path, string destPath)
        {
            // Failures are logged and return false.
            try
            {
                return WebServiceHelper.PkgDownloadFileToLocal(DBCache.db.CoreName, UserSessionCache.GetNetworkCredentials(), path, destPath);
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetCloudPkgDownloadFileToLocal: exception - {0}", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Only S3 paths have a region, and other paths give "". On a core the bucket API reports
        /// the display region. Elsewhere the region is read from the bucket's CloudStorage row
        /// (Type 1) and converted from its system name. Exceptions are logged and give "".
        /// </summary>
        public static string GetCloudRegion(string path)
        {
            string strRegion = string.Empty;

            if (PathHelper.IsS3Path(path))
            {
                try
                {
                    if (DBCache.db.IsCore)
                    {
                        string objectName = string.Empty;
                        ICloudPackageApi cloudApi = null;
                        cloudApi = GetCloudApiInstance(path, ref objectName);
                        if (cloudApi != null)
                        {
                            strRegion = cloudApi.DisplayRegion();
                        }
                    }
                    else
                    {
                        int nameEndPos = path.IndexOf(':', 3);
                        string strName = path.Substring(3, nameEndPos - 3);
                        DataRow row = DBCache.db.ExecuteRowP("select Region from CloudStorage where Type=1 and Storage=? ", strName);
                        strRegion = row.GetString("Region");
                        strRegion = S3BucketApi.RegionSysNameToDispName(strRegion); //convert bucket system name to display name.
                    }
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetCloudRegion: exception - {0}", ex.Message);
                }
            }
            else
            {
                strRegion = string.Empty;
            }

            return strRegion;
        }

        public static AZBlobApi.TransProtocol GetCloudProtocol(string path)
        {
            // Non-Azure paths and failures give UNKOWN.
            AZBlobApi.TransProtocol protocol = AZBlobApi.TransProtocol.UNKOWN;
            if (PathHelper.IsAZPath(path))
            {
                try
                {
                    protocol = (AZBlobApi.TransProtocol)WebServiceHelper.PkgAZBlobProtocol(DBCache.db.CoreName, UserSessionCache.GetNetworkCredentials(), path);
                }
                catch(Exception ex)
                {
                    RollingLog.Log("GetCloudProtocol: exception - {0}", ex.Message);
                }
            }

            return protocol;
        }

        /// <summary>
        /// Loads the package and recomputes its GUID through ValidateGuid, saving without full
        /// validation only when that check passes. A failure is logged and returns false.
        /// </summary>
        public static bool RemoteConsoleCloudPackageGetGuid(int pkgId)
        {
            Package pkg = new Package(pkgId);

            // Guid Validation
            string validationResult = pkg.ValidateGuid();
            if (validationResult.Length == 0)
            {
                pkg.CommitNoValidate();
                return true;
            }
            else
            {
                RollingLog.Log("RemoteConsoleCloudPackageGetGuid: failed - {0}", validationResult);
            }

            return false;
        }
        #endregion Getters
		#endregion Static Methods

        #region package schedule

        public string GetManifestName(int taskId)
        {
            return TaskUtils.TaskManifestFileName(taskId, Id);
        }
        #endregion

        /// <summary>
        /// Resolves credentials for the server part of the URL. With no caller credentials it uses
        /// the remote lookup; otherwise it calls RemoteCredentials.Get with a null credentials
        /// argument.
        /// </summary>
        public bool GetHttpAuthCredentils(string url, out string username, out string password)
        {
            string server = FileList.ServerFromDirectory(url);
            username = "";
            password = "";

            bool bResult;
            if (Credentials == null)
            {
                using (CyviVia.ManagementSuite.Information.UNCAuthentication _auth = new CyviVia.ManagementSuite.Information.UNCAuthentication())
                {
                    bResult = _auth.GetCredentialsRemote(Settings.CoreName, Credentials, server, out username, out password);
                }
            }
            else
            {
                return RemoteCredentials.Get(Settings.CoreName, null, server, out username, out password);
            }

            return bResult;
        }

        public string ValidateFilename(string filename)
        {
            // Empty names and names with invalid path characters return the localized log-file
            // message, and valid names return "".
            string msg = L10n.GetString("Validation.LogFileName");

            if (filename.Length == 0)
            {
                return msg;
            }

            if (filename.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                return msg;
            }

            return "";
        }

        private string ValidateInvalidCmdLine()
        {
            // '?' and '<' are rejected for every type, and MSI command lines also reject '>' and
            // '|'.
            List<char> invalidChars = new List<char> { '?', '<' };
			if (Type == TYPES.MSI)
			{
                invalidChars.Add('>');
                invalidChars.Add('|');
			}
            if (CommandLine.IndexOfAny(invalidChars.ToArray()) != -1)
			{
				return L10n.GetString("Validation.CmdLineInvalid");
			}

            return "";
		}
        /// <summary>
        /// Leaves the command line alone when it already has an install or uninstall option.
        /// Otherwise it appends " /i" for install or " /x" for uninstall, with the leading space
        /// even on an empty line.
        /// </summary>
        public void AppendInstallOptions()
        {
            if (MSIOptionsHelper.InstallUninstallMatcher.IsMatch(CommandLine))
            {
                return;
            }

            if (Install)
            {
                CommandLine += " /i";
            }
            else
            {
                CommandLine += " /x";
            }
        }

		/// <summary>
		/// Two modes. When msiexec is not run directly, the line may hold only property
		/// assignments: none of the listed switches, and every space-separated token must contain
		/// '='. So "ALLUSERS=1 REBOOT=ReallySuppress" passes and "/qn" fails. When it is run
		/// directly, restart options and conflicts are checked, then each parsed option must be a
		/// property, a log option with a valid file name, or a known switch. Parser exceptions
		/// return their message.
		/// </summary>
		public string ValidateMSICommandLine()
		{
            if(!RunMsiexecDirectly)
            {
                if (!SupportedMSICommandOption())
                {
                    return L10n.GetString("ValidationError.UnsupportedMSICommandOption");
                }

                // Split on single spaces, so repeated spaces produce empty tokens, and those are
                // skipped.
                string[] cmdOptions = CommandLine.Split(new char[] { ' ' });
                foreach (string cmdLineOption in cmdOptions)
                {
                    if (!cmdLineOption.IsNullOrEmpty() && (cmdLineOption.IndexOf('=') < 0))
                    {
                        return L10n.GetString("ValidationError.UnsupportedMSICommandOption");
                    }
                }
                return string.Empty;
            }
            bool bValid = false;
            if (!MSIOptionsHelper.CheckRestartOptions(CommandLine))
            {
                return L10n.GetString("Label.RebootOptionsConflict");
            }

            string result = CheckConflictOptions();
            if (result != null)
            {
                return result;
            }

            try
            {
                MSICommandLineParser clp = MSICommandLineParser.Instance(CommandLine);
                foreach (MSICommandLineOption opt in clp.Options)
                {
                    bValid = false;
                    if (opt.IsParameter)
                    {
                        if (opt.IsLogFileOption)
                        {
                            // Only the file-name part is checked: the text after the last
                            // backslash, with surrounding quotes trimmed.
                            string logFileName = opt.LogFile;
                            logFileName = logFileName.Substring(
                                logFileName.LastIndexOf(@"\") + 1);
                            logFileName = logFileName.Trim('\"');
                            bValid = (-1 == logFileName.IndexOfAny(Path.GetInvalidFileNameChars()));
                        }
                        else if (MSIOptionsHelper.OptionsMatcher.IsMatch(opt.OptionWithSlash))
                        {
                            //for option "-Option"
                            bValid = true;
                        }
                    }
                    else if (opt.IsProperty)
                    {
                        bValid = true;
                    }
                    else
                    {
                        bValid = false;
                    }

                    if (!bValid)
                    {
                        return string.Format(L10n.GetString("Format.UnsupportedMSIOption"), opt.Option);
                    }
                }

            }
            catch (Exception e)
            {
                RollingLog.Log("ValidateMSICommandLine: exception - {0}", e.Message);
                return e.Message;
            }

            return "";
		}

        /// <summary>
        /// A null or empty command line gives null. In each of the four option families, a second
        /// match is a conflict, and the message names the first two matches.
        /// </summary>
        public string CheckConflictOptions()
        {
            if (CommandLine==null || CommandLine=="") return null;
            List<MSIOptionsHelper.MSIOptionsMatcher> optionsMatchers = new List<MSIOptionsHelper.MSIOptionsMatcher>()
                {
                    MSIOptionsHelper.DisplayMatcher,
                    MSIOptionsHelper.InstallUninstallMatcher,
                    MSIOptionsHelper.LogMatcher,
                    MSIOptionsHelper.RestartMatcher
                };
            foreach (MSIOptionsHelper.MSIOptionsMatcher m in optionsMatchers)
            {
                List<string> matchedOptions = m.GetMatchedOptions(CommandLine);
                if (matchedOptions!=null && matchedOptions.Count>1)
                {
                    return string.Format(L10n.GetString("Format.MSIOptionsConflict"),
                        matchedOptions[0], matchedOptions[1]);
                }
            }
            return null;
        }
        /// <summary>
        /// Loads the file as a data file only, so none of its code runs, and reads string resource
        /// 0. The library is freed before the result is checked, so no handle is kept after the
        /// call. A load failure throws, and callers of UpdateIsCyviviaVirtualApp2 catch it.
        /// </summary>
        private static bool IsCyviViaVirtualApp2(string fileName)
        {
            IntPtr dataFile = NativeMethods.LoadLibraryEx(fileName, IntPtr.Zero, 0x00000002);
            if (dataFile == IntPtr.Zero)
            {
                throw new ApplicationException($"Failed to load {fileName} as a datafile");
            }

            var versionStr = new StringBuilder(1024);
            int nRead = NativeMethods.LoadString(dataFile, 0, versionStr, versionStr.Capacity);
            NativeMethods.FreeLibrary(dataFile);
            if (0 == nRead)
            {
                return false;
            }

            if (versionStr.ToString() == "CyviVia Application Virtualization 2.0")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive substring test, so "setup.ini" matches both "\\srv\pkg\setup.ini" and
        /// "\\srv\pkg\old_setup.ini".
        /// </summary>
        public bool IsAdditionalFileAlreadyIncluded(string file)
        {
            if (string.IsNullOrEmpty(file) || (null == AdditionalFiles))
            {
                return false;
            }

            foreach (string additionalFile in AdditionalFiles)
            {
                if (additionalFile.ToLower().Contains(file.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only WINDOWS_ACTIONS packages are processed. The encoded action list is decoded, each
        /// action's parameters are extracted and its cmdlet text is appended as a line. Three
        /// settings are then written: the base64 script, the parameter string and the encrypted
        /// PowerShell module hashes. A missing or empty list leaves the settings untouched.
        /// Exceptions are logged, and any settings written before the failure remain.
        /// </summary>
        public void CheckAndGenerateActions()
        {
            if (TYPES.WINDOWS_ACTIONS != Type)
            {
                return;
            }

            try
            {
                string actionListEncoded = _PackageData.FindSetting(WindowsActionsSettingList);
                if (actionListEncoded.IsNullOrEmpty())
                {
                    RollingLog.Log(
                        "CheckAndGenerateActions: There was no content in the action package: [{0}], cannot generate any content.",
                        Name);
                    return;
                }

                var actionList = actionListEncoded.DecodeBase64Object<IEnumerable<WindowsActionsContent>>(DataContractKnownTypes.KnownTypes);
                if (actionList.IsNull() || actionList.Count() < 1)
                {
                    return;
                }

                StringBuilder builder = new StringBuilder();
                int iParamCount = 0;
                List<WindowsActionNameValue> parameters = new List<WindowsActionNameValue>();
                // GenerateParameters runs before the cmdlet text is appended because it may
                // rewrite that text, replacing the password placeholder with a parameter macro.
                actionList.ForEach(c =>
                {
                    parameters.AddRange(GenerateParameters(c, ref iParamCount));
                    builder.AppendLine(c.CmdletContent);
                });

                _PackageData.AddSetting(WindowsActionsSettingGenerated, builder.ToString().EncodeBase64());

                // Parameters (0, "a") and (1, "b") yield "%Param-0%#a;%Param-1%#b", with the
                // trailing ';' trimmed.
                string actionListParams = parameters.Aggregate(string.Empty,
                    (aggParams, item) => (aggParams + string.Format(ParamMacro, item.Command, item.Value) + ";")).TrimEnd(';');
                _PackageData.AddSetting(WindowsActionsParams, actionListParams);

                // Get all powershell module hashes and encrypt them to ensure integrity
                string psModuleHashes = Utilities.GetPowerShellModuleHashes();
                // Encrypt into a V10 salted encryption
                psModuleHashes = PSCredentials.EncryptV10(psModuleHashes);
                _PackageData.AddSetting("WindowsActionsPSModuleHashes", psModuleHashes);
            }
            catch (Exception e)
            {
                RollingLog.Log("CheckAndGenerateActions: Got an exception trying to generate actions content, exception was: [{0}]", e.Message);
            }
        }

        /// <summary>
        /// Only ConnectUNCShare actions produce a parameter, at most one each: the third command's
        /// value, unless it is an agent setting variable. The %PASSWORD% placeholder in the cmdlet
        /// becomes "%Param-n%", with n the running count, and the count advances by one. With
        /// iParamCount 0 the macro is "%Param-0%" and the count becomes 1.
        /// </summary>
        private List<WindowsActionNameValue> GenerateParameters(WindowsActionsContent content, ref int iParamCount)
        {
            List<WindowsActionNameValue> parameters = new List<WindowsActionNameValue>();
            int iParam = iParamCount;
            string windowsParamMacro = string.Empty;
            if (WindowsActionTypes.ConnectUNCShare == content.ActionType)
            {
                // Bit of a special case, this cmdlet will both connect a share, and possibly copy the package locally before returning.
                // The cmdlet will always return an UNC path in this case after checking for and extracting any credentials that need to be
                // extracted. Since we have no idea what the password is, we need to have some special handling here.
                WindowsActionNameValue connectShare = content.Commands[2];
                if (!connectShare.Value.IsAgentSettingVariable())
                {
                    windowsParamMacro = string.Format("%Param-{0}%", iParam);
                    content.CmdletContent = content.CmdletContent.Replace("%PASSWORD%", windowsParamMacro);
                    parameters.Add(new WindowsActionNameValue { Command = iParam.ToString(), Value = connectShare.Value, DefaultTag = string.Empty });
                    ++iParam;
                }
            }

            iParamCount = iParam;
            return parameters;
        }

        /// <summary>
        /// Prefixes each listed character with a backtick unless the output already ends in one.
        /// "a$b" becomes "a`$b", "a`$" keeps its single backtick, and "()" becomes "`(`)".
        /// </summary>
        public static string EscapePowershellReservedCharacter(string inStr)
        {
            char[] specialChars = new char[] { '$', '(', ')', '*', '.', '[', ']', '?', '\\', '/', '^', '{', '}', '|' };
            string outStr = string.Empty;

            Action<char> ReplacePowerShellSpecialChar = (c) =>
            {
                if (specialChars.Contains(c))
                {
                    if (outStr.Length > 0 && outStr[outStr.Length - 1] == '`')
                    {
                        outStr += c.ToString();
                    }
                    else
                    {
                        outStr += "`";
                        outStr += c.ToString();
                    }
                }
                else
                {
                    outStr += c.ToString();
                }
            }; 

            inStr.ForEach( c =>
            { 
               ReplacePowerShellSpecialChar(c);
            });

            return outStr;
        }

        /// <summary>
        /// Increments Revision by one for every listed id in a single UPDATE built from the
        /// comma-separated ids. A null or empty list does nothing, and errors are logged.
        /// </summary>
        public static void UpdateRevisions(List<int> packageIds)
        {
            // Just do it simple: +1 for any package that needed to send a package
            // request to core to update the revision.
            if (null == packageIds || packageIds.Count() < 1)
            {
                return;
            }

            try
            {
                string sql = string.Format("update package set Revision = Revision+1 where package_idn in ({0})", GenericListTools.ListToCSV(packageIds)); // We already know these packages exist, so not going through Package
                DBCache.db.ExecuteNonQuery(sql);
            }
            catch (Exception e)
            {
                e.LogExceptionWithPrefix("Package.UpdateRevisions: Got an exception trying to update package revisions, exception was: ");
            }
        }

        /// <summary>
        /// Copies the parent's ConsoleUser_Idn onto the child in one UPDATE. Non-positive ids
        /// return false without a query, and exceptions are logged and return false.
        /// </summary>
        public static bool ChangeChildOwnerToParent(int iParent, int iChild)
        {
            if (iParent <= 0 || iChild <= 0)
            {
                return false;
            }

            try
            {
                string sql = "update package set consoleuser_idn = (select consoleuser_idn from package p2 where p2.package_idn = ?) where package_idn = ?";
                DBCache.db.ExecuteNonQueryP(sql, iParent, iChild); // We already know these packages exist, so not going through Package
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("Package.ChangeChildOwnerToParent: Got an exception trying to change the owner of child package: [{0}], to parent package: [{1}], exception was: [{2}]",iChild,iParent,e.Message);
                return false;
            }
        }

        public void UpdateSyncEnabledSetting(bool enableAutoSync)
        {
            _PackageData.UpdateSyncEnabledSetting(enableAutoSync);
        }
 
        /// <summary>
        /// Id and name of one associated task or workflow.
        /// </summary>
        public struct AssociatedNameId
        {
            public int id;
            public string name;
        }


        /// <summary>
        /// Returns false without querying when pkgId has no parent bundle, so a package outside
        /// every bundle collects nothing. Otherwise the rows for pkgId are added keyed by id,
        /// keeping the first name seen, and the walk repeats for every dependency parent.
        /// InsertToList always returns true, so All visits every row.
        /// </summary>
        private bool GetAssociationsByPackageId(int pkgId, string idCol, string nameCol, string sql,  Dictionary<int, AssociatedNameId> associations)
        {
            try
            {
                if (FindParenPackageBundleIdn(pkgId) <= 0)
                {
                    return false;
                }

                
                Func<DataRow, bool> InsertToList = r =>
                {
                    int id = r.GetInt(idCol);
                    if (!associations.ContainsKey(id))
                    {
                        AssociatedNameId anid;
                        anid.id = id;
                        anid.name = r.GetString(nameCol);
                        associations.Add(id, anid);
                    }

                    return true;
                };

                DataTable dt = DBCache.db.ExecuteDataTableP(sql, pkgId);
                dt.AsEnumerable()
                    .All(r => InsertToList(r));

                // Get all parents in bundles
                ArrayList pkgRelations = PackageRelationships.GetDependencyParents(pkgId);
                Array.ForEach(pkgRelations.ToArray(), r =>
                { 
                    GetAssociationsByPackageId(((PackageRelationships.Relationships)r).packageId, idCol, nameCol, sql, associations);
                });

                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("GetAssociationsByPackageId: exception - {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Tasks that reference this package or any bundle above it, with one entry per task id.
        /// </summary>
        public List<AssociatedNameId> FindAssociatedTasks()
        {
            Dictionary<int, AssociatedNameId> ids = new Dictionary<int, AssociatedNameId>();
            string sql = "select LD_TASK_IDN, TASK_NAME from LD_TASK WITH(NOLOCK) where PACKAGE_IDN=?";
            GetAssociationsByPackageId(this.Id, "LD_TASK_IDN", "TASK_NAME", sql, ids);
            return ids.Values.ToList();
        }

        /// <summary>
        /// The same upward walk for workflows linked through workflow steps.
        /// </summary>
        public List<AssociatedNameId> FindAssociatedWorkflows()
        {
            Dictionary<int, AssociatedNameId> ids = new Dictionary<int, AssociatedNameId>();
            string sql = "select wf.Workflow_idn, wf.Name from PackageToWorkflow pw WITH(NOLOCK) left join WorkflowStep ws WITH(NOLOCK) on ws.WorkflowStep_Idn = pw.WorkflowStep_Idn left join " +
                          " Workflow wf WITH(NOLOCK) on  ws.Workflow_Idn = wf.Workflow_idn " +
                          " where pw.Package_Idn=?";
            GetAssociationsByPackageId(this.Id, "Workflow_idn", "Name", sql, ids);
            return ids.Values.ToList();
        }
    }

}
