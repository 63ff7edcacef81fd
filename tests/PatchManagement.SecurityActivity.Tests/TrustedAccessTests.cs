using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Console.Property;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    [Collection("console")]
    public class TrustedAccessTests
    {
        // The trusted access tool of a console just signed in (the core's shipped settings have trusted access on) lists
        // the core's 802.1X RADIUS proxy install configurations; one deleted from the list leaves the core. Publishing
        // waits for the TrustedAccess licence: refused by the licence server, granted by the test; then published, the
        // configuration is recorded in the core.
        [Fact]
        public void The8021xConfigurationsAreListed_OneDeletedLeavesTheCore_PublishingWaitsForTheLicence()
        {
            Console.NewDatabase();
            if (Directory.Exists(RadiusProxyInstallBuilder.Folder))
                Directory.Delete(RadiusProxyInstallBuilder.Folder, true);
            RadiusProxyInstallBuilder.Save(new RadiusProxySettings { FileName = "Building A", ServerIP = "127.0.0.1" });
            RadiusProxyInstallBuilder.Save(new RadiusProxySettings { FileName = "Building B", ServerIP = "127.0.0.1" });
            Global.EnableLta = false;
            Console.Run(main =>
            {
                ToolForm tool = FormMain.GetTool("NetworkForm");
                Assert.IsType<NetworkForm>(tool);
                ToolBar toolbar = Console.Find<ToolBar>(tool);
                Assert.False(toolbar.Buttons.Cast<ToolBarButton>().Single(b => b.Name == "toolBarButtonPublishTrustedAccessSettings").Enabled);

                TreeListControl tree = tool.Controls.OfType<TreeListControl>().Single();
                Console.Select<Lta8021xRootNode>(tree);
                Assert.Equal(new[] { "Building A", "Building B" }, Console.Texts(tree.ListView));
                Console.SelectRow(tree.ListView, "Building A");
                Console.Answering(() => tree.ExecuteCommand("MenuItem.Delete"), confirm => confirm.DialogResult = DialogResult.Yes);
                Assert.Equal(new[] { "Building B" }, RadiusProxyInstallBuilder.GetInstallFileNames().Cast<string>());
                Assert.Equal(new[] { "Building B" }, Console.Texts(tree.ListView));
            });

            // The try behind the refusal: with the licence the test grants, the core may publish; the publish form's OK
            // records the remaining configuration in the core database for the core's services.
            Global.LicenseManager.GrantForTest("TrustedAccess");
            Console.Run(main =>
            {
                ToolBar toolbar = Console.Find<ToolBar>(FormMain.GetTool("NetworkForm"));
                ToolBarButton publish = toolbar.Buttons.Cast<ToolBarButton>().Single(b => b.Name == "toolBarButtonPublishTrustedAccessSettings");
                Assert.True(publish.Enabled);
                var shown = Console.Answering(() => typeof(ToolBar).GetMethod("OnButtonClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(toolbar, new object[] { new ToolBarButtonClickEventArgs(publish) }), form => ((Button)form.AcceptButton).PerformClick());
                Assert.Equal("PublishForm", shown.Single().GetType().Name);
            });
            Assert.Equal("Building B", Console.Db.ExecuteDataTable("select FileName from TrustedAccessPublish").Rows.Cast<System.Data.DataRow>().Single()[0]);
        }

        // Without the TrustedAccess licence the 802.1X node's "Publish trusted access settings" opens the publish form, but
        // its OK records nothing: a warning says the core has no licence.
        [Fact]
        public void WithoutTheLicenceThe8021xNodesPublishRecordsNothing()
        {
            Console.NewDatabase();
            RadiusProxyInstallBuilder.Save(new RadiusProxySettings { FileName = "Building C", ServerIP = "127.0.0.1" });
            LicenseManager licences = Global.LicenseManager;
            Global.LicenseManager = new LicenseManager();
            try
            {
                Console.Run(main =>
                {
                    TreeListControl tree = Console.Find<TreeListControl>(FormMain.GetTool("NetworkForm"));
                    Console.Select<Lta8021xRootNode>(tree);
                    string warning = null;
                    var shown = Console.Answering(() => tree.ExecuteCommand("PatchMenuItem.PublishTrustedAccessSettings"), form =>
                    {
                        if (form.GetType().Name == "PublishForm")
                            ((Button)form.AcceptButton).PerformClick();
                        else
                        {
                            warning = form.Controls.Find("message", true).Single().Text;
                            form.DialogResult = DialogResult.OK;
                        }
                    });
                    Assert.Equal("PublishForm", shown.First().GetType().Name);
                    Assert.Equal("Not published: the core has no TrustedAccess licence.", warning);
                });
            }
            finally
            {
                Global.LicenseManager = licences;
            }
            Assert.Empty(Console.Db.ExecuteDataTable("select FileName from TrustedAccessPublish").Rows);
        }
    }
}
