using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    // The console start as its Program joins it (a signed-in main window with 012 loaded, the tool opened by name),
    // on a new core database in the temp folder.
    public sealed class Console : IDisposable
    {
        public readonly string Database = Path.Combine(Path.GetTempPath(), "secconfig-" + Guid.NewGuid().ToString("N") + ".db");
        public readonly FormMain Main;
        public SecurityConfigForm Tool;

        public Console()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", Database);
            CyviVia.ManagementSuite.Database.DBCache.UserData.Clear();
            Main = new FormMain();
            Main.SignIn();
            FormMain.AddPlugin(typeof(SecurityConfigForm).Assembly);
            Main.Show();
            Tool = (SecurityConfigForm)FormMain.GetTool("SecurityConfigForm");
            Application.DoEvents();
        }

        public TreeView Tree { get { return Tool.treeListControl.TreeView; } }

        public const string My = "MySettingsRootNode", Public = "PublicSettingsRootNode";

        // Selects the settings kind of that text under an owner folder (My, Public).
        public TreeListNode Select(string folder, string kind)
        {
            TreeListNode owner = Tree.Nodes[0].Nodes.Cast<TreeListNode>().First(n => n.Text == folder);
            owner.Expand();
            TreeListNode node = owner.Nodes.Cast<TreeListNode>().First(n => n.Text == kind);
            Tree.SelectedNode = node;
            Application.DoEvents();
            return node;
        }

        // The rows the list shows for the selected node.
        public string[] Rows
        {
            get { return Tool.treeListControl.ListView.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray(); }
        }

        public void SelectRow(string name)
        {
            ListView list = Tool.treeListControl.ListView;
            foreach (ListViewItem item in list.Items)
                item.Selected = item.SubItems[1].Text == name;
            Application.DoEvents();
        }

        // Clicks a button of the tool's toolbar.
        public void Click(string button)
        {
            Tool.Field<ToolStripItem>(button).PerformClick();
            Application.DoEvents();
        }

        // A configuration made with the kind's New button in its sheet (named, one check box of a page flipped, OK), read
        // again from the core, then opened with Properties: the sheet shows the check box as it was saved. Returns the
        // value saved.
        public bool RoundTrip<TSheet>(string kind, Type page, string checkBox, string name) where TSheet : ldPropertySheet.ldPropertySheetDialog
        {
            bool saved = false;
            Select(My, kind);
            Dialogs.Answer<TSheet>(() => Click("toolStripButtonNew"), sheet =>
            {
                foreach (Control control in sheet.Controls.Find("configurationName", true))
                    ((ConfigurationName)control).BehaviorName = name;
                CheckBox box = sheet.Page(page).Named<CheckBox>(checkBox);
                box.Checked = saved = !box.Checked;
                sheet.okButton.PerformClick();
            });
            Click("toolStripButtonRefresh");
            SelectRow(name);
            Dialogs.Answer<TSheet>(() => Click("toolStripButtonProperties"), sheet =>
            {
                Xunit.Assert.Equal(saved, sheet.Page(page).Named<CheckBox>(checkBox).Checked);
                sheet.cancelButton.PerformClick();
            });
            return saved;
        }

        // A key pressed in the tool's tree or list.
        public void Press(Control target, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(target, new object[] { new KeyEventArgs(keys) });
            Application.DoEvents();
        }

        public void Dispose()
        {
            Main.Close();
            Main.Dispose();
            File.Delete(Database);
        }
    }
}
