using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Filters;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class FilterTests : ConsoleTest
    {
        /// <summary>Opens Manage filters from the tool's filter selector and makes a new filter of the severities in the dialog;
        /// whether the filter dialog took it (else it stayed open and was cancelled).</summary>
        static bool NewSeverityFilter(PatchForm tool, string name, params Vulnerability.SeverityEnum[] severities)
        {
            bool stayedOpen = false;
            WhenShown<ManageFiltersForm>(manage =>
            {
                WhenShown<EditFilterForm>(edit =>
                {
                    Field<TextBox>(edit, "textBoxFilterName").Text = name;
                    Field<CheckBox>(edit, "checkBoxFilterSeverity").Checked = true;
                    foreach (TreeNode node in Field<TreeView>(edit, "severityList").Nodes)
                        node.Checked = severities.Contains((Vulnerability.SeverityEnum)(int)node.Tag);
                    Field<Button>(edit, "btnOK").PerformClick();
                    stayedOpen = edit.DialogResult == DialogResult.None;
                    if (stayedOpen)
                        Field<Button>(edit, "btnCancel").PerformClick();
                });
                Field<Button>(manage, "buttonNew").PerformClick();
                Field<Button>(manage, "buttonOK").PerformClick();
            });
            Field<ToolStripDropDownItem>(tool, "buttonFilters").DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            return !stayedOpen;
        }

        // A filter made through Manage filters becomes the tool's filter: the definitions folders list only the
        // definitions of its severities.
        [Fact]
        public void ANewSeverityFilter_KeepsTheFoldersToItsSeverities()
        {
            AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-3", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            PatchForm tool = OpenPatchTool();

            Assert.True(NewSeverityFilter(tool, "Urgent", Vulnerability.SeverityEnum.Critical, Vulnerability.SeverityEnum.High));

            Assert.Equal("Urgent", ViewFilter.Load(GlobalBiz.CurrentFilterIdn).Name);
            Select(tool, PatchResources.GetString("VulnerabilityGroup.All"), PatchResources.GetString("VulnerabilityGroup.Enabled"));
            Assert.Equal(new[] { "CVE-1 title", "CVE-3 title" }, ListTexts(tool));
        }

        // The filter editor refuses a severity filter with no severity checked (it says so and stays open), and saves nothing.
        [Fact]
        public void ASeverityFilterWithNoSeverityChecked_IsRefused()
        {
            PatchForm tool = OpenPatchTool();
            AnswerMessageBox(DialogResult.OK);

            Assert.False(NewSeverityFilter(tool, "Nothing"));

            Assert.Equal(0, Core.ExecuteScalar("SELECT COUNT(*) FROM ViewFilter"));
        }
    }
}
