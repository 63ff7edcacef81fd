using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using DownloadSite;
using Microsoft.Win32;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class DownloadTests : ConsoleTest
    {
        /// <summary>
        /// Each test instance gets its own folder, named with a hyphen-free GUID, so runs do not
        /// share content. It is also the parent of every folder a test creates, so the one
        /// recursive delete in Dispose clears them all.
        /// </summary>
        readonly string site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "patchtool-site-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Gets an unused loopback port by binding to port 0 and reading the port the OS assigned,
        /// then releases it so the server can bind it later.
        /// </summary>
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // LocalEndpoint only holds the assigned port after Start, which is why this read
            // follows it.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // Stopping frees the port for DownloadServer or for a saved site URL; only the number
            // is kept.
            probe.Stop();
            return port;
        }

        /// <summary>The core's download settings: the definitions of the site on 127.0.0.1 at that port.</summary>
        static void SaveSite(int port)
        {
            // One enabled site plus one enabled relative path, defs.xml; the update test writes a
            // file of that name at the site root and relies on this pairing.
            PatchSources sources = new PatchSources();
            sources.VulnerabilitySites.Add(new PatchSite { Name = "local", URL = "http://127.0.0.1:" + port + "/", Enabled = true });
            sources.VulnerabilityInfoRelativePathsPreLicenseCheck.Add(new PatchSource { Description = "Vulnerabilities", URL = "defs.xml", Enabled = true });
            sources.Save();
            // Sources is reset to null after every save in these tests, before the tool is opened;
            // the purge tests repeat this step.
            PatchSources.Sources = null;
        }

        /// <summary>The core's install folder (ldlogon below it) in the site's folder, for this test.</summary>
        string UseCoreFolder()
        {
            // The core folder sits inside the per-test site folder, so Dispose's recursive delete
            // also removes the ldlogon subtree fetched into it.
            string core = Directory.CreateDirectory(Path.Combine(site, "core")).FullName;
            // CreateSubKey opens the key if it exists or creates it. LdmainPath is machine-wide
            // state under HKLM, and Dispose deletes it again.
            using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                setup.SetValue("LdmainPath", core);
            return core;
        }

        // Configure Office 365 in the download settings opens 010's dialog over the Office 365
        // configuration, fetched first from its source (a setting: the site on 127.0.0.1) into the core's ldlogon.
        [Fact]
        public void ConfigureOffice365_OpensTheDialogOverTheConfigurationFetchedFromItsSource()
        {
            int port = FreePort();
            // The served file is the test output's own Office365Util2021.exe.config with one extra
            // product inserted right after the opening products tag. The name Test Suite Pro can
            // therefore reach the dialog only from the fetched file.
            File.WriteAllText(Path.Combine(site, "office.config"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Office365Util2021.exe.config"))
                .Replace("<products>", "<products><product id=\"TestSuiteRetail\" for=\"all\" name=\"Test Suite Pro\" />"));
            // The URL names the port picked above, but the server on it runs only around the
            // configure click below.
            Data.PatchSettings.SetStringValue("Office365ConfigurationURL", "http://127.0.0.1:" + port + "/office.config");
            string core = UseCoreFolder();
            PatchForm tool = OpenPatchTool();
            ToolItem(tool, "toolBarButtonUpdate2").PerformClick();
            // Single fails the test if the settings form did not open or opened more than once.
            PatchSourcesForm settings = Application.OpenForms.OfType<PatchSourcesForm>().Single();

            // Declared outside the using block so the list can still be inspected after the server
            // is disposed and the dialog closed.
            CheckedListBox products = null;
            using (new DownloadServer(site, port))
            {
                Click(Field<Button>(settings, "Other_button_configureOffice365"));
                Form office = Application.OpenForms.OfType<Office365Util.ConfigureOffice365Form>().Single();
                products = Field<CheckedListBox>(office, "prodList");
                // The product list fills in after the dialog appears, so the test waits until it
                // has items instead of reading it at once.
                RunUntil(() => products.Items.Count > 0, "the Office 365 products");
                office.Close();
            }

            // The file lands under ldlogon\Office365Utility in the core folder set above, with the
            // name Office365Util2021.exe.config rather than office.config, the name it was served
            // under.
            Assert.True(File.Exists(Path.Combine(core, "ldlogon", "Office365Utility", "Office365Util2021.exe.config")), "the configuration was not fetched");
            Assert.Contains("Test Suite Pro", products.Items.Cast<object>().Select(p => p.ToString()));
        }

        // The tool's Download updates button opens the download settings; Update now fetches the chosen
        // sources' definitions from the site (a local HTTP server) into the core.
        [Fact]
        public void DownloadUpdates_FetchesTheSourcesDefinitionsFromTheSiteIntoTheCore()
        {
            // One INTL definition, Vul_ID D-1 with title Browser fix, which the first assertion
            // looks up in the core's Vulnerability table.
            File.WriteAllText(Path.Combine(site, "defs.xml"), "<Vulnerabilities><Vulnerability Lang=\"INTL\" Vul_ID=\"D-1\"><Title>Browser fix</Title><Severity>1</Severity><Type>VULNERABILITY</Type></Vulnerability></Vulnerabilities>");
            int port = FreePort();
            SaveSite(port);
            PatchForm tool = OpenPatchTool();

            using (new DownloadServer(site, port))
            {
                ToolItem(tool, "toolBarButtonUpdate2").PerformClick();
                PatchSourcesForm settings = Application.OpenForms.OfType<PatchSourcesForm>().Single();
                // The UNC path is set before Update now is clicked; the last assertion checks that
                // it was saved as PatchSources.Sources.PatchDir.
                Field<TextBox>(settings, "UNCPath").Text = @"\\127.0.0.1\patches";
                Field<Button>(settings, "buttonUpdate").PerformClick();
                // The update counts as finished when the static
                // ProgressForm.UpdateVulnerabilitiesForm is back to null, so the test waits on
                // that instead of on the click returning.
                RunUntil(() => ProgressForm.UpdateVulnerabilitiesForm == null, "the definitions update");
            }

            Assert.Equal("Browser fix", Core.ExecuteScalarP<string>("SELECT Title FROM Vulnerability WHERE Vul_ID = ?", null, "D-1"));
            Assert.Equal(@"\\127.0.0.1\patches", PatchSources.Sources.PatchDir);
        }

        // Schedule download in the download settings saves a content-update task of the
        // name given, which the console's task window schedules.
        [Fact]
        public void ScheduleDownload_SavesAContentUpdateTaskTheTaskWindowSchedules()
        {
            // The port is never served in this test, because scheduling saves a task and downloads
            // nothing.
            SaveSite(FreePort());
            PatchForm tool = OpenPatchTool();
            ToolItem(tool, "toolBarButtonUpdate2").PerformClick();
            PatchSourcesForm settings = Application.OpenForms.OfType<PatchSourcesForm>().Single();
            Field<TextBox>(settings, "UNCPath").Text = @"\\127.0.0.1\patches";
            // Both dialogs are answered from handlers registered before the click. The Schedule
            // task handler is registered only once the name form appears, and OK on each lets the
            // task be saved.
            WhenShown<VaMinerTaskNameForm>(name =>
            {
                Field<TextBox>(name, "textBoxTaskName").Text = "Nightly content";
                WhenShown(f => f.Text == "Schedule task", schedule => schedule.DialogResult = DialogResult.OK);
                name.DialogResult = DialogResult.OK;
            });
            Click(Field<Button>(settings, "buttonScheduleUpdate"));

            // 0 is the fallback when no task has that name, so a missing task fails the check
            // below.
            int task = Core.ExecuteScalarP("SELECT LD_TASK_IDN FROM LD_TASK WHERE TASK_NAME = ?", 0, new object[] { "Nightly content" });
            Assert.True(task > 0, "no content update task");
            // A non-null Next_Start shows that the task window scheduled the task, not just that
            // it was saved.
            Assert.NotNull(Core.ExecuteScalarP<string>("SELECT Next_Start FROM LD_TASK WHERE LD_TASK_IDN = ?", null, task));
        }

        // The compliance group's Download patches fetches the patch files its devices need from their
        // URLs (a site on 127.0.0.1) into the core's patch folder.
        [Fact]
        public void DownloadPatches_FetchesTheGroupsPatchFilesIntoThePatchFolder()
        {
            int port = FreePort();
            File.WriteAllText(Path.Combine(site, "fix9.exe"), "patch nine");
            // The patch folder also lives inside the site folder, so cleanup covers it; the served
            // fix9.exe sits at the site root beside it.
            string patches = Directory.CreateDirectory(Path.Combine(site, "patches")).FullName;
            Data.PatchSettings.SetStringValue("PatchDownloadPath", patches);
            int definition = AddDefinition("CVE-9", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            // Setting Compliance = 1 puts the definition in the compliance group that the tool
            // selects below.
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET Compliance = 1 WHERE Vulnerability_Idn = ?", definition);
            // The Patch row ties fix9.exe to the definition, with a URL on the chosen port and the
            // ENABLED state. Its UniqueFilename is the name the test expects in the patch folder.
            Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "State" }, definition, "Fix 9", "fix9.exe", "http://127.0.0.1:" + port + "/fix9.exe", (int)CyviVia.ManagementSuite.PatchBiz.Patch.States.ENABLED);
            // A detection of the patch on PC1 gives the group a device that needs it.
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn, Patch) VALUES (?, ?, ?)", AddComputer("PC1"), definition, "fix9.exe");
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("Vulnerability.Compliance"));

            using (new DownloadServer(site, port))
            {
                // Registered before the menu command that opens the dialog; it selects every
                // listed patch and clicks Download.
                WhenShown<DownloadPatchesForm>(form =>
                {
                    foreach (ListViewItem item in Field<ListView>(form, "patchList").Items)
                        item.Selected = true;
                    Click(Field<Button>(form, "buttonDownload"));
                });
                Field<WinConsole.TreeListControl>(tool, "treeListControl").ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.DownloadPatches"));
                // Waits for the file to appear, and the assertion after the server stops compares
                // its content with the served text.
                RunUntil(() => File.Exists(Path.Combine(patches, "fix9.exe")), "the patch file");
            }

            Assert.Equal("patch nine", File.ReadAllText(Path.Combine(patches, "fix9.exe")));
        }

        // MultiDownload, which the SCAP tool's scanner download runs: the file is fetched as ranged pieces on
        // several threads from the site and assembled in the folder given, equal to the source.
        [Fact]
        public void MultiDownload_AssemblesTheRangedPiecesIntoTheSourceFile()
        {
            // 10007 bytes is not divisible by 3 (3 × 3335 + 2), so the pieces cannot all be equal.
            // Each byte is i*7 truncated to 8 bits, so a misplaced piece shows up: byte 1 is 7,
            // and byte 37 is 259 mod 256 = 3.
            byte[] source = Enumerable.Range(0, 10007).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(Path.Combine(site, "scanner.zip"), source);
            string folder = Directory.CreateDirectory(Path.Combine(site, "saved")).FullName;

            using (DownloadServer server = new DownloadServer(site, FreePort()))
            {
                // Three threads, the file's URL and the destination folder; the assembled file
                // keeps its name scanner.zip there.
                MultiDownload download = new MultiDownload(3, server.Url + "scanner.zip", folder);
                // The total size is read before StartDownload, and the failure test below keeps
                // the same order.
                Assert.Equal(source.Length, download.GetResourceTotalSize());
                download.StartDownload();
            }

            // The comparison runs after the server is gone, so StartDownload must have written the
            // whole file by the time it returns.
            Assert.Equal(source, File.ReadAllBytes(Path.Combine(folder, "scanner.zip")));
        }

        // A piece that cannot be fetched (the site no longer serves the file) fails the download: nothing is merged.
        [Fact]
        public void MultiDownload_FailsWithoutMergingWhenAPieceCannotBeFetched()
        {
            // The content does not matter here, only the size read below while the file still
            // exists.
            File.WriteAllBytes(Path.Combine(site, "scanner.zip"), new byte[10007]);
            string folder = Directory.CreateDirectory(Path.Combine(site, "saved")).FullName;

            using (DownloadServer server = new DownloadServer(site, FreePort()))
            {
                MultiDownload download = new MultiDownload(3, server.Url + "scanner.zip", folder);
                download.GetResourceTotalSize();
                // The file is deleted after the size is known, so every ranged request made by
                // StartDownload fails.
                File.Delete(Path.Combine(site, "scanner.zip"));
                Assert.Throws<IOException>(() => download.StartDownload());
            }

            // After the failure, no assembled file may be left in the destination folder.
            Assert.False(File.Exists(Path.Combine(folder, "scanner.zip")));
        }

        public override void Dispose()
        {
            // ToList copies the open forms first, because closing a form changes
            // Application.OpenForms during the loop.
            foreach (Form form in Application.OpenForms.OfType<ProgressForm>().ToList())
                form.Close();
            // DeleteValue with false does not throw when the value is missing, which is the case
            // for tests that never called UseCoreFolder.
            using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                setup.DeleteValue("LdmainPath", false);
            base.Dispose();
            // Runs last, after base.Dispose, and removes every folder the tests created inside the
            // site folder.
            Directory.Delete(site, true);
        }
    }
}
