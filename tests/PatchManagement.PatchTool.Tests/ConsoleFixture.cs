using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

// One core database and one console per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    /// <summary>
    /// The console start for each test: a new core database in the temp folder (database/core.sql) with the
    /// test's own rows, the console window with 012 loaded as a plug-in, the Patch and Compliance tool opened by name.
    /// </summary>
    public abstract class ConsoleTest : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "patchtool-test-" + Guid.NewGuid().ToString("N") + ".db");
        protected readonly FormMain Main;
        // What the console's message loop caught while the test ran (a handler's failure fails the test).
        static readonly System.Collections.Generic.List<Exception> caught = new System.Collections.Generic.List<Exception>();

        static ConsoleTest()
        {
            // The suite's registry is Mono's, in a folder beside the tests (read first here): a test may point the core's
            // install folder (Setup\LdmainPath) at its own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetDirectoryName(typeof(ConsoleTest).Assembly.Location), "registry"));
            Application.ThreadException += (s, e) => caught.Add(e.Exception);
        }

        // Closes, after a minute, every dialog still waiting (a test never hangs; the failure names the dialog).
        readonly Timer watchdog = new Timer { Interval = 1000 };
        readonly DateTime started = DateTime.Now;

        protected ConsoleTest()
        {
            watchdog.Tick += (s, e) =>
            {
                if (DateTime.Now - started < TimeSpan.FromMinutes(1))
                    return;
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    caught.Add(new TimeoutException("a dialog waited: " + open.GetType().Name + " " + open.Text + " " + string.Join(" ", All(open).OfType<Label>().Select(l => l.Text))));
                    open.Close();
                }
            };
            watchdog.Start();
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
            // What a console start begins with: no download settings read yet, all definition types shown, no filter or
            // scope chosen, the licence server's refusals.
            PatchSources.Sources = null;
            GlobalBiz.CurrentVulType = VulnerabilityType.ALL;
            GlobalBiz.CurrentFilterIdn = 0;
            GlobalBiz.CurrentScopeIdn = 0;
            GlobalBiz.SetLicenseManager(Global.LicenseManager);
            caught.Clear();
            Main = new FormMain();
            Main.SignIn();
            FormMain.AddPlugin(typeof(PatchForm).Assembly);
            Main.Show();
        }

        protected static CyviViaDatabase Core
        {
            get { return DBCache.db; }
        }

        /// <summary>The tool as the console's Tools menu opens it, loaded.</summary>
        protected PatchForm OpenPatchTool()
        {
            PatchForm tool = (PatchForm)FormMain.GetTool("PatchForm");
            Application.DoEvents();
            return tool;
        }

        /// <summary>A private field of a form or control (its designer's controls).</summary>
        protected static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new ArgumentException("no field " + name);
        }

        /// <summary>Clicks the button as a user does: its tab pages brought to the front first.</summary>
        protected static void Click(Button button)
        {
            for (Control c = button; c != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            button.PerformClick();
        }

        /// <summary>A toolbar item of a form, found by its name among its tool strips and their drop-downs.</summary>
        protected static ToolStripItem ToolItem(Control form, string name)
        {
            foreach (ToolStrip strip in All(form).OfType<ToolStrip>())
                foreach (ToolStripItem item in Items(strip.Items))
                    if (item.Name == name)
                        return item;
            throw new ArgumentException("no tool strip item " + name);
        }

        static System.Collections.Generic.IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem)
                    foreach (ToolStripItem sub in Items(((ToolStripDropDownItem)item).DropDownItems))
                        yield return sub;
            }
        }

        protected static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child))
                    yield return grandchild;
            }
        }

        /// <summary>The texts of the rows the tool's list shows.</summary>
        protected static string[] ListTexts(PatchForm tool)
        {
            return ListTexts(tool.ListView);
        }

        protected static string[] ListTexts(ListView list)
        {
            return Enumerable.Range(0, list.VirtualMode ? list.VirtualListSize : list.Items.Count).Select(i => list.Items[i].Text).ToArray();
        }

        /// <summary>Selects the tree node at that path of texts below the root.</summary>
        protected static TreeNode Select(PatchForm tool, params string[] path)
        {
            TreeNode node = tool.TreeView.Nodes[0];
            foreach (string text in path)
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            tool.TreeView.SelectedNode = (TreeListNode)node;
            Application.DoEvents();
            return node;
        }

        protected static int AddDefinition(string vulId, VulnerabilityType type, Vulnerability.SeverityEnum severity, Vulnerability.Statuses status)
        {
            return Core.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Type", "Severity", "Status", "Fixable" },
                vulId, "INTL", vulId + " title", (int)type, (int)severity, (int)status, 1);
        }

        protected static int AddComputer(string name)
        {
            return Core.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, name, name, "{" + Guid.NewGuid().ToString().ToUpper() + "}", "Workstation");
        }

        /// <summary>Lets the console run until the condition holds; fails the test if it does not within the time.</summary>
        protected static void RunUntil(Func<bool> condition, string what, int seconds = 30)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out waiting for " + what);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Runs the action once a dialog of that type shows (the watchdog closes what keeps waiting).</summary>
        protected static void WhenShown<T>(Action<T> action) where T : Form
        {
            WhenShown(f => f is T, f => action((T)f));
        }

        /// <summary>Answers the next file dialog with the path (its OK button).</summary>
        protected static void AnswerFileDialog(string path)
        {
            WhenShown(f => f.GetType().Name == "DialogForm", f =>
            {
                FileDialog dialog = Field<FileDialog>(f, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        /// <summary>Answers the next message boxes, in turn, with the buttons of those results.</summary>
        protected static void AnswerMessageBox(params DialogResult[] answers)
        {
            if (answers.Length == 0)
                return;
            WhenShown(f => (f.GetType().Name == "MessageForm" || f.GetType().Name == "MessageBoxForm") && f.DialogResult == DialogResult.None, f =>
            {
                AnswerMessageBox(answers.Skip(1).ToArray());
                f.DialogResult = answers[0];
            });
        }

        // The answers still waiting for their dialog; a test's leftovers are dropped when it ends.
        static readonly System.Collections.Generic.List<EventHandler> waiting = new System.Collections.Generic.List<EventHandler>();

        protected static void WhenShown(Func<Form, bool> which, Action<Form> action)
        {
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f));
                if (form == null || !waiting.Remove(onIdle))
                    return;
                Application.Idle -= onIdle;
                action(form);
            };
            waiting.Add(onIdle);
            Application.Idle += onIdle;
        }

        public virtual void Dispose()
        {
            watchdog.Dispose();
            foreach (EventHandler onIdle in waiting)
                Application.Idle -= onIdle;
            waiting.Clear();
            Main.Close();
            Main.Dispose();
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", null);
            try { File.Delete(file); } catch (IOException) { }
            Assert.True(caught.Count == 0, string.Join(Environment.NewLine, caught));
        }
    }
}
