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

        // A configuration made with the kind's New button in its editor (after the dialogs before it are answered): named,
        // one check box of a page flipped, OK; read again from the core, then opened with Properties: the editor shows the
        // check box as it was saved.
        public void RoundTrip<TForm>(string kind, Func<TForm, Control> page, string checkBox, string name, params Action<Form>[] before) where TForm : Form
        {
            bool saved = false;
            Select(My, kind);
            Dialogs.Answer(() => Click("toolStripButtonNew"), before.Concat(new Action<Form>[] { form =>
            {
                TForm editor = Xunit.Assert.IsType<TForm>(form);
                foreach (Control control in editor.Controls.Find("configurationName", true))
                    ((ConfigurationName)control).BehaviorName = name;
                CheckBox box = page(editor).Named<CheckBox>(checkBox);
                box.Checked = saved = !box.Checked;
                Button(editor, true).PerformClick();
            } }).ToArray());
            Click("toolStripButtonRefresh");
            SelectRow(name);
            Dialogs.Answer<TForm>(() => Click("toolStripButtonProperties"), editor =>
            {
                Xunit.Assert.Equal(saved, page(editor).Named<CheckBox>(checkBox).Checked);
                Button(editor, false).PerformClick();
            });
        }

        public void RoundTrip<TSheet>(string kind, Type page, string checkBox, string name, params Action<Form>[] before) where TSheet : ldPropertySheet.ldPropertySheetDialog
        {
            RoundTrip<TSheet>(kind, sheet => sheet.Page(page), checkBox, name, before);
        }

        // A dialog's OK or Cancel button.
        public static Button Button(Form form, bool ok)
        {
            ldPropertySheet.ldPropertySheetDialog sheet = form as ldPropertySheet.ldPropertySheetDialog;
            if (sheet != null)
                return ok ? sheet.okButton : sheet.cancelButton;
            return form.Named<Button>(ok ? "buttonOK" : "buttonCancel");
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
