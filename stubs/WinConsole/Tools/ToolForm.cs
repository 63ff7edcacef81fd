// Stand-in for the console's tool window: a form the console docks in its window, initializes, refreshes and
// asks to save its settings when it closes.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole.Tools
{
    public class ToolForm : Form
    {
        private string _statusBarText = string.Empty;

        public ToolForm()
        {
        }

        /// <summary>A tool hosted in the given console control instead of the console's own window.</summary>
        public ToolForm(WinConsoleControl control)
        {
            ConsoleControl = control;
        }

        public WinConsoleControl ConsoleControl { get; private set; }

        /// <summary>The window that shows the tool: its tab in the console's window, else the tool itself.</summary>
        public Control Content
        {
            get { return Parent as TabPage ?? (Control)this; }
        }

        /// <summary>Text the console shows in its status bar while this tool is active.</summary>
        public string StatusBarText
        {
            get { return _statusBarText; }
            set
            {
                _statusBarText = value ?? string.Empty;
                if (Global.MainForm != null && Global.MainForm.ActiveTool == this)
                    Global.MainForm.StatusBarText = _statusBarText;
            }
        }

        /// <summary>Called by the console once the tool is created, before it is shown.</summary>
        public void Initialize()
        {
            OnInitialize();
        }

        /// <summary>Called by the console's Refresh command.</summary>
        public void RefreshTool()
        {
            OnRefresh();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnRefresh()
        {
        }

        /// <summary>Keeps the tool's size for the next time it opens.</summary>
        protected virtual void SaveSize()
        {
            Global.ColumnWidths[GetType().FullName + ".Size"] = Size;
        }

        /// <summary>Called by the console when the tool closes or the console exits.</summary>
        public virtual void OnSaveSettings()
        {
            SaveSize();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
                OnSaveSettings();
        }
    }
}
