// Stand-in for the console's main window: a Tools menu of the tool classes found in the loaded plug-in
// assemblies, a tab for each open tool, and a status bar. Tools are opened and closed by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.Users;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class FormMain : Form
    {
        public static FormMain _formMain;

        private static readonly List<Assembly> _plugins = new List<Assembly>();
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly ToolStripMenuItem _toolsMenu = new ToolStripMenuItem(Resources.GetString("MenuItemTools"));
        private readonly TabControl _tabs = new TabControl();
        private readonly SplitContainer _split = new SplitContainer();
        private readonly StatusStrip _statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
        private readonly Dictionary<Type, ToolForm> _openTools = new Dictionary<Type, ToolForm>();

        public FormMain()
        {
            _formMain = this;
            Global.MainForm = this;
            Text = Resources.GetString("ConsoleTitle");
            Width = 1100;
            Height = 750;
            _tabs.Dock = DockStyle.Fill;
            _split.Dock = DockStyle.Fill;
            _split.Panel2.Controls.Add(_tabs);
            _statusStrip.Items.Add(_status);
            _menu.Items.Add(_toolsMenu);
            Controls.Add(_split);
            Controls.Add(_statusStrip);
            Controls.Add(_menu);
            MainMenuStrip = _menu;
            _tabs.SelectedIndexChanged += (s, e) => StatusBarText = ActiveTool == null ? string.Empty : ActiveTool.StatusBarText;
            FillToolsMenu();
        }

        /// <summary>The console user who is signed in.</summary>
        public User User { get; set; }

        /// <summary>The devices of the core, shown beside the tools once the console user has signed in.</summary>
        public NetworkView NetworkView { get; private set; }

        /// <summary>Signs the user who runs the console in, takes over the user's saved layout and shows the core's devices.</summary>
        public void SignIn()
        {
            User = User.SignIn();
            string lastLogin = "ConsoleLastLogin" + User.ID;
            PreviousLogin = Data.PatchSettings.GetDateValue(lastLogin);
            Data.PatchSettings.SetStringValue(lastLogin, DateTime.Now.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            Global.EnableLta = LtaEnabled;
            LayoutSettings layout = LayoutSettings.Deserialize(User.ID, LayoutName);
            if (layout != null)
                Global.SetColumnWidths(layout.columnSettings);
            NetworkView = new NetworkView();
            NetworkView.Dock = DockStyle.Fill;
            _split.Panel1.Controls.Add(NetworkView);
        }

        /// <summary>Whether the core has the trusted access (802.1X) features on: its key/value setting EnableLta of the
        /// application Lta (a number, not 0 for on; off when the core has none).</summary>
        private static bool LtaEnabled
        {
            get
            {
                try
                {
                    return new KeyValue.KeyValue().GetIntValue2(DBCache.idb, "Lta", "EnableLta") != 0;
                }
                catch (KeyValue.KeyValueException)
                {
                    return false;
                }
            }
        }

        /// <summary>The name the console keeps the user's layout (the lists' settings) under.</summary>
        private static string LayoutName
        {
            get { return Resources.GetString("Default.LayoutName"); }
        }

        /// <summary>The Windows account the console runs as.</summary>
        public NTUser NTUser { get; } = new NTUser();

        /// <summary>When the console user signed in last before this start (kept in the core database); MinValue the first time.</summary>
        public DateTime PreviousLogin { get; set; } = DateTime.MinValue;

        /// <summary>Name of the core server the console is connected to.</summary>
        public string CurrentCore
        {
            get { return DBCache.db.CoreName; }
        }

        public string LaunchFolder
        {
            get { return Application.StartupPath; }
        }

        public string StatusBarText
        {
            get { return _status.Text; }
            set { _status.Text = value; }
        }

        /// <summary>The tool whose tab is in front.</summary>
        public ToolForm ActiveTool
        {
            get { return _tabs.SelectedTab == null ? null : _tabs.SelectedTab.Tag as ToolForm; }
        }

        /// <summary>Makes the tool classes of an assembly available to GetTool and the Tools menu.</summary>
        public static void AddPlugin(Assembly assembly)
        {
            if (!_plugins.Contains(assembly))
                _plugins.Add(assembly);
            if (_formMain != null)
                _formMain.FillToolsMenu();
        }

        /// <summary>The tool classes of the loaded plug-ins.</summary>
        public static IEnumerable<Type> ToolTypes
        {
            get { return PluginTypes(typeof(ToolForm)); }
        }

        /// <summary>The classes of the loaded plug-ins (and the console) of that kind that can be made without arguments.</summary>
        public static IEnumerable<Type> PluginTypes(Type kind)
        {
            foreach (Assembly assembly in _plugins.Concat(new[] { typeof(FormMain).Assembly }).Distinct())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                    if (kind.IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                        yield return type;
            }
        }

        /// <summary>The tool class a name stands for: its class name, its full name, or the namespace that holds it alone.</summary>
        public static Type FindToolType(string name)
        {
            List<Type> types = ToolTypes.ToList();
            Type found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
            if (found != null)
                return found;
            List<Type> inNamespace = types.Where(t => t.Namespace == name).ToList();
            return inNamespace.Count == 1 ? inNamespace[0] : null;
        }

        private void FillToolsMenu()
        {
            _toolsMenu.DropDownItems.Clear();
            foreach (Type type in ToolTypes.Where(t => t != typeof(ToolForm)).OrderBy(t => t.Name))
            {
                Type toolType = type;
                _toolsMenu.DropDownItems.Add(type.Name, null, (s, e) => GetTool(toolType.FullName));
            }
        }

        public static ToolForm GetTool(string name)
        {
            return GetTool(name, true);
        }

        public static ToolForm GetTool(string name, bool show)
        {
            return GetTool(name, show, false);
        }

        /// <summary>The open tool of that name, else a new one; show brings it to the front; silent keeps a tool that
        /// cannot be found from being reported.</summary>
        public static ToolForm GetTool(string name, bool show, bool silent)
        {
            FormMain main = _formMain;
            Type type = FindToolType(name);
            if (type == null || main == null)
            {
                if (!silent)
                    RollingLog.Log("GetTool: no tool named " + name);
                return null;
            }
            ToolForm tool;
            if (!main._openTools.TryGetValue(type, out tool) || tool.IsDisposed)
            {
                tool = (ToolForm)Activator.CreateInstance(type);
                tool.Initialize();
                main.DockTool(tool);
            }
            if (show)
                main._tabs.SelectedTab = (TabPage)tool.Parent;
            return tool;
        }

        private void DockTool(ToolForm tool)
        {
            TabPage page = new TabPage(string.IsNullOrEmpty(tool.Text) ? tool.GetType().Name : tool.Text);
            page.Tag = tool;
            tool.TopLevel = false;
            tool.FormBorderStyle = FormBorderStyle.None;
            tool.Dock = DockStyle.Fill;
            page.Controls.Add(tool);
            _tabs.TabPages.Add(page);
            // Mono makes a tool whose handle comes before its page's (an unselected page has none) a top-level window.
            IntPtr pageHandle = page.Handle;
            _openTools[tool.GetType()] = tool;
            tool.FormClosed += (s, e) => RemoveTab(tool);
            tool.Show();
        }

        private void RemoveTab(ToolForm tool)
        {
            _openTools.Remove(tool.GetType());
            TabPage page = tool.Parent as TabPage;
            if (page == null)
                return;
            // Mono's tab control, entered again once its last page is gone, asks for the page it had selected.
            if (_tabs.TabPages.Count == 1)
                _tabs.SelectedIndex = -1;
            _tabs.TabPages.Remove(page);
        }

        /// <summary>Closes the open tool of that name.</summary>
        public void CloseTool(string name)
        {
            Type type = FindToolType(name);
            ToolForm tool;
            if (type != null && _openTools.TryGetValue(type, out tool))
                tool.Close();
        }

        /// <summary>The nodes dragged in a drag-and-drop operation.</summary>
        public TreeListNodeCollection GetDragDropNodes(DragEventArgs e)
        {
            return e.Data.GetData(typeof(TreeListNodeCollection)) as TreeListNodeCollection ?? new TreeListNodeCollection();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _split.SplitterDistance = ClientSize.Width / 3;
        }

        /// <summary>Once the window shows, the plug-ins' logon alerts that have something to tell are shown.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (Type type in PluginTypes(typeof(IAlert)))
            {
                try
                {
                    IAlert alert = (IAlert)Activator.CreateInstance(type);
                    if (alert.CanShow)
                        alert.Show(this);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("Alert {0} failed: {1}", type.FullName, ex.Message);
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (ToolForm tool in _openTools.Values.ToList())
                tool.OnSaveSettings();
            if (User != null)
                LayoutSettings.FromConsole().Serialize(User.ID, LayoutName);
            base.OnFormClosing(e);
        }
    }
}
