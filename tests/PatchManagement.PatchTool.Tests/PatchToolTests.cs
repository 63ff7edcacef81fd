/*
 * Opens the patch tool over three seeded definitions, two enabled and one disabled. It checks
 * which ones the Enabled and Disabled folders under All list, then narrows the list to one type
 * with the types drop-down. A fourth definition is added afterwards to show that Refresh queries
 * the core again. The list shows each ID followed by title.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class PatchToolTests : ConsoleTest
    {
        // The tool opens from the console's Tools menu; its tree lists the core's definitions per folder, the
        // type selector narrows them and Refresh queries the core again.
        [Fact]
        public void OpeningTheTool_BuildsTheDefinitionsTreeFromTheCore_TypeSelectorAndRefreshRequery()
        {
            AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Disabled);
            AddDefinition("KB-3", VulnerabilityType.UPDATE, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            PatchForm tool = OpenPatchTool();

            Assert.Same(tool, Main.ActiveTool);
            TreeNode root = tool.TreeView.Nodes[0];
            string all = PatchResources.GetString("VulnerabilityGroup.All");
            Select(tool, all, PatchResources.GetString("VulnerabilityGroup.Enabled"));
            Assert.Equal(new[] { "CVE-1 title", "KB-3 title" }, ListTexts(tool));
            Select(tool, all, PatchResources.GetString("VulnerabilityGroup.Disabled"));
            Assert.Equal(new[] { "CVE-2 title" }, ListTexts(tool));

            // The UPDATE filter item is found by its Tag, not its text. DoEvents lets the change
            // take effect before the folder is selected again.
            Field<ToolStripDropDownItem>(tool, "buttonTypes").DropDownItems.Cast<ToolStripItem>().Single(i => (VulnerabilityType)i.Tag == VulnerabilityType.UPDATE).PerformClick();
            Application.DoEvents();
            Select(tool, all, PatchResources.GetString("VulnerabilityGroup.Enabled"));
            Assert.Equal(new[] { "KB-3 title" }, ListTexts(tool));

            // KB-4 is added after the tool has loaded, so only Refresh can bring it in. The filter
            // is still on UPDATE, which keeps CVE-1 out.
            AddDefinition("KB-4", VulnerabilityType.UPDATE, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            ToolItem(tool, "RefreshBtn2").PerformClick();
            Application.DoEvents();
            Assert.Equal(new[] { "KB-3 title", "KB-4 title" }, ListTexts(tool));
        }
    }
}
