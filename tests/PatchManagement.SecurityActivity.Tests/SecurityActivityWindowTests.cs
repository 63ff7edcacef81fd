/*
 * Checks the security activity window as a whole: which views it offers without a licence, how the
 * toolbar's scope narrows the counts, how a purge removes records by kind and date, and when the
 * logon alert appears. Each test starts from a fresh database and may call Console.Run several
 * times, with each run acting as one sign-in. Rows are inserted or licences granted between runs,
 * so the next run sees them at start-up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    [Collection("console")]
    public class SecurityActivityWindowTests
    {
        // Without a security licence the window holds only the CrowdStrike view.
        [Fact]
        public void WithoutLicences_TheTreeShowsCrowdStrikeAlone()
        {
            Console.NewDatabase();
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool);
                Assert.IsType<SecurityActivityForm>(tool);
                var root = (SecurityActivityRootNode)tree.TreeView.Nodes[0];
                // The root's children are compared by type name, so any additional view node makes
                // the test fail.
                Assert.Equal(new[] { "CrowdStrikeRootNode" }, root.Nodes.Cast<TreeNode>().Select(n => n.GetType().Name));
            });
        }

        // The scope chosen on the toolbar keeps the views to the scope's computers.
        [Fact]
        public void TheScopeChosen_KeepsTheViewsToItsComputers()
        {
            Console.NewDatabase();
            int inScope = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "SC-IN", "SC-IN");
            int outside = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "SC-OUT", "SC-OUT");
            int scope = Console.Db.ExecuteInsert("Scope", new[] { "Name" }, "Lab");
            // Only SC-IN belongs to the Lab scope.
            Console.Db.ExecuteInsert("ScopeComputer", new[] { "Scope_Idn", "Computer_Idn" }, scope, inScope);
            // Both computers report a code 102 action today, so the count reads 2 with no scope
            // and 1 once Lab is chosen.
            foreach (int pc in new[] { inScope, outside })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application" }, pc, 102, DateTime.Today, "scoped.exe");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaFirewall");
                Console.Select<LDFActionsByActionNode>(tree);
                Assert.Equal("2", tree.ListView.Items[0].SubItems[2].Text);

                Console.Click(tool, "btnScope");
                ToolStripItem lab = tool.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>().First(b => b.Name == "btnScope")
                    .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Lab");
                // Choosing Lab sets the global current scope, checked next. After pending messages
                // run, the list counts only SC-IN's action.
                lab.PerformClick();
                Application.DoEvents();
                Assert.Equal(scope, GlobalBiz.CurrentScopeIdn);
                Assert.Equal("1", tree.ListView.Items[0].SubItems[2].Text);
            });
        }

        // Purge from the firewall view: its kind is chosen, the records before the date go, the others stay.
        [Fact]
        public void Purge_DeletesTheChosenKindsRecordsBeforeTheDate()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "PG-1", "PG-1");
            // Each row is an action code and a day offset: two code 102 rows at -20 and -1, and
            // one code 104 row at -20.
            foreach (object[] row in new[] { new object[] { 102, -20 }, new object[] { 102, -1 }, new object[] { 104, -20 } })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate" }, pc, row[0], DateTime.Today.AddDays((int)row[1]));
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaFirewall");
                Console.Select<LDFActionsByActionNode>(tree);
                Console.Answering(() => Console.Click(tool, "btnPurge"), dialog =>
                {
                    Assert.IsType<PurgeActivityForm>(dialog);
                    // When opened from the firewall view, the purge dialog has that view's kind
                    // already checked.
                    Assert.True(((CheckBox)dialog.Controls.Find("checkBoxCyviViaFirewall", true)[0]).Checked);
                    ((RadioButton)dialog.Controls.Find("rbBeforeDate", true)[0]).Checked = true;
                    ((DateTimePicker)dialog.Controls.Find("dateTimePicker", true)[0]).Value = DateTime.Today.AddDays(-10);
                    ((Button)dialog.Controls.Find("buttonPurge", true)[0]).PerformClick();
                });
            });
            // This is read after the console has closed. The code 102 row older than -10 days is
            // gone, while the newer 102 row and the 104 row of the other kind stay; each row is
            // shown as its code and day offset.
            Assert.Equal(new[] { "102 -1", "104 -20" }, Console.Db.ExecuteDataTable("select ActionCode, ActionDate from SecurityAction order by ActionCode").Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + " " + (Convert.ToDateTime(r[1]) - DateTime.Today).Days));
        }

        // The logon alert as the console shows it at sign-in: the activity since the user's previous sign-in, once a
        // security licence is granted (the licence server refuses, and the window's toolbar keeps only settings, refresh
        // and help); none once the user turns it off in the tool.
        [Fact]
        public void TheLogonAlert_ShowsTheActivitySinceThePreviousSignIn_OnceLicensed_UntilTurnedOff()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "AL-1", "AL-1");
            // The empty run stands for a sign-in, so the action inserted after it falls after that
            // sign-in.
            Console.Run(main => { });
            // The pause keeps the action's timestamp apart from the sign-in just made.
            System.Threading.Thread.Sleep(50);
            Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate" }, pc, 102, DateTime.Now);
            Console.Run(main =>
            {
                // Without a licence no alert opens at start-up, even though there is new activity.
                Assert.Empty(Application.OpenForms.OfType<AlertForm>());
                ToolForm tool;
                Console.Open("SecurityActivityForm", out tool);
                // Only the toolbar items that are still available are compared, in toolbar order.
                Assert.Equal(new[] { "btnSettings", "btnRefresh", "btnHelp" },
                    tool.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Name));
            });
            System.Threading.Thread.Sleep(50);
            // Three actions are added after the second run. The alert's numbers below, 2 and 1,
            // add up to these three, so the code 102 action inserted before that run is not
            // counted.
            foreach (int code in new[] { 102, 104, 104 })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate" }, pc, code, DateTime.Now);
            Global.LicenseManager.GrantForTest("CyviViaFirewall");
            Console.Run(main =>
            {
                AlertForm alert = Application.OpenForms.OfType<AlertForm>().Single();
                // The alert must be owned by the main form; its list's second column holds one
                // number per row.
                Assert.Same(main, alert.Owner);
                ListView numbers = Console.Find<ListView>(alert);
                Assert.Equal(new[] { "0", "2", "1", "0" }, Enumerable.Range(0, numbers.Items.Count).Select(i => numbers.Items[i].SubItems[1].Text));
                alert.Close();

                // The user turns the alert off in the tool's settings menu.
                ToolForm tool;
                Console.Open("SecurityActivityForm", out tool);
                var settings = tool.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single(b => b.Name == "btnSettings");
                settings.ShowDropDown();
                var showAlert = (ToolStripMenuItem)settings.DropDownItems["menuShowAlertOnLogon"];
                // The option starts checked, and clicking it turns the alert off.
                Assert.True(showAlert.Checked);
                showAlert.PerformClick();
                settings.HideDropDown();
            });
            System.Threading.Thread.Sleep(50);
            Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate" }, pc, 102, DateTime.Now);
            // Although a new action was inserted, the next run opens no alert.
            Console.Run(main => Assert.Empty(Application.OpenForms.OfType<AlertForm>()));
        }
    }
}
