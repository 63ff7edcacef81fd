using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class SettingsTests : ConsoleTest
    {
        // Configure > Rollup core settings keeps where the scan results are forwarded (the rollup core's HTTP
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
    
        // Configure > Agent settings opens the console's security configurations tool (its agent settings).
        [Fact]
        public void AgentSettings_OpensTheSecurityConfigurationsTool()
        {
            PatchForm tool = OpenPatchTool();
            ToolItem(tool, "toolStripMenuItemAgentSettings").PerformClick();
            Application.DoEvents();

            Assert.IsType<Tools.SecurityConfig.SecurityConfigForm>(Main.ActiveTool);
        }

        // Configure > Permissions keeps the definition-group rights asked of editors and importers;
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

        // Configure > Definition group settings lists the core's definition rules;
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

        // Definition group settings > Edit: a scan status changed, the summary shown again (its tab chosen), then
        // Cancel keeps the rule as it was; Edit shows its saved status again.
        [Fact]
        public void DefinitionGroupSettings_EditCancelledAfterTheSummaryShowsAgain_KeepsTheRule()
        {
            new DefinitionFilter { Type = Data.VulnerabilityType.VULNERABILITY, CompareValue = "Browser", TargetStatus = Vulnerability.Statuses.Enabled }.Save();
            PatchForm tool = OpenPatchTool();
            Vulnerability.Statuses shown = Vulnerability.Statuses.All;
            WhenShown<StatusAndGroupsForm>(groups =>
            {
                Field<ListView>(groups, "listViewFilters").Items[0].Selected = true;
                WhenShown<DefinitionFilterForm>(rule =>
                {
                    TabControl tabs = Field<TabControl>(rule, "tabControl1");
                    tabs.SelectedTab = Field<TabPage>(rule, "tabScan");
                    ScanStatusPanel.To_cbStatus(Field<ScanStatusPanel>(rule, "scanStatusPanel1").cbStatus, Vulnerability.Statuses.Disabled);
                    tabs.SelectedTab = Field<TabPage>(rule, "tabFilter");
                    Application.DoEvents();
                    Field<Button>(rule, "buttonCancel").PerformClick();
                });
                Field<Button>(groups, "buttonEdit").PerformClick();
                WhenShown<DefinitionFilterForm>(rule =>
                {
                    shown = ScanStatusPanel.From_cbStatus(Field<ScanStatusPanel>(rule, "scanStatusPanel1").cbStatus);
                    Field<Button>(rule, "buttonCancel").PerformClick();
                });
                Field<Button>(groups, "buttonEdit").PerformClick();
                groups.DialogResult = DialogResult.Cancel;
            });
            ToolItem(tool, "definitionGroupSettingsToolStripMenuItem").PerformClick();

            Assert.Equal(Vulnerability.Statuses.Enabled, shown);
        }

        // Configure > Alert settings turns off the security activity alert the console shows the
        // user at sign-in.
        [Fact]
        public void AlertSettings_TurnOffTheUsersSignInAlert()
        {
            PatchForm tool = OpenPatchTool();
            WhenShown<Database.AlertSettings>(settings =>
            {
                All(settings).OfType<CheckBox>().Single().Checked = false;
                settings.AcceptButton.PerformClick();
            });
            ToolItem(tool, "alertSettingsToolStripMenuItem").PerformClick();

            Assert.False(GlobalBiz.GetShowAlertAtLogin(WinConsole.Global.MainForm.User.QualifiedName));
        }

        // With the patch history a month old, the tool warns (its reminder's tick)
        // that history is not gathered, over the core's trend tasks (the message's text is the string table's, absent
        // here); "don't remind me" turns the warning off.
        [Fact]
        public void GatherHistoryWarning_ShowsWhenHistoryIsOldAndCanBeTurnedOff()
        {
            Core.ExecuteInsert("PatchHistory", new[] { "Patch", "ActionDate" }, "fix9.exe", DateTime.Now.AddDays(-30));
            PatchBiz.Tasks.TaskHelper.CreateVaMinerTask("Monthly history", "/trend=30");
            PatchForm tool = OpenPatchTool();
            string message = null;
            // The warning is shown from its timer's tick: a timer of the test answers it.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                WarnIfGatherHistoryNotScheduledForm warning = Application.OpenForms.OfType<WarnIfGatherHistoryNotScheduledForm>().FirstOrDefault(f => f.Visible);
                if (warning == null)
                    return;
                answer.Stop();
                message = Field<TextBox>(warning, "labelTimeSinceUpdate").Text;
                Field<CheckBox>(warning, "checkBoxDontRemindMe").Checked = true;
                warning.DialogResult = Field<Button>(warning, "buttonWarnLater").DialogResult;
            };
            answer.Start();
            WarnIfGatherHistoryNotScheduledForm.ShowNowForUnitTest(true);
            try
            {
                RunUntil(() => message != null && !Application.OpenForms.OfType<WarnIfGatherHistoryNotScheduledForm>().Any(f => f.Visible), "the gather history warning", 15);
            }
            finally
            {
                answer.Dispose();
                WarnIfGatherHistoryNotScheduledForm.ShowNowForUnitTest(false);
            }

            Assert.NotNull(message);
            Assert.Equal(0, GlobalBiz.ShouldWarnForOldGatherHistoryData);
        }
    }
}
