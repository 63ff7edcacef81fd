using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class AgentBehaviorTests : ConsoleTest
    {
        // Issue 32, item 1: New in Manage agent behaviours opens a scan-and-repair behaviour's sheet with its pages (the
        // panel list of the tool's resources); OK saves what the pages hold, and Edit reopens it with them.
        [Fact]
        public void NewScanAndRepairBehavior_SheetHasItsPages_SavesAndReopens()
        {
            PatchForm tool = OpenPatchTool();
            int pages = 0;
            string reopened = null;
            bool scanCustomDefinitions = false;
            WhenShown<ManageAgentBehaviors>(manager =>
            {
                WhenShown<AgentBehaviorForm>(sheet =>
                {
                    pages = sheet.ControlHash.Count;
                    Field<ConfigurationName>(Page<GeneralSettingsPanel>(sheet), "configurationName").BehaviorName = "Nightly";
                    Field<CheckBox>(Page<ScanSettingsPanel>(sheet), "checkBoxScanUserDefined").Checked = true;
                    sheet.okButton.PerformClick();
                });
                Click(Field<Button>(manager, "btnInsert"));
                ListView list = Field<ListView>(manager, "behaviorsList");
                list.Items[0].Selected = true;
                WhenShown<AgentBehaviorForm>(sheet =>
                {
                    reopened = Field<ConfigurationName>(Page<GeneralSettingsPanel>(sheet), "configurationName").BehaviorName;
                    scanCustomDefinitions = Field<CheckBox>(Page<ScanSettingsPanel>(sheet), "checkBoxScanUserDefined").Checked;
                    sheet.cancelButton.PerformClick();
                });
                Click(Field<Button>(manager, "btnEdit"));
                manager.Close();
            });
            tool.ManageBehaviors(0);

            Assert.Equal(23, pages);
            Assert.Equal("Nightly", reopened);
            Assert.True(scanCustomDefinitions);
        }

        static T Page<T>(AgentBehaviorForm sheet)
        {
            return sheet.ControlHash.Values.OfType<T>().Single();
        }
    }
}
