/*
 * Declares plug-in tool forms, a logon alert, context-menu nodes and a dashboard chart inside the
 * test assembly, then loads that assembly into the console through FormMain.AddPlugin. The tests
 * check how the console finds tools by name, shows alerts, draws and saves dashboard charts,
 * applies a saved column set and runs commands on several selected nodes. Each test points
 * SECURITY_CORE_DB at a new temporary file and deletes it afterwards. The console collection keeps
 * these tests from running in parallel, which matters because AddPlugin, GetTool and
 * LoginAlert.Shown are static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace Plugin.Tools.SecurityConfig
{
    // A plug-in's tool classes, with the two constructors the suite's tools have.
    public class SecurityConfigForm : ToolForm
    {
        /// <summary>
        /// Only OnInitialize sets this. The tool-lookup test reads it to see that the tool GetTool
        /// returned was initialized.
        /// </summary>
        public bool Initialized;

        public SecurityConfigForm()
        {
        }

        public SecurityConfigForm(WinConsoleControl control) : base(control)
        {
        }

        protected override void OnInitialize()
        {
            Initialized = true;
        }
    }
}

namespace Plugin
{
    /// <summary>
    /// The tool-lookup test finds this class both by its short name and by its full name.
    /// </summary>
    public class PatchForm : ToolForm
    {
        public PatchForm()
        {
        }

        public PatchForm(WinConsoleControl control) : base(control)
        {
        }
    }

    // A logon alert that has something to tell once the console user signed in before.
    public class LoginAlert : IAlert
    {
        /// <summary>
        /// This is static, so it counts across every FormMain instance. The alert test resets it
        /// after loading the plug-in.
        /// </summary>
        public static int Shown;
        /// <summary>
        /// Compares against DateTime.MinValue. The alert test expects no showing on the first
        /// sign-in in its new database and one showing on the second.
        /// </summary>
        public bool CanShow { get { return Global.MainForm.PreviousLogin != DateTime.MinValue; } }
        public void Show(System.Windows.Forms.Form owner) { Shown++; }
    }

    // A node with a command that applies to several selected nodes at once.
    public class ScanNode : TreeListNode
    {
        /// <summary>
        /// Holds one entry per handler call, so a test can see how often, and with which arguments,
        /// this node's command ran.
        /// </summary>
        public readonly List<WinconsoleEventArgs> Calls = new List<WinconsoleEventArgs>();

        public ScanNode(string text) : base(text)
        {
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            // The two entries differ only in the third argument. With two nodes selected, the
            // multi-selection test expects Scan now enabled and Repair disabled.
            menu.Add("@Scan now", (s, e) => Calls.Add((WinconsoleEventArgs)e), true, true);
            menu.Add("@Repair", (s, e) => Calls.Add((WinconsoleEventArgs)e), false, true);
        }
    }

    public class FolderNode : TreeListNode
    {
        public FolderNode() : base("Devices")
        {
        }

        protected override void OnShowListItems(ArrayList items)
        {
            // The multi-selection test selects these two items together.
            items.Add(new ScanNode("PC1"));
            items.Add(new ScanNode("PC2"));
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Text", "Name", 100);
        }
    }
    // A chart a dashboard keeps: the devices per severity of the dashboard's definition kind.
    public class SeverityChart : TreeListNode, CyviVia.ManagementSuite.WinConsole.Charts.IChartDataProvider3
    {
        /// <summary>
        /// With no Kind setting, the test expects the title to read "Severity " with nothing after
        /// the space.
        /// </summary>
        public string Title { get { return "Severity " + Settings.GetSetting("Kind"); } }
        public CyviVia.ManagementSuite.Data.NameValueList Settings { get; set; } = new CyviVia.ManagementSuite.Data.NameValueList();
        /// <summary>
        /// Returns one row whose device count is the numeric CurrentVulType, so the drawn list
        /// shows which definition kind the node handed the chart. DashboardHelper must be set
        /// before this runs.
        /// </summary>
        public System.Data.DataTable GetChartData()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("Severity", typeof(string));
            table.Columns.Add("Devices", typeof(int));
            table.Rows.Add("Critical", (int)DashboardHelper.CurrentVulType);
            return table;
        }
        public System.Windows.Forms.DataVisualization.Charting.SeriesChartType GetChartType() { return System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column; }
        public void PutChartType(System.Windows.Forms.DataVisualization.Charting.SeriesChartType chartType) { }
        public bool GetDisplayOthersValue() { return false; }
        public void PutDisplayOthersValue(bool displayOthersValue) { }
        /// <summary>
        /// Sets Kind to Patch without showing anything and returns true. The chart-picker test
        /// expects this setting to be saved with the dashboard and the title to be redrawn.
        /// </summary>
        public bool PropertiesDialog() { Settings.AddSetting("Kind", "Patch"); return true; }
        public bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName) { return false; }
        public CyviVia.ManagementSuite.WinConsole.Charts.IDashboardHelper DashboardHelper { get; set; }
        public string ChartID { get; set; }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Tests
{
    [Collection("console")]
    public class ConsoleHostTests : IDisposable
    {
        readonly string database = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".db");

        public ConsoleHostTests()
        {
            // Set in the constructor so it is in place before any test body builds a FormMain or
            // reads the database.
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", database);
        }

        public void Dispose()
        {
            System.IO.File.Delete(database);
        }

        [Fact]
        public void GetTool_OpensAToolOfALoadedPluginByTheNamesThePluginPasses()
        {
            // A FormMain exists before the static AddPlugin and GetTool calls. The test later
            // checks main.ActiveTool, so the opened tool must become this instance's active tool.
            using (FormMain main = new FormMain())
            {
                FormMain.AddPlugin(typeof(Plugin.PatchForm).Assembly);

                ToolForm patch = FormMain.GetTool("PatchForm", false, true);
                Assert.IsType<Plugin.PatchForm>(patch);
                // The full type name returns the same instance, so an opened tool is kept and
                // reused rather than created again.
                Assert.Same(patch, FormMain.GetTool("Plugin.PatchForm"));
                Assert.Same(main.ActiveTool, patch);

                // A namespace that holds one tool class names that tool.
                ToolForm config = FormMain.GetTool("Plugin.Tools.SecurityConfig");
                // Initialized shows that OnInitialize ran on the tool GetTool returned.
                Assert.True(((Plugin.Tools.SecurityConfig.SecurityConfigForm)config).Initialized);

                // The console's own scheduled tasks tool, as plug-ins ask for it.
                Assert.IsAssignableFrom<IScheduler>(FormMain.GetTool("TaskSchedulerForm", false, true));

                // Closing by short name drops the kept instance, so the next GetTool builds a new
                // one.
                main.CloseTool("SecurityConfigForm");
                Assert.NotSame(config, FormMain.GetTool("SecurityConfigForm"));
            }
        }

        [Fact]
        public void APluginsLogonAlertShowsWhenTheConsoleUserHadSignedInBefore()
        {
            FormMain.AddPlugin(typeof(Plugin.LoginAlert).Assembly);
            // Reset after AddPlugin because this static count may still hold showings from earlier
            // tests in the run.
            Plugin.LoginAlert.Shown = 0;
            using (FormMain first = new FormMain())
            {
                // Both forms sign in against the same database file. The first sign-in has none
                // before it, so no alert is expected; the second follows the first and expects
                // exactly one.
                first.SignIn();
                first.Show();
            }
            Assert.Equal(0, Plugin.LoginAlert.Shown);
            using (FormMain second = new FormMain())
            {
                second.SignIn();
                second.Show();
            }
            Assert.Equal(1, Plugin.LoginAlert.Shown);
        }

        [Fact]
        public void ADashboardNodeShowsItsDashboardsChartsForItsDefinitionKind()
        {
            var dashboard = CyviVia.ManagementSuite.Data.ChartData.EDashboard.FindOrCreateDefaultDashboard("Security activity", CyviVia.ManagementSuite.Data.ChartData.ChartCategoryEnum.Patch);
            // Classname carries the plug-in's full type name. Kind is stored per chart in its
            // Settings, and the title drawn later reads "Severity AV" from it.
            var chart = new CyviVia.ManagementSuite.Data.ChartData.DBChart { Assembly = "tests", Classname = typeof(Plugin.SeverityChart).FullName };
            chart.Settings.AddSetting("Kind", "AV");
            dashboard.Charts.Add(chart);
            Assert.NotEqual("", dashboard.SaveToDB());

            // The user's dashboard of that name, found again with its charts.
            dashboard = CyviVia.ManagementSuite.Data.ChartData.EDashboard.FindOrCreateDefaultDashboard("Security activity", CyviVia.ManagementSuite.Data.ChartData.ChartCategoryEnum.Patch);
            // Built from the reloaded dashboard with the AV kind. The assertions read node.Panel
            // straight after construction, so the charts are in place by then.
            DashboardHelperNode node = new DashboardHelperNode(dashboard, CyviVia.ManagementSuite.Data.VulnerabilityType.AV, 0, 0);
            // Each chart appears as a GroupBox titled with the chart's Title and holding a
            // ListView of the chart's data.
            var charts = node.Panel.Controls.OfType<System.Windows.Forms.GroupBox>().ToList();
            Assert.Single(charts);
            Assert.Equal("Severity AV", charts[0].Text);
            var list = (System.Windows.Forms.ListView)charts[0].Controls[0];
            // SubItems[1] is the Devices column, which holds (int)AV, so the node gave the chart
            // AV as its CurrentVulType.
            Assert.Equal(((int)CyviVia.ManagementSuite.Data.VulnerabilityType.AV).ToString(), list.Items[0].SubItems[1].Text);
        }

        [Fact]
        public void AddCharts_PutsTheChartClassPickedInTheDashboardNodesDashboard_WhichKeepsItsEditedSettings()
        {
            using (FormMain main = new FormMain())
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                FormMain.AddPlugin(typeof(Plugin.SeverityChart).Assembly);
                TreeListControl control = new TreeListControl();
                // The control sits on a shown form before its nodes are set and selected, as in
                // the multi-selection test.
                form.Controls.Add(control);
                form.Show();
                var dashboard = CyviVia.ManagementSuite.Data.ChartData.EDashboard.FindOrCreateDefaultDashboard("Patch", CyviVia.ManagementSuite.Data.ChartData.ChartCategoryEnum.Patch);
                DashboardHelperNode node = new DashboardHelperNode(dashboard, CyviVia.ManagementSuite.Data.VulnerabilityType.AV, 0, 0);
                control.SetRootTreeNodes(new TreeListNode[] { node });
                control.TreeView.SelectedNode = node;

                // The user checks the plug-in's chart in the console's chart picker and presses OK (cancelled if it never shows it).
                int ticks = 0;
                // A Windows Forms timer ticks on the UI thread through the message loop, so it can
                // act as the user while ExecuteCommand is still waiting on the picker.
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };
                user.Tick += (s, e) =>
                {
                    // Ticks that come before the picker is open do nothing and are not counted.
                    AddChartsForm picker = System.Windows.Forms.Application.OpenForms.OfType<AddChartsForm>().FirstOrDefault();
                    if (picker == null)
                        return;
                    var charts = picker.Controls.OfType<System.Windows.Forms.CheckedListBox>().Single();
                    for (int i = 0; i < charts.Items.Count; i++)
                        charts.SetItemChecked(i, charts.Items[i].ToString().StartsWith("Severity"));
                    // Checks exactly the items whose text begins with Severity. OK needs one such
                    // item and fewer than 50 counted ticks, otherwise the answer is Cancel;
                    // setting DialogResult on a modal form closes it.
                    picker.DialogResult = ++ticks < 50 && charts.CheckedItems.Count == 1 ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
                };
                user.Start();
                Assert.True(control.IsMenuItemEnabled(control.PopupContextMenu(), "@MenuItemAddCharts"));
                control.ExecuteCommand("@MenuItemAddCharts");
                // Stopped so that it cannot answer any later dialog.
                user.Stop();

                var box = (System.Windows.Forms.GroupBox)node.Panel.Controls[0];
                // The new chart has no Kind yet, hence the bare title.
                Assert.Equal("Severity ", box.Text);
                // Reloaded from the database to show that the picked class was saved, not just
                // drawn.
                dashboard = CyviVia.ManagementSuite.Data.ChartData.EDashboard.FindOrCreateDefaultDashboard("Patch", CyviVia.ManagementSuite.Data.ChartData.ChartCategoryEnum.Patch);
                Assert.Equal(typeof(Plugin.SeverityChart).FullName, dashboard.Charts.Single().Classname);

                // The chart's Properties: what its dialog set is kept in the dashboard, and the chart is drawn again.
                box.Controls[0].ContextMenu.MenuItems[0].PerformClick();
                // Panel.Controls[0] is read again after the click. The title now carries the Kind
                // the dialog set.
                Assert.Equal("Severity Patch", node.Panel.Controls[0].Text);
                dashboard = CyviVia.ManagementSuite.Data.ChartData.EDashboard.FindOrCreateDefaultDashboard("Patch", CyviVia.ManagementSuite.Data.ChartData.ChartCategoryEnum.Patch);
                Assert.Equal("Patch", dashboard.Charts.Single().Settings.GetSetting("Kind"));
            }
        }

        [Fact]
        public void ADeviceListShowsTheColumnSetChosenForIt_KeptToTheDevicesTheFilterAdds()
        {
            Database.CyviViaDatabase db = Database.DBCache.db;
            // In this new database PC1 gets Computer_Idn 1 and PC2 gets 2, so action code 115 goes
            // to PC2 and code 114 to PC1.
            db.ExecuteNonQuery("insert into Computer (DeviceName, DisplayName, DeviceID, Type) values ('PC1', 'PC1', '{1}', 'Workstation')");
            db.ExecuteNonQuery("insert into Computer (DeviceName, DisplayName, DeviceID, Type) values ('PC2', 'PC2', '{2}', 'Server')");
            db.ExecuteNonQuery("insert into DeviceControlAction (Computer_Idn, ActionCode) values (2, 115)");
            db.ExecuteNonQuery("insert into DeviceControlAction (Computer_Idn, ActionCode) values (1, 114)");
            Tools.ColumnSets.ColumnSet set = new Tools.ColumnSets.ColumnSet(0) { Text = "Names and types" };
            // The set maps the display name to Name and the type to Type, the two headers the list
            // must show.
            set.Save(new[] { new Groups.CustomColumn("Name", Database.Bnf.Computer.DisplayName), new Groups.CustomColumn("Type", Database.Bnf.Computer.Type) });
            // The setting's name is the node's name, BlockedDevices, followed by the current
            // console user's ID. Its value is the saved set's ID, and the node is expected to take
            // its columns from it.
            Data.PatchSettings.SetIntValue("BlockedDevices" + Data.DBConsoleUser.CurrentUser.ID, set.ID);

            WinConsoleListView list = new WinConsoleListView();
            // Declared first because the callback uses node, and C# does not let a lambda read a
            // local inside that local's own initializer.
            InvisibleTreeListNodeWithDalColumnSelector node = null;
            node = new InvisibleTreeListNodeWithDalColumnSelector("BlockedDevices", list, items =>
            {
                // Filtering on code 115 keeps only PC2 and leaves out PC1's 114 row.
                string sql = TreeListNode.AddDeviceControlActionFilterToDalQuery(node.GetSql(""), 115);
                foreach (System.Data.DataRow row in db.ExecuteDataTable(sql).Rows)
                    items.Add(new ComputerWithNoGroupMenuOptions(row, node.ColumnBnfs));
            });
            // Refresh runs the callback and fills the list.
            node.Refresh();

            Assert.Equal(new[] { "Name", "Type" }, list.Columns.Cast<System.Windows.Forms.ColumnHeader>().Select(c => c.Text));
            Assert.Single(list.Items.Cast<System.Windows.Forms.ListViewItem>());
            Assert.Equal("PC2", list.Items[0].Text);
            // SubItems[1] is the Type column taken from the column set.
            Assert.Equal("Server", list.Items[0].SubItems[1].Text);
        }

        [Fact]
        public void ExecuteCommand_CallsTheHandlerOfEachSelectedNode_TheFirstOneToldSo()
        {
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                TreeListControl control = new TreeListControl();
                form.Controls.Add(control);
                form.Show();
                Plugin.FolderNode folder = new Plugin.FolderNode();
                control.SetRootTreeNodes(new TreeListNode[] { folder });
                control.TreeView.SelectedNode = folder;
                // Selecting the folder listed its two ScanNode items.
                Assert.Equal(2, control.ListView.Items.Count);
                control.ListView.Items[0].Selected = true;
                control.ListView.Items[1].Selected = true;
                // Each list item carries the tree node it shows, reached through its TreeNode
                // property.
                Plugin.ScanNode first = (Plugin.ScanNode)((WinConsoleListViewItem)control.ListView.Items[0]).TreeNode;
                Plugin.ScanNode second = (Plugin.ScanNode)((WinConsoleListViewItem)control.ListView.Items[1]).TreeNode;

                WinConsoleContextMenu menu = control.PopupContextMenu();
                Assert.True(control.IsMenuItemEnabled(menu, "@Scan now"));
                Assert.False(control.IsMenuItemEnabled(menu, "@Repair"));

                // Runs the handler once for each selected node. Only the first node's call has
                // bFirstHandler set, and every call carries all the selected nodes.
                control.ExecuteCommand("@Scan now");
                // Listing the nodes made the folder their parent.
                Assert.Same(folder, first.Parent);
                Assert.True(first.Calls[0].bFirstHandler);
                Assert.False(second.Calls[0].bFirstHandler);
                Assert.Equal(2, first.Calls[0].Nodes.Count);

                // A command for one node does not run on a selection of two.
                control.ExecuteCommand("@Repair");
                // There is still only one call, because Repair did nothing on the two-node
                // selection.
                Assert.Single(first.Calls);
            }
        }
    }
}
