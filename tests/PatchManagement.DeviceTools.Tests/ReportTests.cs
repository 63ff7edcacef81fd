/*
 * Seeds one device with one of two enabled critical definitions detected and opens Show
 * vulnerabilities for it. It then runs View as report on the detected-definitions node with no
 * list row selected. The report is an HTML file in the temp folder, named after the node text with
 * invalid file-name characters turned into underscores, so the test deletes it both before and
 * after reading it. The report's header cell must carry the list's first column title, and only
 * the detected definition may appear.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceTools.Tests
{
    public class ReportTests : DeviceTest
    {
        // View as report on a device's detected definitions (Show vulnerabilities window) gives the detection
        // report through the reporting service: the listed definitions under the list's column titles.
        [Fact]
        public void ADevicesDetectedDefinitions_ViewAsReport_GivesTheDetectionReport()
        {
            int pc = AddComputer("PC1");
            int found = AddDefinition("CVE-2026-0001", VulnerabilityType.Vulnerability, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-2026-0002", VulnerabilityType.Vulnerability, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            // Only found gets a detection row; the second definition exists so that its absence
            // shows the report is limited to detections.
            Core.ExecuteInsert("CVDetected", new[] { "Computer_Idn", "Vulnerability_Idn", "DateDetected" }, pc, found, DateTime.Now);
            OpenPatchTool();
            SelectDevices("PC1").ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.ShowVulnerabilities"));
            Application.DoEvents();

            SingleComputerVulnerabilitiesForm window = Application.OpenForms.OfType<SingleComputerVulnerabilitiesForm>().Single();
            TreeListControl tree = All(window).OfType<TreeListControl>().First();
            TreeListNode detected = tree.TreeView.Nodes.OfType<ComputerVulnerabilitiesNode>().Single(n => n._nodeType == Vulnerability.ComputerVulnerabilityType.Nodes);
            tree.TreeView.SelectedNode = detected;
            Application.DoEvents();
            // Split on invalid characters and join with "_"; a node text "a/b" gives "a_b.html".
            string report = Path.Combine(Path.GetTempPath(), string.Join("_", detected.Text.Split(Path.GetInvalidFileNameChars())) + ".html");
            File.Delete(report);
            // Read while the window is open; the header cell is HTML-encoded, so the title is
            // compared in encoded form.
            string firstColumn = tree.ListView.Columns[0].Text;
            // The node's own menu (right-click on the tree node): no row of the list selected.
            tree.ListView.SelectedIndices.Clear();
            tree.ExecuteCommand("MenuItem.ViewAsReport");
            window.Close();

            // The file is read only after the window has closed.
            string html = File.ReadAllText(report);
            File.Delete(report);
            Assert.Contains("<th>" + System.Net.WebUtility.HtmlEncode(firstColumn) + "</th>", html);
            Assert.Contains("CVE-2026-0001", html);
            Assert.DoesNotContain("CVE-2026-0002", html);
        }
    }
}
