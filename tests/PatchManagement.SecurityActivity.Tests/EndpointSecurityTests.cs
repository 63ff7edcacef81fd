/*
 * Checks two views of the security activity window, opened on its HIPS page, against rows written
 * straight into a fresh database. Each test inserts a computer and its dated actions, then opens
 * the window inside Console.Run. It selects a node type in the tree and reads that node's virtual
 * list. What the list shows therefore comes only from the inserted rows and the search bar's
 * default dates.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.EndpointSecurityNode;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    [Collection("console")]
    public class EndpointSecurityTests
    {
        // The recent endpoint security events: each action of the computers within the search bar's dates.
        [Fact]
        public void RecentEndpointSecurityEvents_ListTheActionsWithinTheDates()
        {
            Console.NewDatabase();
            // ExecuteInsert returns the new row's key, and each action row below stores it as
            // Computer_Idn.
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "EP-1", "EP-1", "{EP1}");
            // Each triple is an action code, a day offset from today and an application. The rows
            // at -1 and -3 days fall inside the default dates and the one at -20 does not, so only
            // two lines are expected.
            foreach (object[] row in new[] { new object[] { 104, -3, "blocked.exe" }, new object[] { 102, -1, "fw.exe" }, new object[] { 104, -20, "old.exe" } })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application" }, pc, row[0], DateTime.Today.AddDays((int)row[1]).AddHours(9), row[2]);
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select<RecentEndpointSecurityActivityNode>(tree);
                // Each line joins the device, the last dot-separated part of the action's text and
                // the application. Sorting the lines makes the check independent of row order, and
                // the expected lines pair code 104's row with ApplicationBlocked and code 102's
                // row with FirewallConnectionBlocked.
                Assert.Equal(new[] { "EP-1 ApplicationBlocked blocked.exe", "EP-1 FirewallConnectionBlocked fw.exe" }, Enumerable.Range(0, tree.ListView.VirtualListSize)
                    .Select(i => tree.ListView.Items[i]).Select(r => r.SubItems[1].Text + " " + r.SubItems[3].Text.Split('.').Last() + " " + r.SubItems[5].Text).OrderBy(t => t));
            });
        }

        // Privilege management's events (application manager): each event of the computers within the dates, its
        // details below.
        [Fact]
        public void PrivilegeManagementEvents_ListTheEventsWithinTheDates_TheirDetailsBelow()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "PM-1", "PM-1", "{PM1}");
            // The event at -30 days lies outside the default dates, so only the one at -1 should
            // be listed.
            foreach (object[] row in new[] { new object[] { 130, -1, "setup.exe elevated" }, new object[] { 132, -30, "old denial" } })
                Console.Db.ExecuteInsert("PrivilegeManagementAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "UserName", "Description", "RawEventData" },
                    pc, row[0], DateTime.Today.AddDays((int)row[1]), "alice", row[2], "<Event>" + row[2] + "</Event>");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select<Tools.SecurityActivity.ApplicationManager.AllEventsNode>(tree);
                Assert.Equal(new[] { "setup.exe elevated" }, Enumerable.Range(0, tree.ListView.VirtualListSize).Select(r => tree.ListView.Items[r].SubItems[3].Text));
                // Selecting the only row fills the lower panel, whose label must carry that
                // event's RawEventData exactly as stored.
                Console.SelectRow(tree.ListView, Console.Texts(tree.ListView)[0]);
                Assert.Equal("<Event>setup.exe elevated</Event>", Console.Find<Label>(Console.Find(tool, "AllEventsLowerPanel")).Text);
            });
        }
    }
}
