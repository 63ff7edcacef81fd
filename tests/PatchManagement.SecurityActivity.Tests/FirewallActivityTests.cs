/*
 * Checks the firewall views of the security activity tool on a fresh database. Computers and
 * SecurityAction rows are inserted before Console.Run; inside it the tool opens with the firewall
 * argument and a view node is selected. An action's computer count follows the search bar dates. A
 * chosen computer's actions are read by column header. Purge removes the records of the computer
 * chosen below an action, which is checked after Run returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    /// <summary>
    /// Tests sharing the console collection run one after another, never in parallel with each
    /// other.
    /// </summary>
    [Collection("console")]
    public class FirewallActivityTests
    {
        [Fact]
        public void FirewallActionsByAction_CountTheComputersReporting_WithinTheDatesOfTheSearchBar()
        {
            Console.NewDatabase();
            int pc1 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "FW-1", "FW-1");
            int pc2 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "FW-2", "FW-2");
            // Each row is computer, action code, date: FW-1 has 102 one day back, FW-2 has 102
            // twenty days back and 103 two days back, so each date window below catches a
            // different set.
            foreach (object[] row in new[] { new object[] { pc1, 102, DateTime.Today.AddDays(-1) }, new object[] { pc2, 102, DateTime.Today.AddDays(-20) }, new object[] { pc2, 103, DateTime.Today.AddDays(-2) } })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application" }, row[0], row[1], row[2], "app.exe");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaFirewall");
                Console.Select<LDFActionsByActionNode>(tree);
                // The last seven days: FW-1 blocked, FW-2 allowed.
                Assert.Equal(2, Console.Texts(tree.ListView).Length);
                // Column 2 holds the count of computers reporting the action.
                Assert.Equal(new[] { "1", "1" }, Column(tree.ListView, 2));

                // From 30 days back, FW-2's 20-day-old row joins code 102, which now counts two
                // computers, while 103 stays at one.
                tree.SearchBar.StartDateTime = DateTime.Today.AddDays(-30);
                Console.Click(tool, "btnRefresh");
                Assert.Equal(new[] { "2", "1" }, Column(tree.ListView, 2));

                // From 25 to 10 days back only FW-2's 102 row falls inside, so one action row
                // remains, counting one computer.
                tree.SearchBar.StartDateTime = DateTime.Today.AddDays(-25);
                tree.SearchBar.EndDateTime = DateTime.Today.AddDays(-10);
                Console.Click(tool, "btnRefresh");
                Assert.Equal(new[] { "1" }, Column(tree.ListView, 2));
            });
        }

        // Firewall actions by computer: the actions of the computer chosen are listed below it with their columns, the
        // security configuration window not being open.
        [Fact]
        public void FirewallActionsByComputer_ListTheComputersActionsBelow_WithTheirColumns()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "FW-1", "FW-1");
            Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "MD5Hash" },
                pc, 102, DateTime.Today.AddDays(-1), @"C:\apps\app.exe", "md5-app");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaFirewall");
                Console.Select<LDFActionsByComputerNode>(tree);
                Console.SelectRow(tree.ListView, "FW-1");
                var actions = Console.Find<WinConsoleListView>(Console.Find(tool, "LDFActionListPanel"));
                // The column is located by its resource header text rather than a fixed index;
                // FindIndex gives -1 when no header matches, which the next line reports.
                int application = actions.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => c.Text == PatchResources.GetString("HIPS_ColumnHeader.Application"));
                Assert.True(application >= 0, "the list has no column of the application");
                Assert.Equal(@"C:\apps\app.exe", actions.Items[0].SubItems[application].Text);
            });
        }

        // Firewall actions by action: the computer whose action is chosen in the list below an action is the one Purge
        // offers, and purging all its records leaves the other computer's.
        [Fact]
        public void FirewallActionsByAction_AComputerChosenBelow_IsTheOnePurged()
        {
            Console.NewDatabase();
            int pc1 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "FW-1", "FW-1");
            int pc2 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, "FW-2", "FW-2");
            foreach (int pc in new[] { pc1, pc2 })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application" }, pc, 102, DateTime.Today.AddDays(pc == pc1 ? -1 : -2), "app.exe");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaFirewall");
                Console.Select<LDFActionsByActionNode>(tree);
                Console.SelectRow(tree.ListView, Console.Texts(tree.ListView)[0]);
                // The row showing two days back is FW-2's; its text is matched against the date's
                // ToString in the current culture.
                Console.SelectRowShowing(Console.Find<WinConsoleListView>(Console.Find(tool, "ComputersWithSpecificLDFActionPanel")), DateTime.Today.AddDays(-2).ToString());
                Console.Answering(() => Console.Click(tool, "btnPurge"), dialog =>
                {
                    ((RadioButton)dialog.Controls.Find("rbAllRecords", true)[0]).Checked = true;
                    ((Button)dialog.Controls.Find("buttonPurge", true)[0]).PerformClick();
                });
            });
            // Only FW-1's row remains, so the purge took the computer chosen below, not the first
            // one.
            Assert.Equal(new[] { pc1 }, Console.Db.ExecuteDataTable("select Computer_Idn from SecurityAction").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        static string[] Column(ListView list, int column)
        {
            // Rows are counted by VirtualListSize, so the list is read as a virtual list; subitem
            // 0 is the first column.
            return Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].SubItems[column].Text).ToArray();
        }
    }
}
