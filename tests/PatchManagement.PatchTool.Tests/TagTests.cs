/*
 * Creates a tag through the patch tool's New button while the Tags folder is selected, and checks
 * the tag row it saves. It then checks that an existing tag's folder lists only the definitions
 * linked to it in VulToTag. The dialog handler is set up before the click, and the Tags node is
 * expanded before a tag folder is selected.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tags;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class TagTests : ConsoleTest
    {
        // With the Tags folder selected the tool's New button makes a tag; a tag's folder lists the definitions
        // tagged with it.
        [Fact]
        public void NewTag_IsSaved_ATagsFolderListsItsDefinitions()
        {
            int tagged = AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            // Only CVE-1 is linked to the "browser" tag, so the browser folder must list it and
            // not CVE-2.
            int browser = Core.ExecuteInsert("VulTag", new[] { "Name" }, "browser");
            Core.ExecuteNonQueryP("INSERT INTO VulToTag (Vulnerability_Idn, VulTag_Idn) VALUES (?, ?)", tagged, browser);
            PatchForm tool = OpenPatchTool();
            TreeNode tags = Select(tool, PatchResources.GetString("TagsRootNode"));

            // The handler is registered before the click so it is ready when the edit dialog
            // opens; it names the new tag "office" and confirms.
            WhenShown<EditTagForm>(edit =>
            {
                Field<TextBox>(edit, "textBoxName").Text = "office";
                Field<Button>(edit, "buttonOK").PerformClick();
            });
            // With the Tags folder selected, this toolbar button creates a tag rather than a
            // definition.
            ToolItem(tool, "toolBarButtonNewVulnerability2").PerformClick();

            // Exactly one "office" row proves that the dialog's OK saved the tag once.
            Assert.Equal(1, Core.ExecuteScalarP("SELECT COUNT(*) FROM VulTag WHERE Name = ?", 0, new object[] { "office" }));
            // Expanding the Tags node lets its child tag folders be reached by name.
            tags.Expand();
            Select(tool, PatchResources.GetString("TagsRootNode"), "browser");
            // The folder shows the definition's title, not its id.
            Assert.Equal(new[] { "CVE-1 title" }, ListTexts(tool));
        }
    }
}
