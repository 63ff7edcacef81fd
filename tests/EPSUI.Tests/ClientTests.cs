/*
 * Drives the client's Windows Forms screens in-process against LDSecSvc and the list files kept
 * beside the program in Utils.MyPath. Each test gets a fresh temp folder, deleted list and
 * file-info files, and a default Configuration, so no state passes between tests through those
 * files. Modal windows are answered through Dialogs, which takes the expected form names in order
 * with an action for each and records in Seen which ones appeared. Results are read from list
 * views, and database effects through ListCount. Asynchronous UI updates are waited for with Pump.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CyviVia.ManagementSuite.EPS.Client.Tests
{
    /// <summary>
    /// The client's screens against the service stand-in and the files beside the program.
    /// </summary>
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// xunit creates a new instance per test, so each test gets its own folder, which Dispose
        /// deletes.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "EPSUI.Tests." + Guid.NewGuid().ToString("N"));

        public ClientTests()
        {
            Directory.CreateDirectory(temp);
            // Mono's file dialog opens on the desktop folder, which a fresh machine's root has not got.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            // Deletes the permission lists and the file-info files beside the program so each test
            // starts empty; File.Delete does nothing when a file is missing.
            foreach (string list in new[] { "local.db", "remote.db", "FILEINFO.FDB", "FILEINFO.IDX" })
                File.Delete(Path.Combine(Utils.MyPath, list));
            // Resets the static configuration, which earlier tests may have replaced.
            PasswordManager.Configuration = new Configuration();
        }

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        string TempFile(string name, string content)
        {
            string path = Path.Combine(temp, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// SHA-1 of the file's bytes, turned into text by Utils.BytesToString, in the form the
        /// queries below compare against identifier content.
        /// </summary>
        static string Sha1(string file)
        {
            using (SHA1 sha = SHA1.Create())
                return Utils.BytesToString(sha.ComputeHash(File.ReadAllBytes(file)));
        }

        /// <summary>
        /// Opens a list database beside the program and returns the integer result of a scalar
        /// query; used both for COUNT(*) and for reading flags.
        /// </summary>
        static int ListCount(string list, string sql)
        {
            using (var db = new SQLite3DB(Path.Combine(Utils.MyPath, list)))
                return db.ExecuteScalar(sql);
        }

        /// <summary>
        /// Runs the message loop so queued UI updates are processed, until done holds or ten
        /// seconds pass; the final assertion fails the test on timeout.
        /// </summary>
        static void Pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            Assert.True(done());
        }

        /// <summary>
        /// Invokes a protected instance handler such as OnClick by reflection on the given type,
        /// raising the event as a user action would.
        /// </summary>
        static void Raise(object target, Type type, string method, EventArgs args)
        {
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { args });
        }

        /// <summary>
        /// Types the text into the prompt's passwordBox and clicks the given button, OK by default.
        /// </summary>
        static void Answer(Form form, string text, string button = "OK")
        {
            Dialogs.Find<TextBox>(form, "passwordBox").Text = text;
            Dialogs.Click(form, button);
        }

        /// <summary>
        /// Puts the path into the first combo box that is not a drop-down list, which is the
        /// dialog's editable file-name box, then clicks Open.
        /// </summary>
        static void ChooseFile(Form fileDialog, string path)
        {
            Dialogs.AllControls(fileDialog).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            Dialogs.Click(fileDialog, "Open");
        }

        [Fact]
        public void SettingsModeSwitchAsksThePasswordThenTheTimeout()
        {
            // The prompt accepts the password whose hash is stored here, "pw".
            PasswordManager.Configuration = new Configuration { PasswordHash = PasswordManager.Hash("pw"), CoreServer = "Core" };
            var service = new LDSecSvc();
            var switches = new List<string>();
            // Collects the target of each Mode switch event; the lock guards the list because it
            // is also read on the test thread below.
            service.RealtimeEvent += e => { if (e.Operation == "Mode switch") lock (switches) switches.Add(e.target); };
            using (var settings = new SettingsForm(service))
            {
                settings.StatusRefresh();
                var combo = Dialogs.Find<ComboBox>(settings, "comboWhiteListMode");

                // Kept so the message box action can close the prompt after acknowledging the
                // error, which ends the attempt.
                Form password = null;
                using (var dialogs = new Dialogs()
                    .Then("PasswordForm", f => { password = f; Answer(f, "wrong"); })
                    .Then("MessageBoxForm", f => { Dialogs.Click(f, "OK"); password.Close(); }))
                {
                    // Selecting index 1 starts a switch. The wrong password brings up a message
                    // box, and once the prompt is closed the service stays Blocking and the combo
                    // shows it again.
                    combo.SelectedIndex = 1;
                    Assert.Equal(new[] { "PasswordForm", "MessageBoxForm" }, dialogs.Seen);
                }
                Assert.Equal(Mode.Blocking, service.WhiteListMode);
                Assert.Equal("Blocking", combo.Text);

                // A correct password leads to the timeout dialog; choosing 5 shows up in the event
                // target as Logging (5 min).
                using (var dialogs = new Dialogs()
                    .Then("PasswordForm", f => Answer(f, "pw"))
                    .Then("ModeSwitchForm", f => { Dialogs.Find<NumericUpDown>(f, "numTimeout").Value = 5; Dialogs.Click(f, "OK"); }))
                {
                    combo.SelectedIndex = 2;
                }
                Assert.Equal(Mode.Logging, service.WhiteListMode);
                Assert.Equal("Logging", combo.Text);

                // An authorization code for the request shown allows a 15-minute switch, with no
                // choice of time.
                using (var dialogs = new Dialogs().Then("PasswordForm", f =>
                    Answer(f, new AuthorizationCodeReply("core").GenerateAuthorizationCode(Dialogs.Find<TextBox>(f, "requestCodeBox").Text, out _))))
                {
                    Dialogs.Find<ComboBox>(settings, "comboFirewallMode").SelectedIndex = 0;
                    Assert.Equal(new[] { "PasswordForm" }, dialogs.Seen);
                }
                Assert.Equal(Mode.Disabled, service.FirewallMode);
                lock (switches)
                    Assert.Equal(new[] { "WhiteList: Logging (5 min)", "Firewall: Disabled (15 min)" }, switches);
            }
        }

        [Fact]
        public void SettingsModeSwitchCancelledAtTheTimeoutShowsTheServiceMode()
        {
            PasswordManager.Configuration = new Configuration { PasswordHash = PasswordManager.Hash("pw"), CoreServer = "Core" };
            var service = new LDSecSvc();
            using (var settings = new SettingsForm(service))
            {
                settings.StatusRefresh();
                var combo = Dialogs.Find<ComboBox>(settings, "comboWhiteListMode");
                using (var dialogs = new Dialogs().Then("PasswordForm", f => Answer(f, "pw")))
                {
                    // ModeSwitchForm appears but has no action here, so the switch is not
                    // confirmed; both the service and the combo stay Blocking.
                    combo.SelectedIndex = 2;
                    Assert.Equal(new[] { "PasswordForm", "ModeSwitchForm" }, dialogs.Seen);
                }
                Assert.Equal(Mode.Blocking, service.WhiteListMode);
                Assert.Equal("Blocking", combo.Text);
            }
        }

        [Fact]
        public void DeviceControlFollowsApplicationControl()
        {
            PasswordManager.Configuration = new Configuration { PasswordHash = PasswordManager.Hash("pw") };
            var service = new LDSecSvc();
            using (var settings = new SettingsForm(service))
            {
                settings.StatusRefresh();
                Control toggle = settings.Controls.Find("toggleAppControl", true).Single();
                using (var dialogs = new Dialogs().Then("PasswordForm", f => Answer(f, "pw")))
                {
                    // Switching application control off asks for the password, and also turns
                    // device control off and disables the settings group.
                    Raise(toggle, typeof(Control), "OnClick", EventArgs.Empty);
                    Assert.Equal(new[] { "PasswordForm" }, dialogs.Seen);
                }
                Assert.False(service.AppControlEnabled);
                Assert.False(service.DcmEnabled);
                Assert.False(Dialogs.Find<Panel>(settings, "groupBox").Enabled);

                // Switching on asks for nothing and gives device control back its mode.
                using (var dialogs = new Dialogs())
                {
                    Raise(toggle, typeof(Control), "OnClick", EventArgs.Empty);
                    Assert.Empty(dialogs.Seen);
                }
                Assert.True(service.AppControlEnabled);
                Assert.True(service.DcmEnabled);
            }
        }

        [Fact]
        public void TrustedFileListAddsFiltersSortsAndRemoves()
        {
            // Two files in the temp folder; for each, the add button opens the file dialog, then
            // the message box button chosen decides whether the file is trusted locally or
            // globally.
            string alpha = TempFile("alpha.exe", "A"), beta = TempFile("beta.exe", "B");
            var service = new LDSecSvc();
            using (var form = new FormTrustedFileList(service, new Configuration { UseLocalPermissionList = true }))
            {
                form.Show();
                var list = Dialogs.Find<ListView>(form, "trustedFilesLV");
                var tools = Dialogs.Find<ToolStrip>(form, "trustedFilesToolStrip").Items;
                // Reads the virtual list row by row as the path followed by the second column,
                // which shows the scope.
                Func<string[]> rows = () => Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].Text + " " + list.Items[i].SubItems[1].Text).ToArray();

                foreach (var add in new[] { Tuple.Create(alpha, "locally"), Tuple.Create(beta, "globally") })
                {
                    using (var dialogs = new Dialogs().Then("DialogForm", f => ChooseFile(f, add.Item1)).Then("MsgBox", f => Dialogs.Click(f, add.Item2)))
                    {
                        tools["trustedFilesAddBtn"].PerformClick();
                        Assert.Equal(new[] { "DialogForm", "MsgBox" }, dialogs.Seen);
                    }
                }
                Assert.Equal(new[] { alpha + " locally", beta + " globally" }, rows());

                // A click on column 0 reverses the path order here, putting beta before alpha.
                Raise(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.Equal(new[] { beta + " globally", alpha + " locally" }, rows());

                Assert.Equal(150, ((ToolStripTextBox)tools["filterTextBox"]).Width); // the box the user types the filter in is seen
                ((ToolStripTextBox)tools["filterTextBox"]).Text = "alp";
                tools["filterListBtn"].PerformClick();
                Assert.Equal(new[] { alpha + " locally" }, rows());
                tools["clearFilterBtn"].PerformClick();
                Assert.Equal(2, list.VirtualListSize);

                // The first click on the display-local button hides local entries and the second
                // shows them again.
                tools["trustedFilesDisplayLocal"].PerformClick();
                Assert.Equal(new[] { beta + " globally" }, rows());
                tools["trustedFilesDisplayLocal"].PerformClick();

                // alpha is selected at its current row, which depends on the sort above. Removing
                // it empties the entries table, since alpha was the only local entry.
                list.SelectedIndices.Add(Array.IndexOf(rows(), alpha + " locally"));
                tools["trustedFilesRemoveBtn"].PerformClick();
                Assert.Equal(new[] { beta + " globally" }, rows());
                Assert.Equal(0, ListCount("local.db", "SELECT COUNT(*) FROM entries"));
            }
        }

        [Fact]
        public void LocalEntriesAreOnlyShownGrayWhileTheLocalListIsNotUsed()
        {
            string alpha = TempFile("alpha.exe", "A");
            var service = new LDSecSvc();
            // alpha is put into the local list through the service before the form opens, giving
            // one row in local.db.
            service.TrustedFilesAdd(false, alpha, EpsPermissions.elmAllowExecution, false, 0, 0);
            using (var form = new FormTrustedFileList(service, new Configuration { UseLocalPermissionList = false }))
            {
                form.Show();
                form.OnTabActivate();
                var list = Dialogs.Find<ListView>(form, "trustedFilesLV");
                var tools = Dialogs.Find<ToolStrip>(form, "trustedFilesToolStrip").Items;
                // With UseLocalPermissionList false, the local entry is hidden at first; after the
                // display toggle it shows in gray.
                Assert.Equal(0, list.VirtualListSize);

                tools["trustedFilesDisplayLocal"].PerformClick();
                Assert.Equal(1, list.VirtualListSize);
                Assert.Equal(System.Drawing.Color.Gray, list.Items[0].ForeColor);

                list.SelectedIndices.Add(0);
                // Remove on a gray entry leaves it in local.db, so the count stays 1.
                tools["trustedFilesRemoveBtn"].PerformClick();
                Assert.Equal(1, ListCount("local.db", "SELECT COUNT(*) FROM entries"));
            }
        }

        [Fact]
        public void ShellShowsServiceEventsAndTheirContextActions()
        {
            string intruder = TempFile("intruder.exe", "X");
            var service = new LDSecSvc();
            using (var shell = new MainForm(service, new StartupList(), new Configuration { UseLocalPermissionList = true }))
            {
                shell.Show();
                // A left mouse down on btnReport opens the report view, whose DetailedActivity
                // view holds the events list.
                Raise(shell.Controls.Find("btnReport", true).Single(), typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                shell.Report.SelectView(ReportForm.ViewType.DetailedActivity);
                ListView events = shell.Report.frmEvents.EventListView;
                // The started program is reported asynchronously, so the row is awaited with Pump;
                // column 3 holds the path and column 2 the file name.
                service.ProgramStarted(4242, intruder);
                ListViewItem item = null;
                Pump(() => (item = events.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[3].Text == intruder)) != null);
                Assert.Equal("intruder.exe", item.SubItems[2].Text);
                // Image index 0 marks the new event; it becomes 3 once the file is learned locally
                // below.
                Assert.Equal(0, item.ImageIndex);

                item.Selected = true;
                // Selecting the row builds its context menu asynchronously, so the menu is awaited
                // too.
                Pump(() => events.ContextMenuStrip != null);
                ToolStripItemCollection menu = events.ContextMenuStrip.Items;

                // Each menu item acts on the selected event. Notify marks the path permanent in
                // EventCache; request appends a line with path and SHA-1 to
                // AdminRequest.RequestsFile; learn stores the hash in local.db, changes the icon
                // and removes the menu.
                menu["notifyViolationsMenuItem"].PerformClick();
                Assert.True(EventCache.IsPermanent(intruder));

                menu["requestExceptionToolStripMenuItem"].PerformClick();
                Assert.Contains(";" + intruder + ";" + Sha1(intruder) + ";", File.ReadAllLines(AdminRequest.RequestsFile).Last());

                menu["learnLocallyMenuItem"].PerformClick();
                Assert.Equal(1, ListCount("local.db", "SELECT COUNT(*) FROM identifiers WHERE content='" + Sha1(intruder) + "'"));
                Assert.Equal(3, item.ImageIndex);
                Assert.Null(events.ContextMenuStrip);
            }
        }

        [Fact]
        public void EventsListKeepsTheNewest101()
        {
            using (var form = new FormEvents(new LDSecSvc(), new Configuration()))
            {
                form.Show();
                // 105 events are signalled and the newest is awaited; the list keeps 101, so the
                // first four are dropped.
                for (int i = 0; i < 105; i++)
                    form.SignalEvent(new ServiceRealtimeEvent { dateTime = DateTime.Now, Operation = "op", target = "t" + i, action = ServiceRealtimeEvent.Action.Info });
                Pump(() => form.EventListView.Items.Cast<ListViewItem>().Any(i => i.SubItems[3].Text == "t104"));
                Assert.Equal(101, form.EventListView.Items.Count);
            }
        }

        [Fact]
        public void EventsListDropsTheOldestWhateverTheSort()
        {
            using (var form = new FormEvents(new LDSecSvc(), new Configuration()))
            {
                form.Show();
                DateTime start = DateTime.Now;
                // t0 alone has operation a, so sorting by column 1 moves it away from its time
                // position. The added event must still push out t0, the oldest by time, leaving t1
                // to t101.
                for (int i = 0; i < 101; i++)
                    form.SignalEvent(new ServiceRealtimeEvent { dateTime = start.AddSeconds(i), Operation = i == 0 ? "a" : "b", target = "t" + i, action = ServiceRealtimeEvent.Action.Info });
                Pump(() => form.EventListView.Items.Count == 101);
                ListViewColumnSorter.OnColumnClickSort(new ColumnClickEventArgs(1), form.EventListView);
                form.SignalEvent(new ServiceRealtimeEvent { dateTime = start.AddSeconds(101), Operation = "b", target = "t101", action = ServiceRealtimeEvent.Action.Info });
                Pump(() => form.EventListView.Items.Cast<ListViewItem>().Any(i => i.SubItems[3].Text == "t101"));
                Assert.Equal(Enumerable.Range(1, 101).Select(i => "t" + i).OrderBy(t => t),
                    form.EventListView.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).OrderBy(t => t));
            }
        }

        [Fact]
        public void ActivityLogFiltersExportsAndDeletes()
        {
            // The three header lines are skipped. Each data line holds a severity code, path, an
            // unused field, time, operation and action. The short line and the line with a
            // non-numeric code are dropped. By default only codes 5 and 4 show, as Highest and
            // High.
            string log = TempFile("BVD.RPT", string.Join("\n",
                "h1", "h2", "h3",
                "5;/bin/a;x;2026-01-02 10:00:00;Program execution;Deny",
                "2;/bin/b;x;2026-01-01 10:00:00;Trusted file added;Info",
                "4;/bin/c;x;2026-01-03 10:00:00;Mode switch;Info",
                "short;line",
                "x;/bin/d;x;2026-01-03 10:00:00;E;A"));
            // Exports go to the product settings folder, which may not exist yet.
            Directory.CreateDirectory(Utils.GetProdSettingsDir());
            using (var form = new EventsHistoryForm())
            {
                var list = Dialogs.Find<ListView>(form, "historyLV");
                var tools = Dialogs.Find<ToolStrip>(form, "historyToolStrip").Items;
                Assert.True(form.LoadFromFile(log));
                Assert.Equal(new[] { "Highest /bin/a", "High /bin/c" }, list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));

                tools["toolStripXls"].PerformClick();
                // The CSV line replaces the code with its severity name and leaves out the unused
                // third field.
                Assert.Equal("Highest;/bin/a;2026-01-02 10:00:00;Program execution;Deny",
                    File.ReadAllLines(Path.Combine(Utils.GetProdSettingsDir(), "EventsHistory.csv"))[0]);
                tools["toolStripHtml"].PerformClick();
                Assert.Contains("<td class=\"c0\" nowrap>/bin/c</td>", File.ReadAllText(Path.Combine(Utils.GetProdSettingsDir(), "EventsHistory.html")));

                // Choosing a severity from the menu while the form is modal closes it with Retry;
                // after a reload with Low chosen, code 2 shows too, giving three rows.
                using (new Dialogs().Then("EventsHistoryForm", f => ((ToolStripDropDownButton)tools["toolStripSeverityDropDown"]).DropDownItems["toolStripMenuItemSeverityLow"].PerformClick()))
                    Assert.Equal(DialogResult.Retry, form.ShowDialog());
                form.LoadFromFile(log);
                Assert.Equal(3, list.Items.Count);

                // Delete asks for confirmation; Yes removes the log file and clears the list.
                using (new Dialogs()
                    .Then("EventsHistoryForm", f => { tools["toolStripDelete"].PerformClick(); f.Close(); })
                    .Then("MessageBoxForm", f => Dialogs.Click(f, "Yes")))
                {
                    form.ShowDialog();
                }
                Assert.False(File.Exists(log));
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void ProgramNetworkListsTheFileinfoEntries()
        {
            var idx = new StringBuilder();
            using (var fdb = new BinaryWriter(File.Create(Path.Combine(Utils.MyPath, "FILEINFO.FDB"))))
            using (MD5 md5 = MD5.Create())
            {
                // curl and sshd get an FDB record and unrecorded gets none. Every name gets an IDX
                // section keyed by the hex MD5 of its name, with X holding the name.
                foreach (var program in new[] { Tuple.Create("curl", 0x200u), Tuple.Create("sshd", 0x220u), Tuple.Create("unrecorded", 0u) })
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(program.Item1));
                    if (program.Item2 != 0)
                    {
                        // Record layout as written: a uint, the 16-byte hash, then a uint of
                        // flags. In the expected rows, 0x200 marks one column with x and 0x220
                        // marks two, while the name with no record has both columns empty.
                        fdb.Write(100u);
                        fdb.Write(hash);
                        fdb.Write(program.Item2);
                    }
                    idx.AppendFormat("[{0}]\r\nX={1}\r\nY=2026-01-01 10:00:00\r\n", Utils.BytesToString(hash), program.Item1);
                }
            }
            File.WriteAllText(Path.Combine(Utils.MyPath, "FILEINFO.IDX"), idx.ToString());
            using (var form = new ProgramNetwork())
            {
                form.Show();
                Assert.Equal(new[] { "curl x ", "sshd x x", "unrecorded  " },
                    Dialogs.Find<ListView>(form, "NetworkLV").Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            }
        }

        [Fact]
        public void ProgramInfoShowsTheFileDetails()
        {
            // Any assembly file will do; the expected company, size and file name are computed
            // from the same file.
            string file = typeof(Uri).Assembly.Location;
            string name = null, information = null;
            using (var dialog = new ProgramInfoDialog(file))
            using (new Dialogs().Then("ProgramInfoDialog", f =>
            {
                name = Dialogs.Find<TextBox>(f, "FileNameTextBox").Text;
                information = Dialogs.Find<TextBox>(f, "InformationTextBox").Text;
                f.Close();
            }))
            {
                dialog.AdditionalInformation("SHA1", "0123");
                // Display shows the dialog modally; the Dialogs action reads both boxes and closes
                // it. The pair given to AdditionalInformation before display ends the information
                // text.
                dialog.Display(null);
            }
            Assert.Equal(Path.GetFileName(file), name);
            Assert.Contains("Company: " + FileVersionInfo.GetVersionInfo(file).CompanyName, information);
            // The size is shown in whole kilobytes: the byte length divided by 1024, with integer
            // division rounding down.
            Assert.Contains("File Size: " + new FileInfo(file).Length / 1024 + " KB", information);
            Assert.EndsWith("SHA1: 0123", information);
        }

        [Fact]
        public void InstallAuthorizedSoftwareTrustsThenRunsTheInstaller()
        {
            string marker = Path.Combine(temp, "installed");
            // A shell script that creates a marker file, so that running the installer can be seen
            // afterwards.
            string installer = TempFile("setup.sh", "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x " + installer).WaitForExit();
            using (var dialogs = new Dialogs().Then("DialogForm", f => ChooseFile(f, installer)))
            {
                // Choosing the script in the file dialog stores its hash in local.db with the
                // authorized-installer flag and runs it.
                Utils.InstallAuthorizedSoftware(new LDSecSvc());
                Assert.Equal(new[] { "DialogForm" }, dialogs.Seen);
            }
            Assert.True(File.Exists(marker));
            Assert.Equal((int)EpsPermissions.elmAuthorizedInstaller, ListCount("local.db",
                "SELECT flags FROM entries, identifiers WHERE id=entry AND content='" + Sha1(installer) + "'"));
        }

        [Fact]
        public void ProgramActivityTerminatesTheChosenProgram()
        {
            // A real process to terminate; it is found in the list by its process id in column 1.
            using (Process sleeper = Process.Start("sleep", "60"))
            using (var form = new FormProgramActivity(new LDSecSvc()))
            {
                form.Show();
                form.OnTabActivate();
                var list = Dialogs.Find<ListView>(form, "processLV");
                list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == sleeper.Id.ToString()).Selected = true;
                using (var dialogs = new Dialogs().Then("MessageBoxForm", f => Dialogs.Click(f, "Yes")))
                {
                    // The second context menu item terminates the selected process after a Yes
                    // confirmation; it must exit within five seconds and drop out of the list.
                    list.ContextMenuStrip.Items[1].PerformClick();
                    Assert.Equal(new[] { "MessageBoxForm" }, dialogs.Seen);
                }
                Assert.True(sleeper.WaitForExit(5000));
                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == sleeper.Id.ToString());
            }
        }

        [Fact]
        public void StartupTabListsTheRunKeyEntries()
        {
            const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
            string name = "EPSUI.Tests." + Guid.NewGuid().ToString("N");
            // Adds a value under the current user's Run key, which finally removes again even if
            // an assertion fails; the startup tab lists it with its command line in the Registry
            // group.
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(runKey))
                key.SetValue(name, "/usr/bin/updater --quiet");
            try
            {
                using (var form = new FormStartup(new LDSecSvc(), new StartupList()))
                {
                    form.OnTabActivate();
                    ListViewItem item = Dialogs.Find<ListView>(form, "startupLV").Items.Cast<ListViewItem>().Single(i => i.Text == name);
                    Assert.Equal("/usr/bin/updater --quiet", item.SubItems[1].Text);
                    Assert.Equal("Registry", item.Group.Header);
                }
            }
            finally
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(runKey, true))
                    key.DeleteValue(name);
            }
        }

        [Fact]
        public void ColumnSorterOrdersDatesAndNumbersByValue()
        {
            using (var form = new Form())
            {
                var list = new ListView { View = View.Details };
                form.Controls.Add(list);
                form.Show();
                // The column tags tell ListViewColumnSorter how to compare: the first column as
                // service dates, the second as numbers.
                list.Columns.Add("date").Tag = ListViewColumnSorter.Type.SvcDateTime;
                list.Columns.Add("number").Tag = ListViewColumnSorter.Type.Numeric;
                list.ListViewItemSorter = new ListViewColumnSorter(null);
                foreach (var row in new[] { new[] { "2026-01-10 09:00:00", "10" }, new[] { "2026-01-09 23:00:00", "9" }, new[] { "2026-01-11 00:00:00", "-1" } })
                    list.Items.Add(new ListViewItem(row));
                Func<int, string[]> column = c => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[c].Text).ToArray();

                // After two clicks on column 0 the dates are ordered newest first, by date value
                // rather than as text.
                ListViewColumnSorter.OnColumnClickSort(new ColumnClickEventArgs(0), list);
                ListViewColumnSorter.OnColumnClickSort(new ColumnClickEventArgs(0), list);
                Assert.Equal(new[] { "2026-01-11 00:00:00", "2026-01-10 09:00:00", "2026-01-09 23:00:00" }, column(0));

                // A value that is no unsigned number sorts as text against the others.
                ListViewColumnSorter.OnColumnClickSort(new ColumnClickEventArgs(1), list);
                // 9 before 10 shows that numbers compare by value, since as text "10" would
                // precede "9".
                Assert.Equal(new[] { "-1", "9", "10" }, column(1));
            }
        }
    }
}
