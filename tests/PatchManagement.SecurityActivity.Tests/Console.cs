using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    /// <summary>The console start as the tests use it: a new core database of this run, the console window signed in with
    /// the plug-in loaded, the test's body on its UI thread; a dialog the body opens is answered by the test, or fails it.</summary>
    static class Console
    {
        /// <summary>Points the console at a new core database (made from database/core.sql) for the test's own rows.</summary>
        public static Database.CyviViaDatabase NewDatabase()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SecurityActivity.Tests." + Guid.NewGuid().ToString("N") + ".db"));
            return Database.DBCache.db;
        }

        public static Database.CyviViaDatabase Db
        {
            get { return Database.DBCache.db; }
        }

        /// <summary>Runs the body in the console; fails the test after the time given.</summary>
        public static void Run(Action<FormMain> body, int seconds = 120)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (FormMain main = new FormMain())
                    {
                        main.SignIn();
                        FormMain.AddPlugin(typeof(PatchForm).Assembly);
                        main.Show();
                        Application.DoEvents();
                        body(main);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(seconds)), "the console still runs after " + seconds + " s (a dialog waits?)");
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        /// <summary>Does the action that opens a modal dialog; answer gets each dialog shown and closes it. A dialog not closed
        /// within the time fails the test.</summary>
        public static List<Form> Answering(Action opens, Action<Form> answer, int seconds = 30)
        {
            var seen = new List<Form>();
            Exception failure = null;
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (DateTime.Now > deadline || failure != null)
                    {
                        form.DialogResult = DialogResult.Abort;
                        continue;
                    }
                    if (seen.Contains(form))
                        continue;
                    seen.Add(form);
                    // Answered after the tick, so that a dialog the answer opens is answered by a later tick.
                    Form dialog = form;
                    dialog.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            answer(dialog);
                        }
                        catch (Exception x)
                        {
                            failure = failure ?? x;
                            dialog.DialogResult = DialogResult.Abort;
                        }
                    }));
                }
            };
            timer.Start();
            try
            {
                opens();
            }
            finally
            {
                timer.Stop();
            }
            if (failure != null)
                throw new Exception("answering " + seen.Last().GetType().Name + ": " + failure.Message, failure);
            Assert.True(DateTime.Now <= deadline, "a dialog stayed open: " + string.Join(", ", seen.Select(f => f.GetType().Name)));
            return seen;
        }

        /// <summary>The first column of the rows a list shows (a list in virtual mode too).</summary>
        public static string[] Texts(ListView list)
        {
            int count = list.VirtualMode ? list.VirtualListSize : list.Items.Count;
            return Enumerable.Range(0, count).Select(i => list.Items[i].Text).ToArray();
        }

        // The device names of a by-computer list (its column of display names).
        public static string[] DeviceNames(ListView list)
        {
            int column = list.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => ((WinConsoleColumnHeader)c).Fields[0] == CyviVia.ManagementSuite.Database.Bnf.Computer.DisplayName);
            return Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].SubItems[column].Text).ToArray();
        }

        /// <summary>Selects the row of a list that shows the text.</summary>
        public static void SelectRow(ListView list, string text)
        {
            int row = Array.IndexOf(Texts(list), text);
            Assert.True(row >= 0, text + " is not in the list");
            list.SelectedIndices.Clear();
            list.SelectedIndices.Add(row);
            list.Items[row].Focused = true;
            Application.DoEvents();
        }

        /// <summary>Selects the row of a list that shows the text in one of its cells.</summary>
        public static void SelectRowShowing(ListView list, string text)
        {
            int row = list.Items.Cast<ListViewItem>().ToList().FindIndex(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(c => c.Text == text));
            Assert.True(row >= 0, text + " is not in the list");
            list.SelectedIndices.Add(row);
            Application.DoEvents();
        }

        /// <summary>Opens the tool from the console with the patch layer's licence server granting the modules named (the
        /// test's own grant); its tree and list.</summary>
        public static TreeListControl Open(string name, out CyviVia.ManagementSuite.WinConsole.Tools.ToolForm tool, params string[] licensed)
        {
            var licences = new LicenseManager();
            foreach (string module in licensed)
                licences.GrantForTest(module);
            PatchBiz.GlobalBiz.SetLicenseManager(licences);
            tool = FormMain.GetTool(name);
            Assert.True(tool != null, name + " did not open");
            return Find<TreeListControl>(tool);
        }

        /// <summary>The first control of the type below the parent.</summary>
        public static T Find<T>(Control parent) where T : Control
        {
            return (T)Find(parent, c => c is T);
        }

        /// <summary>The first control below the parent whose type has that name (the plug-in's internal ones too).</summary>
        public static Control Find(Control parent, string typeName)
        {
            return Find(parent, c => c.GetType().Name == typeName);
        }

        static Control Find(Control parent, Func<Control, bool> match)
        {
            foreach (Control child in parent.Controls)
            {
                if (match(child))
                    return child;
                Control found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Clicks the tool's toolbar button (or menu item) of that name.</summary>
        public static void Click(Form tool, string name)
        {
            ToolStripItem item = tool.Controls.OfType<ToolStrip>().SelectMany(s => Items(s.Items)).FirstOrDefault(i => i.Name == name);
            Assert.True(item != null, name + " is not on the toolbar");
            item.PerformClick();
            Application.DoEvents();
        }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem)
                    foreach (ToolStripItem child in Items(((ToolStripDropDownItem)item).DropDownItems))
                        yield return child;
            }
        }

        /// <summary>Selects the tree node of that type under the tool's tree, expanding on the way.</summary>
        public static T Select<T>(TreeListControl tree) where T : TreeListNode
        {
            return (T)Select(tree, typeof(T).Name, node => node is T);
        }

        /// <summary>Selects the tree node of the type of that name (the plug-in's internal ones too).</summary>
        public static TreeListNode Select(TreeListControl tree, string typeName)
        {
            return Select(tree, typeName, node => node.GetType().Name == typeName);
        }

        static TreeListNode Select(TreeListControl tree, string typeName, Func<TreeNode, bool> match)
        {
            TreeListNode node = FindNode(tree.TreeView.Nodes, match);
            Assert.True(node != null, typeName + " is not in the tree");
            tree.TreeView.SelectedNode = node;
            Application.DoEvents();
            return node;
        }

        static TreeListNode FindNode(TreeNodeCollection nodes, Func<TreeNode, bool> match)
        {
            foreach (TreeNode node in nodes)
            {
                if (match(node))
                    return (TreeListNode)node;
                node.Expand();
                TreeListNode found = FindNode(node.Nodes, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
