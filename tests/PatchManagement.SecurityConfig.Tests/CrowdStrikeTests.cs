using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.CrowdStrike;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class CrowdStrikeTests
    {
        // Job 37: Common settings > CrowdStrike action center: credentials saved without a connection test (the user
        // confirms) are shown again, with their cloud, when the action center is reopened.
        [Fact]
        public void ActionCenter_SavedCredentials_ShowWhenReopened()
        {
            using (Console console = new Console())
            {
                Dialogs.Answer(() => console.Click("crowdStrikeActionCenterToolStripMenuItem"), center =>
                {
                    Assert.IsType<CrowdStrikeActionCenter>(center);
                    center.Named<TextBox>("textBoxCustomerID").Text = "customer-1";
                    center.Named<TextBox>("textBoxApiKey").Text = "secret-1";
                    center.Named<ComboBox>("comboBoxEndpoints").SelectedIndex = 0;
                    center.Named<Button>("buttonSave").PerformClick();
                }, Dialogs.Yes); // saved though the connection was not tested

                Dialogs.Answer<CrowdStrikeActionCenter>(() => console.Click("crowdStrikeActionCenterToolStripMenuItem"), center =>
                {
                    Assert.Equal("customer-1", center.Named<TextBox>("textBoxCustomerID").Text);
                    Assert.Equal("secret-1", center.Named<TextBox>("textBoxApiKey").Text);
                    Assert.Equal("Local", center.Named<ComboBox>("comboBoxEndpoints").Text);
                    center.Close();
                });
            }
        }
    }
}
