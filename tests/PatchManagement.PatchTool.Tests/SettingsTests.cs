using System;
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
    }
}
