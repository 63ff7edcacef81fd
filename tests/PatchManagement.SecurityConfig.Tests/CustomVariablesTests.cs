using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class CustomVariablesTests
    {
        // A custom variables configuration made with New (its form lists the core's definitions' editable
        // variables; this core has none) is saved under its name, listed, and reopens with it.
        [Fact]
        public void CustomVariables_ConfigurationSavedFromItsForm_ListsAndReopensWithItsName()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "GroupName.CustomVariablesOverride");
                Dialogs.Answer<AgentBehaviors.EditCustomVariablesForm>(() => console.Click("toolStripButtonNew"), form =>
                {
                    form.Named<ConfigurationName>("configurationName").BehaviorName = "Office variables";
                    Console.Button(form, true).PerformClick();
                });
                console.Click("toolStripButtonRefresh");
                Assert.Equal(new[] { "Office variables" }, console.Rows);

                console.SelectRow("Office variables");
                Dialogs.Answer<AgentBehaviors.EditCustomVariablesForm>(() => console.Click("toolStripButtonProperties"), form =>
                {
                    Assert.Equal("Office variables", form.Named<ConfigurationName>("configurationName").BehaviorName);
                    Console.Button(form, false).PerformClick();
                });
            }
        }

        // Custom variables settings: a configuration made with New in its sheet (the variables page) is saved under its
        // name, listed, and reopens on the page with it.
        [Fact]
        public void CustomVariablesSettings_ConfigurationSavedFromTheVariablesPage_ReopensWithItsName()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "Custom variables settings");
                Dialogs.Answer<Data.Variables.VariablesSettingsForm>(() => console.Click("toolStripButtonNew"), sheet =>
                {
                    sheet.Page(typeof(Variables.VariableSettingsPanel)).Named<ConfigurationName>("configurationName").BehaviorName = "Office shares";
                    sheet.okButton.PerformClick();
                });
                console.Click("toolStripButtonRefresh");
                Assert.Equal(new[] { "Office shares" }, console.Rows);

                console.SelectRow("Office shares");
                Dialogs.Answer<Data.Variables.VariablesSettingsForm>(() => console.Click("toolStripButtonProperties"), sheet =>
                {
                    Assert.Equal("Office shares", sheet.Page(typeof(Variables.VariableSettingsPanel)).Named<ConfigurationName>("configurationName").BehaviorName);
                    sheet.cancelButton.PerformClick();
                });
            }
        }
    }
}
