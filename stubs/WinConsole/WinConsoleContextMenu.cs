// Stand-in for the console's context menu: items named by a console string key, or by their text after "@",
// that act on the selected nodes.
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class WinConsoleMenuItem : MenuItem
    {
        private readonly EventHandler _handler;

        /// <summary>An item named by a console string key, or by "@" and its text; "-" is a separator.</summary>
        public WinConsoleMenuItem(string name, EventHandler handler, bool multiSelect, bool enabled)
            : base(TextOf(name))
        {
            Name = name;
            _handler = handler;
            MultiSelect = multiSelect;
            Enabled = enabled;
        }

        /// <summary>A submenu of the given items.</summary>
        public WinConsoleMenuItem(string name, MenuItem[] items)
            : base(TextOf(name), items)
        {
            Name = name;
        }

        /// <summary>True when the command applies to several selected nodes at once.</summary>
        public bool MultiSelect { get; private set; }

        /// <summary>Runs the command: the handler gets the nodes it applies to and whether it is the first to run.</summary>
        public void Execute(TreeListNodeCollection nodes, bool firstHandler)
        {
            if (_handler != null)
                _handler(this, new WinconsoleEventArgs(nodes, firstHandler));
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            WinConsoleContextMenu menu = GetContextMenu() as WinConsoleContextMenu;
            if (menu != null && menu.Owner != null)
                menu.Owner.ExecuteCommand(Name);
            else
                Execute(new TreeListNodeCollection(), true);
        }

        internal static string TextOf(string name)
        {
            if (name == "-")
                return name;
            return name != null && name.StartsWith("@") ? name.Substring(1) : Resources.GetString(name);
        }
    }

    public class WinConsoleContextMenu : ContextMenu
    {
        public WinConsoleContextMenu()
        {
        }

        internal WinConsoleContextMenu(TreeListControl owner)
        {
            Owner = owner;
        }

        /// <summary>The tree/list control whose selected nodes the commands act on.</summary>
        internal TreeListControl Owner { get; private set; }

        /// <summary>Name of the command a double click runs.</summary>
        public string DefaultItem { get; set; }

        public WinConsoleMenuItem Add(string name, EventHandler handler)
        {
            return Add(name, handler, false, true);
        }

        public WinConsoleMenuItem Add(string name, EventHandler handler, bool multiSelect)
        {
            return Add(name, handler, multiSelect, true);
        }

        public WinConsoleMenuItem Add(string name, EventHandler handler, bool multiSelect, bool enabled)
        {
            return Add(new WinConsoleMenuItem(name, handler, multiSelect, enabled));
        }

        public WinConsoleMenuItem Add(string name)
        {
            return Add(name, null, true, true);
        }

        public WinConsoleMenuItem Add(string name, MenuItem[] items)
        {
            return Add(new WinConsoleMenuItem(name, items));
        }

        public WinConsoleMenuItem Add(WinConsoleMenuItem item)
        {
            MenuItems.Add(item);
            return item;
        }

        public bool ContainsMenuItem(string name)
        {
            return GetMenuItem(name) != null;
        }

        /// <summary>The item of the given name, in this menu or its submenus.</summary>
        public WinConsoleMenuItem GetMenuItem(string name)
        {
            return Find(MenuItems, name);
        }

        public void Remove(string name)
        {
            WinConsoleMenuItem item = GetMenuItem(name);
            if (item != null)
                item.Parent.MenuItems.Remove(item);
        }

        internal static WinConsoleMenuItem Find(Menu.MenuItemCollection items, string name)
        {
            foreach (MenuItem item in items)
            {
                WinConsoleMenuItem wcItem = item as WinConsoleMenuItem;
                if (wcItem != null && wcItem.Name == name)
                    return wcItem;
                WinConsoleMenuItem inner = Find(item.MenuItems, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }

    /// <summary>What a command handler gets: the nodes the command applies to, and whether it is the first handler called.</summary>
    public class WinconsoleEventArgs : EventArgs
    {
        public WinconsoleEventArgs(TreeListNodeCollection nodes, bool firstHandler)
        {
            Nodes = nodes;
            bFirstHandler = firstHandler;
        }

        public TreeListNodeCollection Nodes;
        public bool bFirstHandler;
    }
}
