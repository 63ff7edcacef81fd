/*
 * Drives the security activity tool's antivirus views against data each test seeds for itself.
 * Every test first calls Console.NewDatabase, then adds Computer and AntiVirus rows through
 * AddComputer. It also inserts the quarantine, backup, history, scan-result or definition-date
 * rows its view reads, and only then enters Console.Run, so the tool, opened on its antivirus
 * tree, finds them when a node is selected. Inside Run a test selects a tree node, a row in the
 * upper list and sometimes one in the panel below, then runs a command or answers a dialog.
 * Results are checked in the lists shown and in the DeviceCommand or PatchHistory rows the tool
 * writes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    /// <summary>
    /// Tests of the "console" collection share the console and its database, so xUnit runs them one
    /// after another rather than in parallel; each still rebuilds the database with NewDatabase.
    /// </summary>
    [Collection("console")]
    public class AntivirusActivityTests
    {
        /// <summary>
        /// Adds a workstation whose DeviceID is its name in braces, plus an AntiVirus row under the
        /// product name the antivirus views list; OTHER-AV in the backup test, with another
        /// product, is left out of them. Returns the new Computer_Idn used by every child row.
        /// </summary>
        static int AddComputer(string name)
        {
            int id = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, name, name, "{" + name + "}", "Workstation");
            Console.Db.ExecuteInsert("AntiVirus", new[] { "Computer_Idn", "ProductName" }, id, "CyviVia Antivirus");
            return id;
        }

        [Fact]
        public void QuarantineByVirus_ListsTheVirus_ItsComputersBelow_ClearingItSendsTheirAgentsTheCommand()
        {
            Console.NewDatabase();
            int pc = AddComputer("AV-Q1");
            // AV-CLEAN has an AntiVirus row but nothing in quarantine, so the computers panel
            // under EICAR-Q must list AV-Q1 alone.
            AddComputer("AV-CLEAN");
            // The GUIDFilename {G1} is what the clear command carries to the agent, as the
            // argument asserted below shows.
            Console.Db.ExecuteInsert("QuarantinedFiles", new[] { "Computer_Idn", "Filename", "GUIDFilename", "OriginalLocation", "Virus", "QuarantineDate", "Status" },
                pc, "evil.exe", "{G1}", @"C:\Downloads", "EICAR-Q", DateTime.Now.AddDays(-1), "Quarantined");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<QuarantineByVirusNode>(tree);

                Assert.Equal(new[] { "EICAR-Q" }, Console.Texts(tree.ListView));
                Console.SelectRow(tree.ListView, "EICAR-Q");
                var computers = Console.Find<WinConsoleListView>(Console.Find<ComputersWithQuarantinePanel>(tool));
                Assert.Equal(new[] { "AV-Q1" }, Console.Texts(computers));
                // Clearing in all computers writes a DeviceCommand row for AV-Q1 whose Arguments
                // are /deleteQuarantine followed by the file's GUIDFilename.
                tree.ExecuteCommand(PatchResources.GetMenuString("Quarantin_MenuTiem.ClearInAllComp"));

                Assert.Equal("/deleteQuarantine={G1}", Console.Db.ExecuteRowP("select Arguments from DeviceCommand where Computer_Idn = ?", pc)["Arguments"]);
            });
        }

        // Quarantine by virus: the computer chosen below the virus is the one Purge offers; purging all its antivirus
        // records leaves the other computer's.
        [Fact]
        public void QuarantineByVirus_AComputerChosenBelow_IsTheOnePurged()
        {
            Console.NewDatabase();
            int pc1 = AddComputer("AV-P1");
            int pc2 = AddComputer("AV-P2");
            // Both computers get the same virus in quarantine, each with its own GUIDFilename
            // ({G<id>}), and one antivirus history row of Type 80, so the purge's target can be
            // told from the row left behind.
            foreach (int pc in new[] { pc1, pc2 })
            {
                Console.Db.ExecuteInsert("QuarantinedFiles", new[] { "Computer_Idn", "Filename", "GUIDFilename", "OriginalLocation", "Virus", "QuarantineDate", "Status" },
                    pc, "evil.exe", "{G" + pc + "}", @"C:\Downloads", "EICAR-Q", DateTime.Now.AddDays(-1), "Quarantined");
                Console.Db.ExecuteInsert("PatchHistory", new[] { "Computer_Idn", "Patch", "ActionCode", "ActionDate", "Type" }, pc, "EICAR-Q", 1, DateTime.Now.AddHours(-1), 80);
            }
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<QuarantineByVirusNode>(tree);
                Console.SelectRow(tree.ListView, "EICAR-Q");
                // Choosing AV-P2 in the lower panel sets the computer that Purge acts on.
                Console.SelectRow(Console.Find<WinConsoleListView>(Console.Find<ComputersWithQuarantinePanel>(tool)), "AV-P2");
                // Console.Answering clicks Purge and fills the dialog it opens: the antivirus box
                // checked, all records chosen, then Purge pressed.
                Console.Answering(() => Console.Click(tool, "btnPurge"), dialog =>
                {
                    ((CheckBox)dialog.Controls.Find("checkBoxCyviViaAntivirus", true)[0]).Checked = true;
                    ((RadioButton)dialog.Controls.Find("rbAllRecords", true)[0]).Checked = true;
                    ((Button)dialog.Controls.Find("buttonPurge", true)[0]).PerformClick();
                });
            });
            // Checked after Run returns: only pc1's history row remains, so the purge removed
            // AV-P2's row and nothing of AV-P1's.
            Assert.Equal(new[] { pc1 }, Console.Db.ExecuteDataTable("select Computer_Idn from PatchHistory").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        // Quarantine by computer: clearing a file below whose quarantine name the agent did not report sends no command;
        // the rest of the computer's quarantine is not emptied.
        [Fact]
        public void QuarantineByComputer_ClearingAFileWithoutItsQuarantineName_SendsNoCommand()
        {
            Console.NewDatabase();
            int pc = AddComputer("AV-Q2");
            // GUIDFilename is left out of this insert, so the file has no quarantine name for the
            // agent to act on.
            Console.Db.ExecuteInsert("QuarantinedFiles", new[] { "Computer_Idn", "Filename", "OriginalLocation", "Virus", "QuarantineDate", "Status" },
                pc, "evil.exe", @"C:\Downloads", "EICAR-Q", DateTime.Now.AddDays(-1), "Quarantined");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<QuarantineByComputerNode>(tree);
                Console.SelectRow(tree.ListView, "AV-Q2");
                var files = Console.Find<WinConsoleListView>(Console.Find<QuarantineListPanel>(tool));
                Assert.Equal(new[] { "evil.exe" }, Console.Texts(files));
                files.Items[0].Selected = true;
                files.ExecuteCommand(PatchResources.GetMenuString("Quarantin_MenuTiem.ClearInSelComp"));

                // No DeviceCommand row is written for the computer when the selected file has no
                // quarantine name.
                Assert.Equal(0, Console.Db.ExecuteScalarP("select count(*) from DeviceCommand where Computer_Idn = ?", 0, new object[] { pc }));
            });
        }

        // Recent activity lists the antivirus history rows of the recent days; Purge from that view removes those before
        // the date chosen.
        [Fact]
        public void RecentAVActivity_ListsTheAntivirusHistoryRows_PurgeBeforeADateRemovesTheOlderOnes()
        {
            Console.NewDatabase();
            int pc = AddComputer("AV-R1");
            // Rows 1, 2 and 300 hours old: the recent view lists the first two (count 2), while
            // the 300-hour row, about 12.5 days back, falls outside it.
            foreach (int hoursAgo in new[] { 1, 2, 300 })
                Console.Db.ExecuteInsert("PatchHistory", new[] { "Computer_Idn", "Patch", "ActionCode", "ActionDate", "Type" },
                    pc, "EICAR-" + hoursAgo, 1, DateTime.Now.AddHours(-hoursAgo), 80);
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<RecentAVActivityNode>(tree);
                Assert.Equal(2, tree.ListView.Items.Count);
                Console.Answering(() => Console.Click(tool, "btnPurge"), dialog =>
                {
                    ((CheckBox)dialog.Controls.Find("checkBoxCyviViaAntivirus", true)[0]).Checked = true;
                    ((RadioButton)dialog.Controls.Find("rbBeforeDate", true)[0]).Checked = true;
                    ((DateTimePicker)dialog.Controls.Find("dateTimePicker", true)[0]).Value = DateTime.Now.AddDays(-5);
                    ((Button)dialog.Controls.Find("buttonPurge", true)[0]).PerformClick();
                });
            });
            // Two rows of Type 80 remain, those of 1 and 2 hours.
            Assert.Equal(2, Console.Db.ExecuteScalarP("select count(*) from PatchHistory where Type = 80", 0, new object[0]));
        }

        // Backup by computer: the computers with backed-up files of the antivirus; a file deleted from the lower list is
        // deleted by the computer's agent.
        [Fact]
        public void BackupByComputer_ListsTheComputersOfTheAntivirus_DeletingAFileBelowSendsTheAgentTheCommand()
        {
            Console.NewDatabase();
            int pc = AddComputer("AV-B1");
            AddComputer("AV-NOBACKUP");
            // OTHER-AV reports another antivirus product and AV-NOBACKUP has no backup files; both
            // must stay out of the backup list, which shows AV-B1 only.
            int other = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, "OTHER-AV", "OTHER-AV", "{O}", "Workstation");
            Console.Db.ExecuteInsert("AntiVirus", new[] { "Computer_Idn", "ProductName" }, other, "Another Antivirus");
            // Each backed-up file's GUIDFilename is {B<id>}, so the command asserted below names
            // AV-B1's file and not OTHER-AV's.
            foreach (int id in new[] { pc, other })
                Console.Db.ExecuteInsert("BackupFiles", new[] { "Computer_Idn", "Filename", "GUIDFilename", "OriginalLocation", "Virus", "BackupDate", "Status" },
                    id, "cured.doc", "{B" + id + "}", @"C:\Docs", "EICAR-B", DateTime.Now.AddDays(-1), "Backed up");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<BackupByComputerNode>(tree);
                Assert.Equal(new[] { "AV-B1" }, Console.Texts(tree.ListView));
                Console.SelectRow(tree.ListView, "AV-B1");
                var files = Console.Find<WinConsoleListView>(Console.Find<BackupListPanel>(tool));
                Assert.Equal(new[] { "cured.doc" }, Console.Texts(files));
                files.Items[0].Selected = true;
                files.ExecuteCommand(PatchResources.GetMenuString("Backup_MenuTiem.ClearInSelComp"));

                // Deleting the file below writes a DeviceCommand for AV-B1 whose Arguments join
                // /kesItemAction with /deleteBackup and the file's GUIDFilename.
                Assert.Equal("/kesItemAction /deleteBackup={B" + pc + "}", Console.Db.ExecuteRowP("select Arguments from DeviceCommand where Computer_Idn = ?", pc)["Arguments"]);
            });
        }

        // Definitions older than the threshold's days are out of date; the thresholds dialog changes the days, and the
        // view follows.
        [Fact]
        public void PatternFilesOutOfDate_FollowTheThresholdSet()
        {
            Console.NewDatabase();
            // Definition dates 2 and 10 days back: with the threshold at 7 days only AV-STALE is
            // out of date; lowered to 1 day, AV-FRESH's 2 days exceed it too and both are listed.
            foreach (object[] pc in new[] { new object[] { "AV-FRESH", -2 }, new object[] { "AV-STALE", -10 } })
            {
                int id = AddComputer((string)pc[0]);
                Console.Db.ExecuteNonQueryP("update AntiVirus set DefinitionPublishDate = ? where Computer_Idn = ?", DateTime.Today.AddDays((int)pc[1]), id);
            }
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<PatternFileDateOutOfDateNode>(tree);
                Assert.Equal(new[] { "AV-STALE" }, Console.DeviceNames(tree.ListView));

                Console.Answering(() => Console.Click(tool, "menuThresholdSettings"), dialog =>
                {
                    Assert.IsType<SettingsForm>(dialog);
                    // The second NumericUpDown of the settings dialog holds the out-of-date days;
                    // after NewDatabase it starts at 7.
                    var days = dialog.Controls.OfType<NumericUpDown>().ToList();
                    Assert.Equal(7, days[1].Value);
                    days[1].Value = 1;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                // The tree is made again with the new counts; the out-of-date node, selected again, lists both.
                Console.Select<PatternFileDateOutOfDateNode>(tree);
                Assert.Equal(new[] { "AV-FRESH", "AV-STALE" }, Console.DeviceNames(tree.ListView).OrderBy(n => n));
            });
        }


        // Computers whose antivirus has not scanned within the recent days, or never has.
        [Fact]
        public void NotRecentlyScanned_ListsTheComputersWithNoAntivirusScanWithinTheRecentDays()
        {
            Console.NewDatabase();
            // Scan dates 1 and 40 days back, and no CVResults row at all for NS-NEVER: the view
            // lists NS-OLD, past the recent days, and NS-NEVER, never scanned, but not NS-RECENT.
            foreach (object[] pc in new[] { new object[] { "NS-RECENT", -1 }, new object[] { "NS-OLD", -40 }, new object[] { "NS-NEVER", null } })
            {
                int id = AddComputer((string)pc[0]);
                if (pc[1] != null)
                    Console.Db.ExecuteInsert("CVResults", new[] { "Computer_Idn", "AVScanDate" }, id, DateTime.Now.AddDays((int)pc[1]));
            }
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<Tools.SecurityActivity.CyviViaAntivirus.NotRecentlyScannedNode>(tree);
                // Sorted before comparing, since the view's row order is not what is tested.
                Assert.Equal(new[] { "NS-NEVER", "NS-OLD" }, Console.DeviceNames(tree.ListView).OrderBy(n => n));
            });
        }

        // The dashboard button shows the selected view's chart in a window: the definition dates, up to date or not.
        [Fact]
        public void TheDashboardButton_ShowsTheDefinitionDatesChart()
        {
            Console.NewDatabase();
            // Definition dates 1, 30 and 40 days back; with the 7-day out-of-date value the
            // threshold test reads, one computer is up to date and two are not.
            foreach (object[] pc in new[] { new object[] { "DB-FRESH", -1 }, new object[] { "DB-STALE", -30 }, new object[] { "DB-STALE2", -40 } })
            {
                int id = AddComputer((string)pc[0]);
                Console.Db.ExecuteNonQueryP("update AntiVirus set DefinitionPublishDate = ? where Computer_Idn = ?", DateTime.Today.AddDays((int)pc[1]), id);
            }
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "CyviViaAV");
                Console.Select<PatternFileDateRootNode>(tree);
                Console.Click(tool, "btnDashboard");
                // The chart window is taken as the last open form, the one the dashboard button
                // has just opened.
                Form window = Application.OpenForms.Cast<Form>().Last();
                GroupBox chart = Console.Find<GroupBox>(window);
                Assert.Equal(PatchResources.GetString("TreeNode.PatternFileDates"), chart.Text);
                // The second column of the chart's list holds the count of each row: 1, 2 and 0,
                // matching one fresh and two stale computers.
                Assert.Equal(new[] { "1", "2", "0" }, ((ListView)chart.Controls[0]).Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text));
                window.Close();
            });
        }
    }
}
