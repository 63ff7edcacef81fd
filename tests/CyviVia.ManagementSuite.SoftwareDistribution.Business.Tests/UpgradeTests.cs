using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// After the core is upgraded, the templates and scripts the business layer carries are put on the core,
    /// and the scripts get their packages, pointing at the core's secure web share (its stand-in on 127.0.0.1).
    /// </summary>
    public class UpgradeTests : CoreDatabase
    {
        [Fact]
        public void UpgradeFrom950Point1OnPutsTheTemplatesAndScriptsOnTheCoreWithTheirPackages()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-upgrade-" + Guid.NewGuid().ToString("N"))).FullName;
            // The original delegates are saved, so the finally block can restore them for other
            // tests.
            Func<string> resources = CoreApi.GetCoreSWDWinUIResourcesPath, files = CoreApi.GetCoreCyviViaFilesUNCPath;
            CoreApi.GetCoreSWDWinUIResourcesPath = () => Path.Combine(folder, "resources");
            CoreApi.GetCoreCyviViaFilesUNCPath = () => Path.Combine(folder, "files");
            Environment.SetEnvironmentVariable("SECURITY_CORE_NAME", "127.0.0.1");
            // The core's version and install folder, as setup records them.
            RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup");
            try
            {
                // A server for the core's address runs while the checks run, with its share on the
                // files folder.
                using (new CoreServer(true) { Share = Path.Combine(folder, "files") })
                {
                    setup.SetValue("LdmainPath", folder);
                    setup.SetValue("Version", "9.50.0.0");
                    PackageUpgradeChecker.Instance().CheckForUpgrade();
                    Assert.False(Directory.Exists(Path.Combine(folder, "resources")));

                    setup.SetValue("Version", "9.50.1.0");
                    PackageUpgradeChecker.Instance().CheckForUpgrade();
                    Assert.True(File.Exists(Path.Combine(folder, "resources", "Task.Template.xml")));
                    Assert.True(File.Exists(Path.Combine(folder, "resources", "SWD.Package.DefaultSettings.xml")));
                    Assert.True(File.Exists(Path.Combine(folder, "files", "delstreameddocs.bat")));
                    Assert.True(File.Exists(Path.Combine(folder, "files", "mac_agent_atlas_enroll.sh")));

                    Package remove = new Package(SWD.Package.Data.Package.FindPackage(Core.ConnectionString, "Remove streamed documents"));
                    Assert.Equal(TYPES.BATCH_FILE, remove.Type);
                    // The script's package points at the core name from SECURITY_CORE_NAME over
                    // https.
                    Assert.Equal("https://127.0.0.1/cyvivia/files/delstreameddocs.bat", remove.PrimaryFile);
                    Assert.Equal(TYPES.MACINTOSH, new Package(SWD.Package.Data.Package.FindPackage(Core.ConnectionString, "Enroll Mac agent")).Type);

                    // Run again, it finds its packages and makes none twice.
                    PackageUpgradeChecker.Instance().CheckForUpgrade();
                    // Three runs leave exactly one package with this name.
                    Assert.Equal(1, Core.ExecuteScalarP("select count(*) from PACKAGE where NAME = ?", "Remove streamed documents"));
                }
            }
            finally
            {
                setup.Close();
                Environment.SetEnvironmentVariable("SECURITY_CORE_NAME", null);
                CoreApi.GetCoreSWDWinUIResourcesPath = resources;
                CoreApi.GetCoreCyviViaFilesUNCPath = files;
                Directory.Delete(folder, true);
            }
        }
    }
}
