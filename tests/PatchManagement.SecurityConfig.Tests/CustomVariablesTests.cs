using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class CustomVariablesTests
    {
        // Job 34: a custom variables configuration made with New (its form lists the core's definitions' editable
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
    }
}
