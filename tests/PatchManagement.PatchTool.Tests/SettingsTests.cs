using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class SettingsTests : ConsoleTest
    {
        // Job 14: Configure > Rollup core settings keeps where the scan results are forwarded (the rollup core's HTTP
        // put address, made from its name) and how often autofix retries.
        [Fact]
        public void RollupCoreSettings_KeepTheRollupAddressAndAutofixRetries()
        {
            PatchForm tool = OpenPatchTool();
            WhenShown<RollupCoreSettings>(settings =>
            {
                Field<CheckBox>(settings, "checkBoxSendToRollup").Checked = true;
                Field<CheckBox>(settings, "checkBoxAllowHttpPut").Checked = true;
                Field<TextBox>(settings, "textBoxRollupCoreName").Text = "rollup1";
                Field<RadioButton>(settings, "rbRetryCount").Checked = true;
                Field<NumericUpDown>(settings, "numTries").Value = 3;
                Field<Button>(settings, "okButton").PerformClick();
            });
            ToolItem(tool, "menuItemRollupCoreSettings").PerformClick();

            Assert.Equal("https://rollup1/incomingdata/postcgi.exe?prefix=vulscanresults\\", Data.PatchSettings.GetStringValue("RollupURL"));
            Assert.Equal(3, GlobalBiz.GetMaxAutofixTries());
        }
    
        // Job 13: Configure > Agent settings opens the console's security configurations tool (its agent settings).
        [Fact]
        public void AgentSettings_OpensTheSecurityConfigurationsTool()
        {
            PatchForm tool = OpenPatchTool();
            ToolItem(tool, "toolStripMenuItemAgentSettings").PerformClick();
            Application.DoEvents();

            Assert.IsType<Tools.SecurityConfig.SecurityConfigForm>(Main.ActiveTool);
        }

        // Job 14 (permissions): Configure > Permissions keeps the definition-group rights asked of editors and importers;
        // the dialog opened again shows them.
        [Fact]
        public void Permissions_KeepTheDefinitionGroupRightsAndShowThemAgain()
        {
            PatchForm tool = OpenPatchTool();
            WhenShown<Permissions>(permissions =>
            {
                Field<CheckBox>(permissions, "checkBoxRequireEditPublic").Checked = true;
                Field<CheckBox>(permissions, "checkBoxRequirePublicToImport").Checked = true;
                permissions.okButton_Click(null, EventArgs.Empty);
            });
            ToolItem(tool, "permissionsToolStripMenuItem").PerformClick();

            Assert.True(GlobalBiz.RequireEditPublicToEditDefinitions_forceReload);
            bool[] shown = null;
            WhenShown<Permissions>(permissions =>
            {
                shown = new[] { Field<CheckBox>(permissions, "checkBoxRequireEditPublic").Checked, Field<CheckBox>(permissions, "checkBoxRequirePublicToImport").Checked };
                permissions.DialogResult = DialogResult.Cancel;
            });
            ToolItem(tool, "permissionsToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { true, true }, shown);
        }

        // Job 14 (status and group settings): Configure > Definition group settings lists the core's definition rules;
        // Delete (confirmed) removes the one selected from the core.
        [Fact]
        public void DefinitionGroupSettings_ListTheRulesAndDeleteOne()
        {
            new DefinitionFilter { Type = Data.VulnerabilityType.VULNERABILITY, CompareValue = "Browser", TargetStatus = Vulnerability.Statuses.Enabled }.Save();
            PatchForm tool = OpenPatchTool();
            int listed = 0;
            WhenShown<StatusAndGroupsForm>(groups =>
            {
                ListView rules = Field<ListView>(groups, "listViewFilters");
                listed = rules.Items.Count;
                rules.Items[0].Selected = true;
                AnswerMessageBox(DialogResult.Yes);
                Field<Button>(groups, "buttonDelete").PerformClick();
                groups.DialogResult = DialogResult.Cancel;
            });
            ToolItem(tool, "definitionGroupSettingsToolStripMenuItem").PerformClick();

            Assert.Equal(1, listed);
            Assert.Empty(DefinitionFilter.GetDefinitionFilters());
        }
    }
}
