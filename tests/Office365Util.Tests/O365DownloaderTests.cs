/*
 * Runs Office365Util2021.exe against the shared fixture and checks what it leaves in the download
 * folder. Each test first picks its own download folder through the registry and saves its
 * configurations to the database. It then starts the program and reads its exit code and output.
 * The second test also edits the shared configuration file and restores it in a finally block,
 * because later tests in the collection read the same file.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Office365Util.Tests
{
    /// <summary>
    /// Office365Util2021.exe on the tests' core: the saved configurations, the tool from the download site, the
    /// deployment tool and vulscan stand-ins.
    /// </summary>
    [Collection("Core")]
    public class O365DownloaderTests
    {
        readonly Core core;

        public O365DownloaderTests(Core core)
        {
            this.core = core;
        }

        [Fact]
        public void A_run_gets_the_tool_the_site_links_writes_its_configuration_and_ends_in_success_once_the_hashes_match()
        {
            // Each test gets its own download folder, so files from one run cannot satisfy
            // another's checks.
            string downloads = core.UseDownloadFolder("success");
            Core.Save(true, new SerializedConfig
            {
                Channel = "Current", DeployTool = "Office 365 (2016)", Edition = OfficeClientEdition.X64,
                ProdList = { "O365ProPlusRetail" }, LangList = { "en-us", "de-de" },
            });

            var run = Core.RunProgram();

            Assert.Contains("Download Office 365 patches success.", run.Item2);
            Assert.Equal(0, run.Item1);
            // The tool folder is named after the year in DeployTool, 2016, and the XML after
            // edition, year and channel: X64, 2016 and Current give
            // configuration_X64_2016_Current.xml.
            string tool = Path.Combine(downloads, "2016");
            Assert.Equal(new[] { "configuration_X64_2016_Current.xml", "setup.exe" }, Directory.GetFiles(tool).Select(Path.GetFileName).OrderBy(f => f));
            string configuration = File.ReadAllText(Path.Combine(tool, "configuration_X64_2016_Current.xml"));
            Assert.Contains("<Add Channel=\"Current\" SourcePath=\"" + Path.Combine(tool, "Current", "X64") + "\" OfficeClientEdition=\"64\">", configuration);
            // Carriage returns are stripped so the check holds whatever line endings the file was
            // written with, and the languages must appear in the order they were listed.
            Assert.Contains("<Product ID=\"O365ProPlusRetail\">\n\t\t\t<Language ID=\"en-us\" />\n\t\t\t<Language ID=\"de-de\" />", configuration.Replace("\r", ""));
            // The log name comes from the CoreServer value o365core that the fixture stores.
            Assert.Contains("Download complete", File.ReadAllText(Path.Combine(downloads, "o365core.log.txt")));
            Assert.Contains("<directoryBrowse enabled=\"true\" />", File.ReadAllText(Path.Combine(downloads, "web.config")));
        }

        [Fact]
        public void Without_the_tools_page_the_installer_placed_by_hand_is_used_and_one_configuration_failing_its_hashes_fails_the_run()
        {
            string downloads = core.UseDownloadFolder("fallback");
            // The hand-placed installer carries the year in its name,
            // officedeploymenttool2016.exe.
            File.Copy(Path.Combine(core.Root, "site", "officedeploymenttool_16.0.1.exe"), Path.Combine(Directory.CreateDirectory(downloads).FullName, "officedeploymenttool2016.exe"));
            Core.Save(false, new SerializedConfig
            {
                Channel = "Deferred", DeployTool = "Office 365 (2016)", Edition = OfficeClientEdition.X86,
                ProdList = { "VisioProRetail" }, LangList = { "fr-fr" },
            }, new SerializedConfig
            {
                Channel = "Current", DeployTool = "Office 365 (2016)", Edition = OfficeClientEdition.X64,
                ProdList = { "O365ProPlusRetail" }, LangList = { "en-us" },
            });
            string configuration = File.ReadAllText(core.ConfigFile);
            // Appending down/ to every site URL sends the program to addresses with nothing behind
            // them, so it must fall back to the copied installer.
            File.WriteAllText(core.ConfigFile, configuration.Replace(core.Site.Url, core.Site.Url + "down/"));
            try
            {
                // The first run has to succeed so the Deferred X86 content exists before one of
                // its files is damaged, and Single asserts there is exactly one version folder
                // under Data.
                Assert.Equal(0, Core.RunProgram().Item1);
                string data = Directory.GetDirectories(Path.Combine(downloads, "2016", "Deferred", "X86", "Office", "Data")).Single();
                File.AppendAllText(Path.Combine(data, "stream.X86.fr-fr.dat"), "damaged");

                var run = Core.RunProgram();

                Assert.Contains("Download Office 365 patches failed.", run.Item2);
                Assert.Equal(1, run.Item1);
            }
            finally
            {
                // Restoring the original text keeps the shared fixture's configuration usable for
                // the other tests.
                File.WriteAllText(core.ConfigFile, configuration);
            }
        }
    }
}
