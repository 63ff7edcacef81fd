using System;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Each Create method commits a new package and attaches it under the owner's bundle root. An
    /// owner of 1 is used when none is given.
    /// </summary>
    public class PackageFactory
    {
        public enum SourceType
        {
            Store = 0,
            ManifestURL,
            VPP,
            MacVPP
        }

        /// <summary>
        /// Gets a reference to a new Package object.
        /// </summary>
        public static IPackage GetInstance()
        {
            return new Package();
        }

        /// <summary>
        /// Gets a reference to a new MSI Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateMSIPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.MSI, owner);
        }

        /// <summary>
        /// This is the only public overload that can set a category, command line, extra files, an
        /// EM tag, a return code template or direct msiexec.
        /// </summary>
        public static IPackage CreateMSIPackage(string pkgName, string desc, string path, string commandLine, string[] additionalFiles, int categoryId, string EMTag, bool runMsiexecDirectly, int? returnCodeTemplateId, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.MSI, commandLine, additionalFiles, categoryId, EMTag, runMsiexecDirectly, returnCodeTemplateId, owner);
        }

        /// <summary>
        /// Gets a reference to a new eSWD Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateESWDPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.ESWD, owner);
        }

        public static IPackage CreateBundlePackage(string name, int userId, int parentBundleId)
        {
            return Package.CreateBundlePackage(name, userId, parentBundleId);
        }

        /// <summary>
        /// Gets a reference to a new EXE Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateExePackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.GENERIC_EXE, owner);
        }

        /// <summary>
        /// Gets a reference to a new Batch Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateBatchPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.BATCH_FILE, owner);
        }

        /// <summary>
        /// Gets a reference to a new Script Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateScriptPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.WINDOWS_SCRIPT, owner);
        }

        /// <summary>
        /// Gets a reference to a new PowerShell Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreatePowerShellPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.POWERSHELL, owner);
        }

        /// <summary>
        /// Gets a reference to a new Macintosh Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateMacintoshPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.MACINTOSH, owner);
        }
        
        /// <summary>
        /// Gets a reference to a new Linux Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateLinuxPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.LINUX, owner);
        }

        /// <summary>
        /// Gets a reference to a new Document Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateDocumentPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.DOCUMENT, owner);
        }

        /// <summary>
        /// Gets a reference to a new Windows 8 Metro Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateWinMetroPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.WINDOWS_METRO, owner);
        }

        /// <summary>
        /// Gets a reference to a new Link Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        public static IPackage CreateLinkPackage(string pkgName, string desc, string path, int owner = 1)
        {
            return PackageFactory.CreateNewPackage(pkgName, desc, path, TYPES.LINK, owner);
        }

        public static IPackage LoadPackage(Int32 pkgId)
        {
            // The empty string selects the constructor that loads an existing package by ID; no
            // new package is created.
            return new Package(String.Empty, pkgId);
        }

         /// <summary>
        /// Gets a reference to a new MSD Package object.
        /// </summary>
        /// <param name="pkgName">The name of this package.</param>
        /// <param name="desc">The package description.</param>
        /// <param name="path">The master file path.</param>
        /// <param name="type">The Type of the package to create</param>
        /// <returns>Returns an instance of a package.</returns>
        private static IPackage CreateNewPackage(string pkgName, string desc, string path, TYPES type, int owner = 1)
        {
            // A null categoryId and returnCodeTemplateId leave the category and the type's default
            // template unchanged.
            return CreateNewPackage(pkgName, desc, path, type, String.Empty, null, default(int?), String.Empty, false, default(int?), owner);
        }

        private static IPackage CreateNewPackage(string pkgName, string desc, string path, TYPES type, string commandLine, string[] additionalFiles, int? categoryId, string EMTag, bool runMsiexecDirectly, int? returnCodeTemplateId, int owner = 1)
        {
            // The bundle root is fetched before the package is built, so an owner with no bundle
            // root fails before anything is committed.
            IPackage bundleRoot = Package.GetPackageBundleRoot(owner);

            Package pkg = new Package(String.Empty);

            pkg.Name = pkgName;
            pkg.Description = desc;
            pkg.PrimaryFile = path;
            pkg.Type = type;
            pkg.ConsoleUserIdn = owner;
            pkg.CommandLine = commandLine;
            pkg.AdditionalFiles = additionalFiles;
            pkg.RunMsiexecDirectly = runMsiexecDirectly;
            CyviVia.ManagementSuite.Data.NameValuePair nvp;
            if (!String.IsNullOrEmpty(EMTag))
            {
                nvp = new CyviVia.ManagementSuite.Data.NameValuePair("EMTag", EMTag);
                pkg._PackageData.Settings.Add(nvp);
            }

            if (categoryId.HasValue)
            {
                pkg._PackageData.CategoryID = categoryId.Value;
            }

            // Every type gets a default return code template; only DOCUMENT keeps whatever the
            // Package constructor set.
            switch (type)
            {
                case TYPES.DOCUMENT:
                    break;
                case TYPES.MSI:
                    pkg.ReturnCodeTemplateId = SharedResources.DefaultMSI;
                    break;
                case TYPES.POWERSHELL:
                    pkg.ReturnCodeTemplateId = SharedResources.DefaultPowerShell;
                    break;
                case TYPES.MAC_VPP:
                    pkg.ReturnCodeTemplateId = SharedResources.DefaultVPP;
                    break;
                default:
                    pkg.ReturnCodeTemplateId = SharedResources.DefaultOther;
                    break;
            }

            // An explicit template ID always overrides the per-type default.
            if (returnCodeTemplateId.HasValue)
            {
                pkg.ReturnCodeTemplateId = returnCodeTemplateId.Value;
            }

            // WINDOWS_ACTIONS and LINK packages are committed without validation; every other type
            // has to pass Commit validation.
            if (type == TYPES.WINDOWS_ACTIONS || type == TYPES.LINK)
            {
                if (!pkg.CommitNoValidate())
                {
                    throw new PackageNotFoundException();
                }
            }
            else if (pkg.Commit() == false)
            {
                throw new PackageNotFoundException();
            }

            // The dependency link is made only after a successful commit, because it needs pkg.Id.
            // If this step fails, the package stays committed but is left outside the bundle.
            PackageRelationships relationship = new PackageRelationships();
            relationship.AddOneDependentRelationship(bundleRoot.Id, new CyviVia.SWD.Package.Data.PackageDependencies.DependentChild { childPkgId = pkg.Id });

            return pkg;
        }

        public IPackage GetPackageBundleRoot(int userId)
        {
            return Package.GetPackageBundleRoot(userId);
        }

        public IPackageRelationships GetPackageRelationshipInstance()
        {
            return new PackageRelationships();
        }
    }
}
