/*
 * Exercises the Patch tool's device commands from the console's network view. SelectDevice selects
 * the first network node, then the list rows whose text matches the given names. Commands reads
 * the DeviceCommand rows queued for a device as "type arguments" strings. The tests check four
 * things: Scan now queues a vulnerability scan; AV scan now stays disabled until a licence is
 * granted; View as report over two devices groups rows by device and names each; and the install
 * history lists only the selected device's entries.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Utility;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class ComputerCommandTests : ConsoleTest
    {
        static string Menu(string key)
        {
            return PatchResources.GetMenuString(key);
        }

        /// <summary>Selects the devices in the console's network view.</summary>
        TreeListControl SelectDevice(params string[] names)
        {
            TreeListControl network = Main.NetworkView;
            // Selecting the first root node fills the list with devices; DoEvents lets that
            // refresh run before rows are picked.
            network.TreeView.SelectedNode = (TreeListNode)network.TreeView.Nodes[0];
            Application.DoEvents();
            // Clearing first keeps rows selected earlier out of the selection.
            network.ListView.SelectedIndices.Clear();
            // Rows match on the item's text exactly; names that match no item select nothing.
            foreach (int row in Enumerable.Range(0, network.ListView.Items.Count).Where(i => names.Contains(network.ListView.Items[i].Text)))
                network.ListView.SelectedIndices.Add(row);
            Application.DoEvents();
            return network;
        }

        string[] Commands(int computer)
        {
            // A row with CommandType VulnerabilityScan and empty Arguments gives
            // "VulnerabilityScan " with a trailing space.
            return Core.ExecuteDataTableP("SELECT CommandType, Arguments FROM DeviceCommand WHERE Computer_Idn = ?", computer).Rows
                .Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]).ToArray();
        }

        // The Patch tool's commands on the console's devices: Scan now is sent to the device's agent; AV scan now
        // stays refused until a licence grants the antivirus, then sends the full scan chosen.
        [Fact]
        public void ScanNowIsSentToTheDevice_AVScanNowOnlyOnceTheAntivirusIsLicensed()
        {
            int pc = AddComputer("PC1");
            // The AntiVirus row gives the device an antivirus product, so the licence is what
            // decides whether AV scan now is enabled.
            Core.ExecuteInsert("AntiVirus", new[] { "Computer_Idn", "ProductName" }, pc, "CyviVia Antivirus");
            OpenPatchTool();
            TreeListControl network = SelectDevice("PC1");

            // The handler accepts the dialog with OK before the command runs.
            WhenShown<VulnerabilityScanNow>(form => form.DialogResult = DialogResult.OK);
            network.ExecuteCommand(Menu("PatchMenuItem.ScanNow"));
            // Only the part before the first space, the command type, is compared.
            Assert.Equal(new[] { ShutdownReboot.CommandType.VulnerabilityScan.ToString() }, Commands(pc).Select(c => c.Split(' ')[0]));

            // No licence has been granted yet, so the context menu item must be disabled.
            Assert.False(network.IsMenuItemEnabled(network.PopupContextMenu(), Menu("PatchMenuItem.AVScanNow")));
            LicenseManager licences = new LicenseManager();
            licences.GrantForTest("CyviViaAV");
            // The manager holding the grant is installed globally before the command is used
            // again.
            GlobalBiz.SetLicenseManager(licences);
            WhenShown<AVScanNow>(form =>
            {
                // Choosing full scan shows up as /AVScheduledScanType=1 in the queued arguments.
                Field<RadioButton>(form, "radioButtonFullScan").Checked = true;
                Field<Button>(form, "buttonOk").PerformClick();
            });
            network.ExecuteCommand(Menu("PatchMenuItem.AVScanNow"));

            string avScan = Commands(pc).Single(c => c.StartsWith("CyviViaAVScanNow"));
            Assert.Contains("/AVScheduledScanType=1", avScan);
        }
    
        // View as report on the detected definitions of two devices (Show vulnerabilities) hands the
        // report each row with the device that detected it, grouped by device.
        [Fact]
        public void DetectedDefinitionsOfTwoDevices_ViewAsReport_NamesTheDetectingDeviceOfEachRow()
        {
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2");
            // The detections are inserted in reverse device order (CVE-2 on PC2 first), so the
            // report's order must come from grouping by device, not from insertion.
            Core.ExecuteInsert("CVDetected", new[] { "Computer_Idn", "Vulnerability_Idn", "DateDetected" }, pc2,
                AddDefinition("CVE-2", VulnerabilityType.Vulnerability, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled), DateTime.Now);
            Core.ExecuteInsert("CVDetected", new[] { "Computer_Idn", "Vulnerability_Idn", "DateDetected" }, pc1,
                AddDefinition("CVE-1", VulnerabilityType.Vulnerability, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled), DateTime.Now);
            OpenPatchTool();
            SelectDevice("PC1", "PC2").ExecuteCommand(Menu("PatchMenuItem.ShowVulnerabilities"));
            Application.DoEvents();

            // With two devices selected the window may be either form type; exactly one of them
            // must be open.
            Form window = Application.OpenForms.OfType<Form>().Single(f => f is SingleComputerVulnerabilitiesForm || f is ComputerVulnerabilitiesForm);
            TreeListControl tree = All(window).OfType<TreeListControl>().First();
            TreeListNode detected = tree.TreeView.Nodes.OfType<ComputerVulnerabilitiesNode>().Single(n => n._nodeType == Vulnerability.ComputerVulnerabilityType.Nodes);
            tree.TreeView.SelectedNode = detected;
            Application.DoEvents();
            // Same naming as the report file: invalid characters become underscores, in the temp
            // folder.
            string report = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Join("_", detected.Text.Split(System.IO.Path.GetInvalidFileNameChars())) + ".html");
            tree.ExecuteCommand("MenuItem.ViewAsReport");
            window.Close();

            string html = System.IO.File.ReadAllText(report);
            System.IO.File.Delete(report);
            // The device name header closes the header row, so it is the last column.
            Assert.Contains("<th>" + PatchResources.GetString("ColumnHeader.DeviceName") + "</th></tr>", html);
            int first = html.IndexOf("CVE-1"), second = html.IndexOf("CVE-2");
            // IndexOf gives -1 when an id is absent, which first > 0 rules out; CVE-1 (PC1) must
            // come before CVE-2 (PC2).
            Assert.True(first > 0 && second > first, html);
            // The text between the two ids is CVE-1's row, which must end with PC1's cell.
            Assert.Contains("<td>PC1</td></tr>", html.Substring(first, second - first));
            // CVE-2's row is the last one, ending with PC2 just before the table closes.
            Assert.EndsWith("<td>PC2</td></tr></table></body></html>", html);
        }

        // A device's vulnerabilities window (Show vulnerabilities) lists the device's patch install history.
        [Fact]
        public void ADevicesPatchInstallHistory_ListsItsInstalls()
        {
            int pc = AddComputer("PC1"), other = AddComputer("PC2");
            // Both entries are a day old with ActionCode 1 and differ only in device, so a single
            // row shows the list is filtered by the selected device.
            Core.ExecuteInsert("PatchHistory", new[] { "Computer_Idn", "Patch", "ActionCode", "ActionDate" }, pc, "fix1.exe", 1, DateTime.Now.AddDays(-1));
            Core.ExecuteInsert("PatchHistory", new[] { "Computer_Idn", "Patch", "ActionCode", "ActionDate" }, other, "fix2.exe", 1, DateTime.Now.AddDays(-1));
            OpenPatchTool();
            TreeListControl network = SelectDevice("PC1");
            network.ExecuteCommand(Menu("PatchMenuItem.ShowVulnerabilities"));
            Application.DoEvents();

            SingleComputerVulnerabilitiesForm window = Application.OpenForms.OfType<SingleComputerVulnerabilitiesForm>().Single();
            TreeListControl tree = All(window).OfType<TreeListControl>().First();
            tree.TreeView.SelectedNode = tree.TreeView.Nodes.Cast<TreeListNode>().Single(n => n.Text == PatchResources.GetString("Patch.PatchInstallHistory"));
            Application.DoEvents();
            ListView list = tree.ListView;
            // A virtual list reports its row count through VirtualListSize; each row becomes its
            // cell texts joined with "|".
            string[] rows = Enumerable.Range(0, list.VirtualMode ? list.VirtualListSize : list.Items.Count)
                .Select(i => string.Join("|", list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
            window.Close();
            Assert.Single(rows);
            Assert.Contains("fix1.exe", rows[0]);
        }
    }
}
