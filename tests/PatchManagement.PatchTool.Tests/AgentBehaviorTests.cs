/*
 * Drives the Patch and Compliance tool's agent-behaviour manager, its custom variables editor and
 * the group picker through the console that ConsoleTest starts. Each test registers its WhenShown
 * handlers before the call that opens a modal dialog. ShowDialog blocks, and the handlers run only
 * from Application.Idle inside that dialog's loop. Each handler fires once and may register the
 * next one. The finally blocks hide the manager so the blocking call returns even when an
 * assertion inside throws, and results are copied into locals and asserted only afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class AgentBehaviorTests : ConsoleTest
    {
        // New in Manage agent behaviours opens a scan-and-repair behaviour's sheet with its pages (the
        // panel list of the tool's resources); OK saves what the pages hold, and Edit reopens it with them.
        [Fact]
        public void NewScanAndRepairBehavior_SheetHasItsPages_SavesAndReopens()
        {
            PatchForm tool = OpenPatchTool();
            // Filled in by the sheet handlers and checked only once ManageBehaviors(0) has
            // returned.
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
                    // A sheet that fails to save is ended, so that no dialog outlives the test.
                    try { sheet.okButton.PerformClick(); } finally { if (sheet.DialogResult == DialogResult.None) sheet.Hide(); }
                });
                try
                {
                    Click(Field<Button>(manager, "btnInsert"));
                    // Selected so that Edit has a behaviour to open; the first row is taken to be
                    // the one just saved.
                    Field<ListView>(manager, "behaviorsList").Items[0].Selected = true;
                    // Registered only after the New sheet has closed, so this handler answers the
                    // sheet that Edit opens and not the first one.
                    WhenShown<AgentBehaviorForm>(sheet =>
                    {
                        reopened = Field<ConfigurationName>(Page<GeneralSettingsPanel>(sheet), "configurationName").BehaviorName;
                        scanCustomDefinitions = Field<CheckBox>(Page<ScanSettingsPanel>(sheet), "checkBoxScanUserDefined").Checked;
                        sheet.cancelButton.PerformClick();
                    });
                    Click(Field<Button>(manager, "btnEdit"));
                }
                finally { manager.Hide(); }
            });
            // Opens the manager modally; all the handlers above run inside this call.
            tool.ManageBehaviors(0);

            Assert.Equal(23, pages);
            Assert.Equal("Nightly", reopened);
            Assert.True(scanCustomDefinitions);
        }

        // The tool's custom variables management (ManageBehaviors(2), as the security tool's Custom
        // variables menu opens it): New opens the custom variables editor on the definitions' editable custom variables.
        [Fact]
        public void ManageCustomVariables_NewOpensTheEditorOnTheDefinitionsCustomVariables()
        {
            VulnerabilityXML definition = new VulnerabilityXML(new VulnerabilityInfo("MY-4", "INTL")) { Title = "In-house agent", Type = VulnerabilityType.CUSTOM, Status = Vulnerability.Statuses.Enabled };
            PatchBiz.Patch rule = new PatchBiz.Patch { Name = "Agent rule", UniqueFilename = "agent.exe" };
            rule.CustomVariables.Add(new CustomVariableXML { Name = "InstallFolder", Value = "C:\\Agent" });
            definition.AssociatedPatches = new System.Collections.ArrayList { new PatchXML(rule) };
            // The definition and its rule's custom variable must be in the database before the
            // tool opens, since the editor is expected to list that variable.
            Assert.True(definition.SaveToDB(-1, null));
            PatchForm tool = OpenPatchTool();
            string[] variables = null;
            WhenShown<ManageAgentBehaviors>(manager =>
            {
                WhenShown<EditCustomVariablesForm>(editor =>
                {
                    var list = Field<GlacialComponents.Controls.GlacialListView.GlacialListView>(editor, "glacialListViewCustomVar");
                    // Only the first column of each row, the variable's name, is compared.
                    variables = Enumerable.Range(0, list.Items.Count).Select(i => list.Items[i].SubItems[0].Text).ToArray();
                    editor.Close();
                });
                try { Click(Field<Button>(manager, "btnInsert")); } finally { manager.Hide(); }
            });
            tool.ManageBehaviors(2);

            Assert.Equal(new[] { "InstallFolder" }, variables);
        }

        // The scan settings page's group picker shows the user's groups under their root and the public
        // root's read-only groups only under the predefined-groups folder, which cannot be picked; opening it adds no roots.
        [Fact]
        public void GroupPicker_ShowsTheGroupsUnderTheirRoots_ReadOnlyOnesUnderThePredefinedFolder_AndAddsNoRoots()
        {
            OpenPatchTool();
            ((CustomVulnerabilityGroup)CustomVulnerabilityGroup.GetRoot()).NewGroup("Browsers").NewGroup("Chrome");
            ECustomGroup.GetRoot(GroupMemberType.Vulnerability, 1).NewGroup("Vendor baseline");
            // Marked read-only directly in the table, matching the group by its name.
            Core.ExecuteNonQueryP("update CustomGroup set ReadOnly = 1 where Name = ?", "Vendor baseline");
            new GroupPicker(0, true).Dispose();   // as ScanSettingsPanel.bGroupPicker_Click opens it
            // The count is taken after one opening, so the final check is that a further opening
            // leaves the number of CustomGroup rows unchanged.
            int rows = Core.ExecuteScalarP("select count(*) from CustomGroup", 0, new object[0]);
            using (var picker = new GroupPicker(0, true))
            {
                TreeView tree = Field<TreeView>(picker, "treeViewCustomGroups");
                // The first top node is the user's root; Browsers must be its only child, with
                // Chrome below it.
                TreeNode mine = tree.Nodes[0];
                Assert.Equal("Browsers", mine.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("Chrome", mine.Nodes[0].Nodes[0].Text);
                TreeNode predefined = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("PredefinedGroupsNode"));
                Assert.Equal(new[] { "Vendor baseline" }, predefined.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // No top node other than the predefined folder may hold the read-only group as a
                // direct child.
                Assert.DoesNotContain(tree.Nodes.Cast<TreeNode>().Where(n => n != predefined).SelectMany(n => n.Nodes.Cast<TreeNode>()), n => n.Text == "Vendor baseline");
                // Shown first so that the tree has a window handle; without one, setting
                // SelectedNode raises no selection events, and the OK button would be checked
                // before the picker reacts to the selection.
                picker.Show();
                tree.SelectedNode = predefined;
                Assert.False(Field<Button>(picker, "buttonOk").Enabled);
            }
            Assert.Equal(rows, Core.ExecuteScalarP("select count(*) from CustomGroup", 0, new object[0]));
        }

        /// <summary>
        /// Finds the sheet's single page of type T; Single throws when the sheet has none or
        /// several, which fails the test.
        /// </summary>
        static T Page<T>(AgentBehaviorForm sheet)
        {
            return sheet.ControlHash.Values.OfType<T>().Single();
        }
    }
}
