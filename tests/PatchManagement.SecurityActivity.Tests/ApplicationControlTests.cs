/*
 * These tests check what the security activity tool shows and does for application control. Each
 * test starts a new database and inserts computers and SecurityAction rows. It then opens the tool
 * with only the HIPS module granted and selects a node of its tree. Finally it checks the rows of
 * the main list or of a panel below it, or what a command wrote back. The tool runs on the
 * console's UI thread through Console.Run, and Console.Answering answers any dialog a command
 * opens. Checks against the database made after Run returns see the state left once the console
 * has closed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. This matters because the database
    /// path is a process-wide environment variable and the licence manager is set globally, so
    /// parallel tests would share them.
    /// </summary>
    [Collection("console")]
    public class ApplicationControlTests
    {
        // Application control's applications and files: each application its computers reported within the dates, with
        // how many; the computers below.
        [Fact]
        public void AppsAndFiles_ListTheApplicationsReported_WithTheirComputersBelow()
        {
            // The new database must be chosen before the inserts below, or the rows would go into
            // the previous test's file.
            Console.NewDatabase();
            // The int ExecuteInsert returns is used as Computer_Idn in the action rows, tying each
            // action to this computer.
            int pc1 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-1", "AC-1", "{A1}");
            int pc2 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-2", "AC-2", "{A2}");
            // Each triple is computer, application and days back from today. bad.exe was reported
            // by AC-1 a day ago and by AC-2 two days ago, and old.exe by AC-2 thirty days ago. The
            // check below expects old.exe to be absent, so the list's dates must reach back two
            // days but not thirty.
            foreach (object[] row in new[] { new object[] { pc1, @"C:\bad\bad.exe", -1 }, new object[] { pc2, @"C:\bad\bad.exe", -2 }, new object[] { pc2, @"C:\old\old.exe", -30 } })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "MD5Hash" }, row[0], 104, DateTime.Today.AddDays((int)row[2]), row[1], "md5-" + row[1]);
            Console.Run(main =>
            {
                ToolForm tool;
                // Only the HIPS module is granted, and it is set on the licence manager before the
                // tool opens.
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                // The node is found by its type's name, which also reaches types of the plug-in
                // the test cannot name directly.
                Console.Select(tree, "HipsActionsByAppStatisticsNode");
                Assert.Equal(new[] { @"C:\bad\bad.exe" }, Console.Texts(tree.ListView));
                // Column 8 of the row holds the count, which is 2 because both AC-1 and AC-2
                // reported bad.exe. The check uses a fixed index, so moving that column breaks it.
                Assert.Equal("2", tree.ListView.Items[0].SubItems[8].Text);
                // Choosing the application fills the panel below. Its list is the first
                // WinConsoleListView found depth-first under that panel.
                Console.SelectRow(tree.ListView, @"C:\bad\bad.exe");
                var computers = Console.Find<WinConsoleListView>(Console.Find(tool, "ComputerWithAppStatPanel"));
                Assert.Equal(new[] { "AC-1", "AC-2" }, Console.Texts(computers));
            });
        }

        // Application control's actions by computer: the actions of the computer chosen are listed below it with their
        // columns, the security configuration window not being open.
        [Fact]
        public void ActionsByComputer_ListTheComputersActionsBelow_WithTheirColumns()
        {
            Console.NewDatabase();
            // One computer with one action is enough here, so the actions panel has a single row,
            // Items[0].
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-1", "AC-1", "{A1}");
            Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "MD5Hash" },
                pc, 104, DateTime.Today.AddDays(-1), @"C:\bad\bad.exe", "md5-bad");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select<HipsActionsByComputerNode>(tree);
                // The by-computer list shows the computer name in its first column, which is what
                // SelectRow matches.
                Console.SelectRow(tree.ListView, "AC-1");
                var actions = Console.Find<WinConsoleListView>(Console.Find(tool, "HipsActionListPanel"));
                // The column is found by its header text from the resources rather than by index,
                // so a reorder of columns does not break the check. FindIndex gives -1 when no
                // header matches, which the assertion below reports.
                int application = actions.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => c.Text == PatchBiz.PatchResources.GetString("HIPS_ColumnHeader.Application"));
                Assert.True(application >= 0, "the list has no column of the application");
                Assert.Equal(@"C:\bad\bad.exe", actions.Items[0].SubItems[application].Text);
            });
        }

        // Application control's preventions by action: the computer whose action is chosen in the list below an action
        // is the one Purge offers, and purging all its records leaves the other computer's.
        [Fact]
        public void ActionsByAction_AComputerChosenBelow_IsTheOnePurged()
        {
            Console.NewDatabase();
            int pc1 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-1", "AC-1", "{A1}");
            int pc2 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-2", "AC-2", "{A2}");
            // Both computers report the same application and hash. Only the date differs, AC-1 one
            // day back and AC-2 two days back, and that date picks AC-2's row in the panel below.
            foreach (int pc in new[] { pc1, pc2 })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "MD5Hash" }, pc, 104, DateTime.Today.AddDays(pc == pc1 ? -1 : -2), @"C:\bad\bad.exe", "md5-bad");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select<HipsActionsByActionNode>(tree);
                // The action row is chosen by whatever its first column shows, since both inserts
                // share one action.
                Console.SelectRow(tree.ListView, Console.Texts(tree.ListView)[0]);
                // The date text is DateTime.ToString in the current culture. For a midnight date
                // two days back it matches a cell only if the panel formats dates the same way.
                // SelectRowShowing searches every cell, not just the first.
                Console.SelectRowShowing(Console.Find<WinConsoleListView>(Console.Find(tool, "ComputersWithSpecificHipsActionPanel")), DateTime.Today.AddDays(-2).ToString());
                // The Purge dialog is answered on the UI thread once it is shown modally. The
                // answer ticks application control, picks all records and presses Purge.
                Console.Answering(() => Console.Click(tool, "btnPurge"), dialog =>
                {
                    ((CheckBox)dialog.Controls.Find("checkBoxApplicationControl", true)[0]).Checked = true;
                    ((RadioButton)dialog.Controls.Find("rbAllRecords", true)[0]).Checked = true;
                    ((Button)dialog.Controls.Find("buttonPurge", true)[0]).PerformClick();
                });
            });
            // Only AC-1's row is left, so "all records" removed every row of the chosen computer
            // AC-2 and none of the other's.
            Assert.Equal(new[] { pc1 }, Console.Db.ExecuteDataTable("select Computer_Idn from SecurityAction").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        // An application's exception request, approved with a comment to the client (the comment form) and the rights
        // the file is trusted with: the request is approved, the comment kept for the client.
        [Fact]
        public void AnExceptionRequestApproved_KeepsTheCommentForTheClient()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "ER-1", "ER-1", "{E1}");
            // This action carries a SHA1Hash instead of an MD5Hash, with action code 129. The
            // request row below links to it and to the computer with status 0.
            int action = Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "SHA1Hash" },
                pc, 129, DateTime.Now, @"C:\tools\tool.exe", "sha1-tool");
            Console.Db.ExecuteInsert("SecurityExceptionRequest", new[] { "SecurityAction_Idn", "Computer_Idn", "ExceptReqStatus", "Description" }, action, pc, 0, "Needed for builds");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select<HipsExceptionRequestsNode>(tree);
                // The list must hold exactly the one request before it is selected.
                Assert.Single(Console.Texts(tree.ListView));
                // The selection is added directly, and DoEvents lets the list's selection events
                // run before the command reads the selection.
                tree.ListView.SelectedIndices.Add(0);
                Application.DoEvents();
                // The command is found by its menu text from the resources. Approving opens more
                // than one dialog. The comment form gets its text and OK, and any other dialog is
                // accepted by its AcceptButton.
                var dialogs = Console.Answering(() => tree.ExecuteCommand(PatchBiz.PatchResources.GetMenuString("HIPS_MenuItem.ApproveExceptRequest")), dialog =>
                {
                    if (dialog is Tools.SecurityActivity.RequestCommentForm)
                    {
                        dialog.Controls.Find("tbxComment", true)[0].Text = "Allowed for the build team";
                        ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                    else
                        ((Button)dialog.AcceptButton).PerformClick();
                });
                // Answering lists the dialogs in the order they were first seen. The comment form
                // must come before the trusted file form.
                Assert.Equal(new[] { "RequestCommentForm", "TrustedFileForm" }, dialogs.Select(d => d.GetType().Name));
            });
            // The row is read after the console has closed. The ? is filled with the action's key.
            System.Data.DataRow request = Console.Db.ExecuteRowP("select ExceptReqStatus, CommentToClient from SecurityExceptionRequest where SecurityAction_Idn = ?", action);
            Assert.Equal("Allowed for the build team", request["CommentToClient"]);
            // Convert.ToInt32 compares the status whatever numeric type the column is read as.
            Assert.Equal((int)PatchBiz.AgentBehaviors.ExceptionRequestStatus.Approved, Convert.ToInt32(request["ExceptReqStatus"]));
        }
    }
}
