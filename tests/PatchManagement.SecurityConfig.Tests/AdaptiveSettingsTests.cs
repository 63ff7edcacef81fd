/*
 * Builds an adaptive settings rule through the rules dialog and its editor, and checks that it is
 * stored and reads back as it was set. A trigger is saved first so the editor has one to offer.
 * Dialogs.Answer then handles each dialog as it opens, in order: the rules manager, the editor
 * opened by New, and the editor opened again by Edit.
 */
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class AdaptiveSettingsTests
    {
        // Common settings > Triggers: a new rule for a stored location trigger, saved from its editor, lists in
        // the rules dialog and opens again with its name, trigger and lock-on-activation option.
        [Fact]
        public void LocationRule_SavedFromItsEditor_ReopensWithWhatWasSet()
        {
            using (Console console = new Console())
            {
                AdaptiveSettingsTrigger trigger = new AdaptiveSettingsTrigger { DisplayName = "Office network", StartIP = "10.0.0.1", EndIP = "10.0.0.254" };
                Assert.True(trigger.SaveToDB());
                ListBox rules = null;

                Dialogs.Answer(() => console.Click("triggersToolStripMenuItem"), manager =>
                {
                    rules = Assert.IsType<ASManageRules>(manager).Named<ListBox>("lbRules");
                    manager.Named<Button>("bNew").PerformClick();
                    // The new rule is expected last in the list, so that item is selected before
                    // Edit is pressed.
                    rules.SelectedIndex = rules.Items.Count - 1;
                    manager.Named<Button>("bEdit").PerformClick();
                    manager.Close();
                }, edit =>
                {
                    Assert.IsType<ASEditRule>(edit);
                    edit.Named<TextBox>("tbRuleName").Text = "At the office";
                    // Index 0 is the trigger saved above.
                    edit.Named<ComboBox>("cbTriggers").SelectedIndex = 0;
                    edit.Named<CheckBox>("cbLockWhenTriggered").Checked = true;
                    edit.Named<Button>("bSave").PerformClick();
                }, edit =>
                {
                    Assert.Equal("At the office", edit.Named<TextBox>("tbRuleName").Text);
                    Assert.Equal("Office network", ((AdaptiveSettingsTrigger)edit.Named<ComboBox>("cbTriggers").SelectedItem).DisplayName);
                    Assert.True(edit.Named<CheckBox>("cbLockWhenTriggered").Checked);
                    edit.Close();
                });

                // Exactly one rule must be stored, the one named in the editor.
                Assert.Equal(new[] { "At the office" }, AdaptiveSettingsRule.GetALL().Select(r => r.DisplayName));
            }
        }
    }
}
