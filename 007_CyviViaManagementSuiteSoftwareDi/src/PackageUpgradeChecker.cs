/*
 * Runs setup steps on a core server. When the core version check passes and the database is not a
 * rollup, it extracts embedded XML resources and three scripts from the business assembly into
 * core folders. For each script it creates a distribution package unless a package with that name
 * already exists, and it then extracts one image from the WinUI assembly. A single
 * EmbeddedResourceExtractor is reused, with its resource path, name and destination overwritten
 * before each extraction. A failed extraction or package creation is logged and does not stop the
 * remaining items.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    using System;

    using Database;
    using Diagnostics;
    using Data;

    using SWD.Package.Data;
    using System.Diagnostics.CodeAnalysis;
    using RollingLog = CyviVia.ManagementSuite.Diagnostics.RollingLog;

    public class PackageUpgradeChecker
    {


        /// <summary>
        /// Traced cases: major 8 gives false, 9.40 gives false, 9.50 with SubMajor 0 gives false,
        /// and 9.60 or 10.0 give true.
        /// </summary>
        private bool CanUpgrade
        {
            get
            {
                try
                {
                    return(new Func<bool>(() => 
                    {

                        VersionInfo v = CoreApi.CoreVersion();
                        if (v.Major >= 9)
                        {
                                if (v.Major == 9 && v.Minor < 50)
                                {
                                    return false;
                                }

                                if ((v.Major == 9 && v.Minor == 50) && (v.SubMajor < 1 || v.SubMinor < 0))
                                {
                                    return false;
                                }
                                return true;
                            
                        }
                        return false;
                    }))();
                    
                }
                catch (Exception e)
                {
                    // If the core version cannot be read, the whole check is skipped.
                    RollingLog.Log("PackageUpgradeChecker.CanUpgrade: Got an exception checking the core version, exception was '{0}'", e.Message);
                    return false;
                }
                
            }
        }

        /// <summary>
        /// Private; callers use Instance.
        /// </summary>
        private PackageUpgradeChecker()
        {
        }

        public static PackageUpgradeChecker Instance()
        {
            return new PackageUpgradeChecker();
        }

        public void CheckForUpgrade()
        {

            // Rollup databases skip every step, including the resource extraction.
            if (!CanUpgrade || DBCache.db.IsRollup)
                return;

            // Returns true when a package with the name already exists, so running this again
            // creates no duplicates. Otherwise it builds an https URL from the core FQDN and the
            // file name and creates a package of the matching type. Any other type creates nothing
            // but still returns true.
            Func<string, string, string, TYPES, bool> createPackage = (file, packageName, packageDescription, packageType) =>
            {
                try
                {
                    if (SWD.Package.Data.Package.FindPackage(DBCache.db.ConnectionString, packageName) > 0)
                    {
                        return true;
                    }
                    string packagePath = "https://" + DBCache.db.CoreFQDN + "/cyvivia/files/" + file;
                    switch (packageType)
                    {
                        case TYPES.BATCH_FILE:
                            PackageFactory.CreateBatchPackage(packageName, packageDescription, packagePath, 1);
                            break;
                        case TYPES.POWERSHELL:
                            PackageFactory.CreatePowerShellPackage(packageName, packageDescription, packagePath, 1);
                            break;
                        case TYPES.MACINTOSH:
                            PackageFactory.CreateMacintoshPackage(packageName, packageDescription, packagePath, 1);
                            break;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    RollingLog.Log("PackageUpgradeChecker.CheckForUpgrade: Got an exception trying to create package: [" + packageName + "], exception was: [" + ex.Message + "]");
                    return false;
                }
            };
            

            EmbeddedResourceExtractor r = EmbeddedResourceExtractor.Instance();
            r.ResourcePath = "CyviVia.ManagementSuite.SoftwareDistribution.Business.Files";

            (new (string File, string DestinationFolder, TYPES Type, string Name, string Description)[]
            {
                ( "Task.Distribution.StreamedDocs.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "Task.Template.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "SWD.Package.DefaultSettings.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "SWD.Package.WindowsActions.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "SWD.Package.EBA.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "SWD.Package.Vpp.xml", CoreApi.GetCoreSWDWinUIResourcesPath(), TYPES.UNKNOWN, string.Empty, string.Empty ),
                ( "delstreameddocs.bat", CoreApi.GetCoreCyviViaFilesUNCPath(), TYPES.BATCH_FILE, L10n.GetString("Package.RemoveStreamedDocumentsName"), L10n.GetString("Package.RemoveStreamedDocumentsDescription") ),
                ( "EMLicenseDeploy.ps1", CoreApi.GetCoreCyviViaFilesUNCPath(), TYPES.POWERSHELL, L10n.GetString("Package.EnvironmentManagerCopyLicensesName"), L10n.GetString("Package.EnvironmentManagerCopyDescription") ),
                ( "mac_agent_atlas_enroll.sh", CoreApi.GetCoreCyviViaFilesUNCPath(), TYPES.MACINTOSH, L10n.GetString("Package.MacAgentEnrollName"), L10n.GetString("Package.MacAgentEnrollDescription") )
            }).ForEach(res =>
            {
                // The six TYPES.UNKNOWN entries are only copied into the SWD WinUI resources
                // folder. The three scripts go to the files UNC path and also become packages.
                r.ResourceName = res.File;
                r.DestinationFolder = res.DestinationFolder;
                r.ExtractFromAssembly("CyviVia.ManagementSuite.SoftwareDistribution.Business.dll");
                // Success is judged by the file existing afterwards. A missing file is logged and
                // only that item is skipped.
                if (!System.IO.File.Exists(System.IO.Path.Combine(r.DestinationFolder, r.ResourceName)))
                {
                    RollingLog.Log("PackageUpgradeChecker.CheckForUpgrade: Failed to extract the file [" + r.ResourceName + "].");
                    return;
                }

                // The result of createPackage is ignored.
                if (res.Type != TYPES.UNKNOWN)
                {
                    // if the package isn't there, create it using the copy
                    createPackage(res.File, res.Name, res.Description, res.Type); // doesn't matter if it fails, doesn't bloc install
                }
            });

            

            // The second pass switches to the WinUI resource path and assembly to extract the
            // toolbar image.
            r.ResourcePath = @"CyviVia.ManagementSuite.SoftwareDistribution.WinUI.resources";

            (new (string Name, string DestinationFolder)[]
            {
                ( "Distribution-Packages.png", System.IO.Path.Combine(CoreApi.GetCoreLDMainPathFromRegistry(), @"resources\tools\bmps") )
            }).ForEach(res =>
            {
                r.ResourceName = res.Name;
                r.DestinationFolder = res.DestinationFolder;
                r.ExtractFromAssembly("CyviVia.ManagementSuite.SoftwareDistribution.WinUI.dll");
                if (!System.IO.File.Exists(System.IO.Path.Combine(r.DestinationFolder, r.ResourceName)))
                {
                    // A missing image is logged only.
                    RollingLog.Log("PackageUpgradeChecker.CheckForUpgrade: Failed to extract the file {0}.", r.ResourceName);
                }
            });

            return;
        }
    }
}
