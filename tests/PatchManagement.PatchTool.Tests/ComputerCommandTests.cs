using System;
using System.Linq;
using System.Windows.Forms;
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

        /// <summary>Selects the device in the console's network view.</summary>
        TreeListControl SelectDevice(string name)
        {
            TreeListControl network = Main.NetworkView;
            network.TreeView.SelectedNode = (TreeListNode)network.TreeView.Nodes[0];
            Application.DoEvents();
            int row = Enumerable.Range(0, network.ListView.Items.Count).Single(i => network.ListView.Items[i].Text == name);
            network.ListView.SelectedIndices.Clear();
            network.ListView.SelectedIndices.Add(row);
            Application.DoEvents();
            return network;
        }

        string[] Commands(int computer)
        {
            return Core.ExecuteDataTableP("SELECT CommandType, Arguments FROM DeviceCommand WHERE Computer_Idn = ?", computer).Rows
                .Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]).ToArray();
        }

        // Job 17: the Patch tool's commands on the console's devices: Scan now is sent to the device's agent; AV scan now
        // stays refused until a licence grants the antivirus, then sends the full scan chosen.
        [Fact]
        public void ScanNowIsSentToTheDevice_AVScanNowOnlyOnceTheAntivirusIsLicensed()
        {
            int pc = AddComputer("PC1");
            Core.ExecuteInsert("AntiVirus", new[] { "Computer_Idn", "ProductName" }, pc, "CyviVia Antivirus");
            OpenPatchTool();
            TreeListControl network = SelectDevice("PC1");

            WhenShown<VulnerabilityScanNow>(form => form.DialogResult = DialogResult.OK);
            network.ExecuteCommand(Menu("PatchMenuItem.ScanNow"));
            Assert.Equal(new[] { ShutdownReboot.CommandType.VulnerabilityScan.ToString() }, Commands(pc).Select(c => c.Split(' ')[0]));

            Assert.False(network.IsMenuItemEnabled(network.PopupContextMenu(), Menu("PatchMenuItem.AVScanNow")));
            LicenseManager licences = new LicenseManager();
            licences.GrantForTest("CyviViaAV");
            GlobalBiz.SetLicenseManager(licences);
            WhenShown<AVScanNow>(form =>
            {
                Field<RadioButton>(form, "radioButtonFullScan").Checked = true;
                Field<Button>(form, "buttonOk").PerformClick();
            });
            network.ExecuteCommand(Menu("PatchMenuItem.AVScanNow"));

            string avScan = Commands(pc).Single(c => c.StartsWith("CyviViaAVScanNow"));
            Assert.Contains("/AVScheduledScanType=1", avScan);
        }
    
        // Job 16: a device's vulnerabilities window (Show vulnerabilities) lists the device's patch install history.
        [Fact]
        public void ADevicesPatchInstallHistory_ListsItsInstalls()
        {
            int pc = AddComputer("PC1"), other = AddComputer("PC2");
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
            string[] rows = Enumerable.Range(0, list.VirtualMode ? list.VirtualListSize : list.Items.Count)
                .Select(i => string.Join("|", list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
            window.Close();
            Assert.Single(rows);
            Assert.Contains("fix1.exe", rows[0]);
        }
    }
}
