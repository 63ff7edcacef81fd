using System;
using System.Collections;
using System.Collections.Generic;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace Plugin.Tools.SecurityConfig
{
    // A plug-in's tool classes, with the two constructors the suite's tools have.
    public class SecurityConfigForm : ToolForm
    {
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
    public class PatchForm : ToolForm
    {
        public PatchForm()
        {
        }

        public PatchForm(WinConsoleControl control) : base(control)
        {
        }
    }

    // A node with a command that applies to several selected nodes at once.
    public class ScanNode : TreeListNode
    {
        public readonly List<WinconsoleEventArgs> Calls = new List<WinconsoleEventArgs>();

        public ScanNode(string text) : base(text)
        {
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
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
            items.Add(new ScanNode("PC1"));
            items.Add(new ScanNode("PC2"));
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Text", "Name", 100);
        }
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
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", database);
        }

        public void Dispose()
        {
            System.IO.File.Delete(database);
        }

        [Fact]
        public void GetTool_OpensAToolOfALoadedPluginByTheNamesThePluginPasses()
        {
            using (FormMain main = new FormMain())
            {
                FormMain.AddPlugin(typeof(Plugin.PatchForm).Assembly);

                ToolForm patch = FormMain.GetTool("PatchForm", false, true);
                Assert.IsType<Plugin.PatchForm>(patch);
                Assert.Same(patch, FormMain.GetTool("Plugin.PatchForm"));
                Assert.Same(main.ActiveTool, patch);

                // A namespace that holds one tool class names that tool.
                ToolForm config = FormMain.GetTool("Plugin.Tools.SecurityConfig");
                Assert.True(((Plugin.Tools.SecurityConfig.SecurityConfigForm)config).Initialized);

                // The console's own scheduled tasks tool, as plug-ins ask for it.
                Assert.IsAssignableFrom<IScheduler>(FormMain.GetTool("TaskSchedulerForm", false, true));

                main.CloseTool("SecurityConfigForm");
                Assert.NotSame(config, FormMain.GetTool("SecurityConfigForm"));
            }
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
                Assert.Equal(2, control.ListView.Items.Count);
                control.ListView.Items[0].Selected = true;
                control.ListView.Items[1].Selected = true;
                Plugin.ScanNode first = (Plugin.ScanNode)((WinConsoleListViewItem)control.ListView.Items[0]).TreeNode;
                Plugin.ScanNode second = (Plugin.ScanNode)((WinConsoleListViewItem)control.ListView.Items[1]).TreeNode;

                WinConsoleContextMenu menu = control.PopupContextMenu();
                Assert.True(control.IsMenuItemEnabled(menu, "@Scan now"));
                Assert.False(control.IsMenuItemEnabled(menu, "@Repair"));

                control.ExecuteCommand("@Scan now");
                Assert.True(first.Calls[0].bFirstHandler);
                Assert.False(second.Calls[0].bFirstHandler);
                Assert.Equal(2, first.Calls[0].Nodes.Count);

                // A command for one node does not run on a selection of two.
                control.ExecuteCommand("@Repair");
                Assert.Single(first.Calls);
            }
        }
    }
}
