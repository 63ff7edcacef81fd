/*
 * Drives the calls that other parts of the console make on the security activity and Patch tools,
 * each against a fresh database holding just the rows it needs. Each test opens tools inside
 * Console.Run and triggers a call the way another tool would: a static method, an interface taken
 * from FormMain.GetTool, a chart double click or a network view command. It then reads the window,
 * tree selection or list that results. Windows a test opens are closed before it ends, because
 * later lookups expect a single open form of each type. AllLists gathers every list of a window
 * for reading.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    // What the console's other tools call on 012's tools.
    [Collection("console")]
    public class PublicCallsTests
    {
        // A tool asks the open security activity window to show the antivirus licences out of date; without the window
        // there is nothing to select.
        [Fact]
        public void SelectAVLicenseExpiringNodes_SelectsTheOutOfDateLicencesOfTheOpenWindow()
        {
            Console.NewDatabase();
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                // The user has opened the antivirus view.
                tree.TreeView.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.GetType().Name == "CyviViaAntivirusRootNode").Expand();
                // The static call takes no window argument and finds the open window itself; it
                // must return true and leave the out-of-date licences node selected in that
                // window's tree.
                Assert.True(SecurityActivityForm.SelectAVLicenseExpiringNodes());
                Assert.IsType<LicensesOutOfDateNode>(tree.TreeView.SelectedNode);
            });
        }

        // The task scheduler picks a firewall configuration through the Patch tool's agent behaviour calls and puts it on
        // the task's command line.
        [Fact]
        public void ManageFirewallBehaviors_ReturnsTheConfigurationPicked_FormattedForTheCommandLine()
        {
            Console.NewDatabase();
            // Both behaviors have type 5 and a Guid made of their name in braces, so
            // GetBehaviors(5) should return exactly these two keys.
            foreach (string name in new[] { "Office firewall", "Lab firewall" })
                Console.Db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType", "BehaviorXML" }, "{" + name + "}", name, 5, "<Settings/>");
            Console.Run(main =>
            {
                var behaviors = (IAgentBehavior)FormMain.GetTool("PatchForm", false);
                // The keys are sorted before the comparison, which puts the Lab Guid first.
                Assert.Equal(new[] { "{Lab firewall}", "{Office firewall}" }, behaviors.GetBehaviors(5).Keys.Cast<string>().OrderBy(g => g));
                string picked = null;
                // The first delegate opens the picking dialog, and the second answers it by
                // choosing the Lab row and pressing OK. The value returned should therefore be
                // that row's Guid.
                Console.Answering(() => picked = ((PatchForm)behaviors).ManageFirewallBehaviors(), dialog =>
                {
                    var list = (ListView)dialog.Controls.Find("behaviorsList", true)[0];
                    Console.SelectRow(list, "{Lab firewall}");
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                });
                Assert.Equal("{Lab firewall}", picked);
                // Only the end of the command-line text is checked: the picked Guid must follow an
                // equals sign.
                Assert.EndsWith("={Lab firewall}", behaviors.FormatAgentBehaviorForCommandline(picked, false));
            });
        }

        // The scan summary chart of the Patch tool's dashboard: a double click on its "never scanned" row opens the scan
        // information window on the computers never scanned (ScanInformationForm.Go_NeverScanned).
        [Fact]
        public void ScanSummaryChart_NeverScannedRow_OpensScanInformationOnTheComputersNeverScanned()
        {
            Console.NewDatabase();
            int scanned = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "PC-SCANNED", "PC-SCANNED", "{S}");
            Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "PC-NEVER", "PC-NEVER", "{N}");
            // Only PC-SCANNED gets a scan result row, so PC-NEVER is the one computer the chart
            // should count as never scanned.
            Console.Db.ExecuteInsert("CVResults", new[] { "Computer_Idn", "LastScanDate", "VulnerabilityScanDate" }, scanned, DateTime.Now, DateTime.Now);
            Console.Run(main =>
            {
                FormMain.GetTool("PatchForm");
                var chart = new Charts.ScanSummaryChart();
                System.Data.DataTable rows = chart.GetChartData();
                // The never-scanned row is told apart by RowType 2, and its second column holds
                // the count.
                System.Data.DataRow never = rows.Rows.Cast<System.Data.DataRow>().Single(r => (int)r["RowType"] == 2);
                Assert.Equal(1, Convert.ToInt32(never[1]));
                // As the dashboard passes a double-clicked row.
                chart.DoubleClick(new Data.RowHelper(never), rows.Columns[1].ColumnName);
                // Pending messages run here, so the window the double click opens exists before
                // OpenForms is searched.
                Application.DoEvents();

                Form scanInformation = Application.OpenForms.OfType<ScanInformationForm>().Single();
                TreeListControl tree = Console.Find<TreeListControl>(scanInformation);
                Assert.IsType<NeverScannedNode>(tree.TreeView.SelectedNode);
                Assert.Equal(new[] { "PC-NEVER" }, Console.Texts(tree.ListView));
                scanInformation.Close();
            });
        }

        // The Patch tool's command on a device of the console's network view: its vulnerabilities in a window of its own.
        [Fact]
        public void ShowVulnerabilities_OnADeviceOfTheNetworkView_OpensItsDetectedDefinitions()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "PC-V", "PC-V", "{V}");
            int other = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "PC-OTHER", "PC-OTHER", "{O}");
            // Each definition is detected on a different computer, so the window for PC-V must
            // list MS-TEST-01 but not MS-TEST-02.
            foreach (object[] detected in new[] { new object[] { "MS-TEST-01", pc }, new object[] { "MS-TEST-02", other } })
            {
                int vul = Console.Db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Severity", "Type", "Status" }, detected[0], "INTL", "Test definition", 1, 0, 1);
                Console.Db.ExecuteInsert("CVDetected", new[] { "Computer_Idn", "Vulnerability_Idn", "DateDetected" }, detected[1], vul, DateTime.Now);
            }
            Console.Run(main =>
            {
                FormMain.GetTool("PatchForm");
                TreeListControl network = main.NetworkView;
                // The network view's first tree node is selected so that its list holds the
                // computers; PC-V's row is then chosen as the command's target.
                network.TreeView.SelectedNode = (TreeListNode)network.TreeView.Nodes[0];
                Console.SelectRow(network.ListView, "PC-V");
                // The command is looked up by its localized menu text, the same string the menu
                // shows.
                network.ExecuteCommand(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.ShowVulnerabilities"));
                Application.DoEvents();

                Form window = Application.OpenForms.OfType<SingleComputerVulnerabilitiesForm>().Single();
                // The window's lists are read together, whichever controls hold them, and between
                // them they must show only PC-V's definition.
                Assert.Equal(new[] { "MS-TEST-01" }, AllLists(window).SelectMany(Console.Texts));
                window.Close();
            });
        }

        // After a download of patch files (another tool's, or the Patch tool's own), the Patch tool's selected definitions
        // show their files as downloaded (PatchForm.RefreshDownloadedStateForSelectedVulsInUI); with no definition selected
        // it leaves the refresh to its caller.
        [Fact]
        public void RefreshDownloadedStateForSelectedVuls_ShowsTheSelectedDefinitionsDownloaded_ElseLeavesItToTheCaller()
        {
            Console.NewDatabase();
            // The download folder has a random name under the temp path, which keeps each run's
            // files apart; it is deleted after Console.Run returns.
            string patches = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "patches-" + Guid.NewGuid().ToString("N"))).FullName;
            Data.PatchSettings.SetStringValue("PatchDownloadPath", patches);
            int definition = Console.Db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Severity", "Type", "Status" }, "MS-DL-01", "INTL", "Download definition", 1, 0, 1);
            // The definition has one enabled patch whose UniqueFilename is fix1.exe. Writing that
            // file into the download folder later is what turns its state to downloaded.
            Console.Db.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "State" }, definition, "Fix 1", "fix1.exe", "http://127.0.0.1:1/fix1.exe", (int)PatchBiz.Patch.States.ENABLED);
            Console.Run(main =>
            {
                var tool = (PatchForm)FormMain.GetTool("PatchForm");
                Application.DoEvents();
                tool.TreeView.SelectedNode = (TreeListNode)tool.TreeView.Nodes[0].Nodes[0];
                Application.DoEvents();
                // No list row is selected yet, so false is expected here.
                Assert.False(PatchForm.RefreshDownloadedStateForSelectedVulsInUI());

                Console.SelectRow(tool.ListView, "Download definition");
                // The list item's TreeNode is the Vulnerability behind the row, so its
                // DownloadedAsString can be read both before and after the file appears.
                var row = (PatchBiz.Vulnerability)((WinConsoleListViewItem)tool.ListView.Items[0]).TreeNode;
                Assert.Equal("ColumnValue.No", row.DownloadedAsString);
                System.IO.File.WriteAllText(System.IO.Path.Combine(patches, "fix1.exe"), "fix");
                // Once fix1.exe exists in the folder, the call refreshes the selected definition
                // and returns true, and the same object then reports Yes.
                Assert.True(PatchForm.RefreshDownloadedStateForSelectedVulsInUI());
                Assert.Equal("ColumnValue.Yes", row.DownloadedAsString);
            });
            System.IO.Directory.Delete(patches, true);
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each ListView and then searching inside it
        /// as well, so nested lists are found at any depth.
        /// </summary>
        static System.Collections.Generic.IEnumerable<ListView> AllLists(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is ListView)
                    yield return (ListView)child;
                foreach (ListView list in AllLists(child))
                    yield return list;
            }
        }
    }
}
