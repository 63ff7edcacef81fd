// Stand-in for the console's shared controls: the query picker, the progress display of long operations, a
// searchable tree, the script text editor with its external editor, and the core's web-service client component.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Utility;

namespace CyviVia.ManagementSuite.WinConsole.Controls
{
    /// <summary>Picks one of the core's saved queries (or none) as a filter.</summary>
    public class QueryFilterControl : UserControl
    {
        private readonly ComboBox _queries = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public QueryFilterControl()
        {
            Controls.Add(_queries);
            Height = _queries.Height;
            _queries.Items.Add(Resources.GetString("QueryFilter.None"));
            foreach (EQuery query in Exportable.EnumerateInDB(typeof(EQuery)).Cast<EQuery>().OrderBy(q => q.Name))
                _queries.Items.Add(query);
            _queries.DisplayMember = "Name";
            _queries.SelectedIndex = 0;
        }

        /// <summary>The chosen query's Guid, by which it is loaded again; "" for none.</summary>
        public string getSelectedQueryFilter()
        {
            EQuery query = _queries.SelectedItem as EQuery;
            return query == null ? "" : query.Guid;
        }

        /// <summary>Chooses the query with the ID (none when there is no such query).</summary>
        public void updateQuery(int queryId)
        {
            object query = _queries.Items.OfType<EQuery>().FirstOrDefault(q => q.ID == queryId);
            _queries.SelectedItem = query ?? _queries.Items[0];
        }
    }

    /// <summary>Shows the progress a long operation reports: a bar, the latest message and a log of them.</summary>
    public class ProgressControl : UserControl
    {
        public delegate void ProgressControlEvent(ProgressEventTypes type);

        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label _status = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly ListBox _log = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private Thread _thread;

        public ProgressControl()
        {
            Controls.Add(_log);
            Controls.Add(_status);
            Controls.Add(_bar);
            ProgressEvent.Triggered += Triggered;
            Disposed += (s, e) => ProgressEvent.Triggered -= Triggered;
        }

        /// <summary>Raised on the UI thread after each report.</summary>
        public event ProgressControlEvent ProgressControlEventHandler;

        /// <summary>Messages are kept in the control's log.</summary>
        public bool LogEnabled { get; set; }

        /// <summary>Messages are written to the console's log file as well.</summary>
        public bool UseConsoleLog { get; set; }

        /// <summary>The messages logged so far.</summary>
        public string[] LogLines
        {
            get { return _log.Items.Cast<string>().ToArray(); }
        }

        /// <summary>Shows the progress events the thread raises from now on.</summary>
        public void RegisterForProgressEvents(Thread thread)
        {
            _thread = thread;
        }

        private void Triggered(ProgressEventTypes type, string message)
        {
            if (_thread != null && Thread.CurrentThread == _thread)
                ProgressEventHandler(type, message);
        }

        /// <summary>Shows one report (from any thread): ProgressBar carries a percentage, the others a message.</summary>
        public void ProgressEventHandler(ProgressEventTypes type, string message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<ProgressEventTypes, string>(ProgressEventHandler), type, message);
                return;
            }
            int percent;
            if (type == ProgressEventTypes.ProgressBar && int.TryParse(message, out percent))
                _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, percent));
            else if (!string.IsNullOrEmpty(message))
            {
                _status.Text = message;
                if (LogEnabled)
                    _log.Items.Add(message);
                if (UseConsoleLog)
                    RollingLog.Log("{0}: {1}", type, message);
            }
            if (type == ProgressEventTypes.End || type == ProgressEventTypes.Done)
                _bar.Value = _bar.Maximum;
            if (ProgressControlEventHandler != null)
                ProgressControlEventHandler(type);
        }
    }

    /// <summary>A tree with a search bar above it; a search selects the next node whose text holds the search text.</summary>
    public class SearchableTreeView : UserControl
    {
        public TreeView treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly SearchBar _searchBar = new SearchBar { Dock = DockStyle.Top };

        public SearchableTreeView()
        {
            Controls.Add(treeView);
            Controls.Add(_searchBar);
            _searchBar.Search += (s, e) => Find(e.SearchText);
            treeView.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        public TreeNodeCollection Nodes
        {
            get { return treeView.Nodes; }
        }

        public TreeNode SelectedNode
        {
            get { return treeView.SelectedNode; }
            set { treeView.SelectedNode = value; }
        }

        /// <summary>The node at a point of this control.</summary>
        public TreeNode GetNodeAt(Point point)
        {
            return treeView.GetNodeAt(treeView.PointToClient(PointToScreen(point)));
        }

        /// <summary>Selects the first node after the selected one (in tree order, from the top again) whose text holds the text.</summary>
        public bool Find(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            List<TreeNode> all = new List<TreeNode>();
            Collect(treeView.Nodes, all);
            int start = treeView.SelectedNode == null ? -1 : all.IndexOf(treeView.SelectedNode);
            for (int i = 1; i <= all.Count; i++)
            {
                TreeNode node = all[(start + i + all.Count) % all.Count];
                if (node.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) < 0)
                    continue;
                treeView.SelectedNode = node;
                node.EnsureVisible();
                return true;
            }
            return false;
        }

        private static void Collect(TreeNodeCollection nodes, List<TreeNode> all)
        {
            foreach (TreeNode node in nodes)
            {
                all.Add(node);
                Collect(node.Nodes, all);
            }
        }
    }

    /// <summary>Edits a script's text in place, or in the user's own editor.</summary>
    public class TextEditor : UserControl
    {
        public delegate void AboutToEditDelegate(TextEditor editor);

        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true, AcceptsTab = true, Font = new Font(FontFamily.GenericMonospace, 9) };
        private readonly Button _edit = new Button { Dock = DockStyle.Bottom, Text = Resources.GetString("TextEditor.EditExternally") };
        private AboutToEditDelegate _aboutToEdit;

        public TextEditor()
        {
            Controls.Add(_text);
            Controls.Add(_edit);
            _edit.Click += (s, e) => EditExternally();
        }

        /// <summary>The name the script is edited under in the external editor.</summary>
        public string Filename { get; set; }

        public string Content
        {
            get { return _text.Text; }
            set { _text.Text = value ?? ""; }
        }

        public bool ReadOnly
        {
            get { return _text.ReadOnly; }
            set { _text.ReadOnly = value; _edit.Enabled = !value; }
        }

        /// <summary>The editor the script is handed to.</summary>
        public ExternalEditor Editor { get; set; }

        /// <summary>Puts the text at the caret, in place of the selection.</summary>
        public void InsertText(string text)
        {
            _text.SelectedText = text ?? "";
        }

        /// <summary>The delegate is called before the script goes to the external editor (to name its file).</summary>
        public void RegisterForAboutToEdit(AboutToEditDelegate aboutToEdit)
        {
            _aboutToEdit += aboutToEdit;
        }

        /// <summary>Hands the script to the external editor and takes back what was saved there.</summary>
        public void EditExternally()
        {
            if (_aboutToEdit != null)
                _aboutToEdit(this);
            Content = (Editor ?? new ExternalEditor()).Edit(string.IsNullOrEmpty(Filename) ? "script.txt" : Filename, Content);
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Utility
{
    /// <summary>Opens a script in the user's editor (the EDITOR environment variable, else the system's editor for its
    /// kind of file) and waits until it is closed.</summary>
    public class ExternalEditor : Component
    {
        /// <summary>The text after editing: the file written with the text under the name, edited, and read back.</summary>
        public string Edit(string fileName, string text)
        {
            string folder = Path.Combine(Path.GetTempPath(), "WinConsoleEdit");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(fileName));
            File.WriteAllText(path, text ?? "");
            string editor = Environment.GetEnvironmentVariable("EDITOR");
            try
            {
                using (Process process = string.IsNullOrEmpty(editor) ? Process.Start(path) : Process.Start(editor, "\"" + path + "\""))
                    if (process != null)
                        process.WaitForExit();
            }
            catch (Exception e)
            {
                RollingLog.Log("External editor for {0} failed: {1}", path, e.Message);
            }
            return File.ReadAllText(path);
        }
    }

    public static class ImageExtensions
    {
        /// <summary>The image, or a copy scaled down (keeping its proportions) to fit the size.</summary>
        public static Image ResizeIfNecessary(this Image image, Size size)
        {
            if (image == null || (image.Width <= size.Width && image.Height <= size.Height))
                return image;
            double scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
            return new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Core_Secure
{
    /// <summary>The client component of the core's secure web service (its address and credentials).</summary>
    public class CoreRequest : Component
    {
        public ICredentials Credentials { get; set; }
        public string Url { get; set; }
        public bool UseDefaultCredentials { get; set; }
    }
}
