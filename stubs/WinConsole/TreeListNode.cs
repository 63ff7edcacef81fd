// Stand-in for the console's tree/list node: a tree node that fills its children and the list view on demand,
// offers its context-menu commands and describes the list's columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class TreeListNode : TreeNode
    {
        private bool _treeNodesShown;
        private WinConsoleListView _listView;

        public TreeListNode()
        {
        }

        public TreeListNode(string text) : base(text)
        {
        }

        public TreeListNode(string text, int imageIndex, int selectedImageIndex) : base(text, imageIndex, selectedImageIndex)
        {
        }

        /// <summary>The list view that shows this node's items, or the one this node is listed in.</summary>
        public WinConsoleListView ListView
        {
            get
            {
                if (_listView != null)
                    return _listView;
                TreeListControl control = TreeListControl;
                return control == null ? null : control.ListView;
            }
            set { _listView = value; }
        }

        /// <summary>The tree/list control whose tree holds this node.</summary>
        public TreeListControl TreeListControl
        {
            get
            {
                for (Control c = TreeView; c != null; c = c.Parent)
                    if (c is TreeListControl)
                        return (TreeListControl)c;
                return _listView == null ? null : _listView.TreeListControl;
            }
        }

        /// <summary>The object whose properties (or, for a DataRow, whose columns) fill the list columns.</summary>
        public virtual object ListViewData
        {
            get { return this; }
        }

        public virtual int ID { get; set; }

        /// <summary>The node's name as the console qualifies it (a user's domain name, for instance).</summary>
        public virtual string QualifiedName
        {
            get { return Text; }
        }

        private TreeListNode _parent;

        /// <summary>The node above this one in the tree, or the one a node outside the tree was given.</summary>
        public new TreeListNode Parent
        {
            get { return base.Parent as TreeListNode ?? _parent; }
            set { _parent = value; }
        }

        public virtual bool SortChildren { get { return false; } }
        public virtual bool CanProperties { get { return false; } }

        /// <summary>The saved item the node stands for, for export and copying to other cores.</summary>
        public virtual Data.Exportable ExportableItem { get { return null; } }
        public virtual Data.Exportable ExportableItemNoChildrenNeeded { get { return ExportableItem; } }
        private bool _canDelete;

        /// <summary>Whether the node offers Delete; false unless set or overridden.</summary>
        public virtual bool CanDelete { get { return _canDelete; } set { _canDelete = value; } }
        public virtual bool CanRename { get { return false; } }
        public virtual bool CanExport { get { return false; } }
        public virtual bool CanImport { get { return false; } }
        public virtual bool HideImportMenuOption { get { return false; } }
        public virtual bool CanDeploy { get { return false; } }
        public virtual bool CanCoreSync { get { return false; } }
        public virtual bool CanViewAsReport { get { return false; } }
        public virtual bool CanConfigureColumns { get { return false; } }
        public virtual bool CanSearch { get { return false; } }
        public virtual bool CanSearchWithDateRange { get { return false; } }
        public virtual bool CanSearchDateRangeOnly { get { return false; } }
        public virtual bool CanItemCopy { get { return false; } }
        public virtual bool CanItemCut { get { return false; } }
        public virtual bool CanAcceptPaste { get { return false; } }
        protected virtual bool CanItemPaste { get { return false; } }
        protected virtual bool CanItemDrag { get { return false; } }
        public virtual bool HasRight { get { return true; } }
        public virtual bool UsePanel { get { return false; } }
        public virtual Control Panel { get { return null; } }
        public virtual string[] SupportedToolBarButtons { get { return new string[0]; } }

        /// <summary>Name under which the list's column widths are kept; the node's type by default.</summary>
        public virtual string ColumnWidthsName
        {
            get { return GetType().FullName; }
        }

        /// <summary>The nodes selected in the tree/list control this node belongs to.</summary>
        public TreeListNodeCollection SelectedNodes
        {
            get
            {
                TreeListControl control = TreeListControl;
                return control == null ? new TreeListNodeCollection(this) : control.SelectedNodes;
            }
        }

        /// <summary>Number of nodes selected in the tree/list control this node belongs to.</summary>
        public int SelectedNodesCount
        {
            get
            {
                TreeListControl control = TreeListControl;
                return control == null || control.SelectedNodes == null ? 0 : control.SelectedNodes.Count;
            }
        }

        /// <summary>The children are asked for only when the node is expanded (until then it shows that it has some).</summary>
        public bool ShowOnExpand { get; set; }

        private static readonly string ExpandPlaceholder = "\u2026";

        /// <summary>Gives a node whose children come on expansion the expand box they will need.</summary>
        internal void ShowExpandBox()
        {
            if (!_treeNodesShown && Nodes.Count == 0)
                Nodes.Add(new TreeNode(ExpandPlaceholder));
        }

        /// <summary>The nodes last cut or copied in a console tree or list, which a paste hands on.</summary>
        public static TreeListNodeCollection CutCopyNodes { get; set; }

        /// <summary>Whether CutCopyNodes were cut (they move) rather than copied.</summary>
        public static bool CutCopyIsCut { get; set; }

        internal void Paste(bool cutting, TreeListNodeCollection nodes)
        {
            ItemPaste(cutting, nodes);
        }

        /// <summary>Fills Nodes with the children once, the first time the node is expanded or selected.</summary>
        public void ShowTreeNodes()
        {
            if (_treeNodesShown)
                return;
            _treeNodesShown = true;
            if (Nodes.Count == 1 && !(Nodes[0] is TreeListNode) && Nodes[0].Text == ExpandPlaceholder)
                Nodes.Clear();
            OnShowTreeNodes();
            if (SortChildren)
                SortNodes();
        }

        /// <summary>The devices' query, kept to those with patch history rows (alias ph) meeting the condition.</summary>
        public static string AddPatchHistoryFilterToDalQuery(string sql, string filter)
        {
            return AddCondition(sql, "EXISTS (SELECT 1 FROM PatchHistory ph WHERE ph.Computer_Idn = {0}.Computer_Idn AND (" + filter.Replace("{", "{{").Replace("}", "}}") + "))");
        }

        /// <summary>The query with the condition (on the query's own tables) added.</summary>
        public static string AddActionFilter(string sql, string filter)
        {
            return string.IsNullOrEmpty(filter) ? sql : AddCondition(sql, filter.Replace("{", "{{").Replace("}", "}}"));
        }

        /// <summary>The devices' query, kept to those with shadow copies of files.</summary>
        public static string AddShadowCopyActionFilterToDalQuery(string sql)
        {
            return AddCondition(sql, "EXISTS (SELECT 1 FROM ShadowCopyAction sca WHERE sca.Computer_Idn = {0}.Computer_Idn)");
        }

        /// <summary>The devices' query, kept to those with device control actions of the kind (a security action code).</summary>
        public static string AddDeviceControlActionFilterToDalQuery(string sql, int searchType)
        {
            return AddCondition(sql, "EXISTS (SELECT 1 FROM DeviceControlAction dca WHERE dca.Computer_Idn = {0}.Computer_Idn AND dca.ActionCode = " + searchType + ")");
        }

        private static readonly Regex FromComputer = new Regex(@"\sfrom\s+Computer(?:\s+(?!where\b|order\b|group\b|inner\b|left\b|join\b)(\w+))?", RegexOptions.IgnoreCase);

        /// <summary>Adds the condition ({0}: the devices' table alias) to the outer WHERE of the query.</summary>
        private static string AddCondition(string sql, string condition)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            Match from = FromComputer.Match(sql);
            if (!from.Success)
                return sql;
            condition = string.Format(condition, from.Groups[1].Success ? from.Groups[1].Value : "Computer");
            int after = from.Index + from.Length;
            Match where = new Regex(@"\swhere\s", RegexOptions.IgnoreCase).Match(sql, after);
            if (where.Success)
                return sql.Substring(0, where.Index + where.Length) + "(" + condition + ") AND " + sql.Substring(where.Index + where.Length);
            Match tail = new Regex(@"\s(order|group)\s+by\s", RegexOptions.IgnoreCase).Match(sql, after);
            int at = tail.Success ? tail.Index : sql.Length;
            return sql.Substring(0, at) + " WHERE (" + condition + ")" + sql.Substring(at);
        }
        /// <summary>Drops the children so that the next expansion asks for them again.</summary>
        public virtual void Refresh()
        {
            _treeNodesShown = false;
            Nodes.Clear();
            ShowTreeNodes();
            if (TreeView != null && TreeView.SelectedNode == this)
                ShowListItems();
        }

        /// <summary>Refreshes the node; all refreshes the rows it shows in the list as well, selected or not.</summary>
        public void Refresh(bool all)
        {
            Refresh();
            if (all && ListView != null && ListView.SelectedTreeNode == this && (TreeView == null || TreeView.SelectedNode != this))
                ShowListItems();
        }

        /// <summary>What tells apart the context menus of nodes of one kind (the console keeps a menu per kind).</summary>
        public virtual string ContextMenuUniqueIdentifier
        {
            get { return GetType().FullName; }
        }

        /// <summary>The console's column chooser for the node's list: the columns it shows and their order.</summary>
        protected void HandleConfigColsClick(object sender, EventArgs e)
        {
            using (Tools.ColumnsForm form = new Tools.ColumnsForm(this))
            {
                if (form.ShowDialog() != DialogResult.OK || ListView == null)
                    return;
                if (ListView.SelectedTreeNode == this)
                    ShowListItems();
            }
        }

        /// <summary>Shows this node's items in the list view of its control.</summary>
        public void ShowListItems()
        {
            WinConsoleListView listView = ListView;
            if (listView == null)
                return;
            listView.ShowItemsOf(this);
        }

        /// <summary>Columns of the list view, as the node sets them up.</summary>
        public void InitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Clear();
            OnInitializeColumns(listView);
            RestoreColumns(listView);
        }

        public void ClearListItems()
        {
            WinConsoleListView listView = ListView;
            if (listView != null)
                listView.ClearItems();
        }

        /// <summary>The items the node shows in the list.</summary>
        public ArrayList ListItems
        {
            get
            {
                ArrayList items = new ArrayList();
                OnShowListItems(items);
                return items;
            }
        }

        /// <summary>Child of this node with the given ID, or null.</summary>
        public TreeListNode FindChild(int id)
        {
            ShowTreeNodes();
            foreach (TreeNode node in Nodes)
                if (node is TreeListNode && ((TreeListNode)node).ID == id)
                    return (TreeListNode)node;
            return null;
        }

        /// <summary>The children of this node of the given type (or a type derived from it) with the given ID.</summary>
        public List<TreeListNode> FindChild(Type type, int id)
        {
            ShowTreeNodes();
            List<TreeListNode> found = new List<TreeListNode>();
            foreach (TreeNode node in Nodes)
                if (type.IsInstanceOfType(node) && ((TreeListNode)node).ID == id)
                    found.Add((TreeListNode)node);
            return found;
        }

        /// <summary>Child of this node with the given text, or null; a path (parts joined by the tree's path separator,
        /// the first part this node's own text or a child's) is followed down part by part.</summary>
        public TreeListNode FindChild(string text)
        {
            string separator = TreeView != null ? TreeView.PathSeparator : "\\";
            if (text != null && text.Contains(separator))
            {
                List<string> parts = text.Split(new[] { separator }, StringSplitOptions.None).ToList();
                if (string.Equals(parts[0], Text, StringComparison.OrdinalIgnoreCase))
                    parts.RemoveAt(0);
                TreeListNode node = this;
                foreach (string part in parts)
                    if (node != null)
                        node = node.FindChild(part);
                return node;
            }
            ShowTreeNodes();
            foreach (TreeNode node in Nodes)
                if (node is TreeListNode && string.Equals(node.Text, text, StringComparison.OrdinalIgnoreCase))
                    return (TreeListNode)node;
            return null;
        }

        /// <summary>Keeps the node among its siblings in alphabetical order of their texts.</summary>
        public void MoveAlphabetical()
        {
            TreeNodeCollection siblings = base.Parent != null ? base.Parent.Nodes : TreeView != null ? TreeView.Nodes : null;
            if (siblings == null)
                return;
            bool selected = TreeView != null && TreeView.SelectedNode == this;
            TreeView tree = TreeView;
            siblings.Remove(this);
            int index = 0;
            while (index < siblings.Count && string.Compare(siblings[index].Text, Text, StringComparison.CurrentCultureIgnoreCase) < 0)
                index++;
            siblings.Insert(index, this);
            if (selected)
                tree.SelectedNode = this;
        }

        /// <summary>Puts the children in alphabetical order, keeping the tree's selection (Mono moves it off a removed node).</summary>
        private void SortNodes()
        {
            TreeNode[] nodes = new TreeNode[Nodes.Count];
            Nodes.CopyTo(nodes, 0);
            TreeNode[] sorted = nodes.OrderBy(n => n.Text, StringComparer.CurrentCultureIgnoreCase).ToArray();
            if (sorted.SequenceEqual(nodes))
                return;
            TreeView tree = TreeView;
            TreeNode selected = tree == null ? null : tree.SelectedNode;
            Nodes.Clear();
            Nodes.AddRange(sorted);
            if (tree != null && selected != null && selected.TreeView == tree)
                tree.SelectedNode = selected;
        }

        public void UpdateImage()
        {
            OnUpdateImage();
        }

        /// <summary>Keeps the list's column widths and order under ColumnWidthsName.</summary>
        public void SaveColumns(WinConsoleListView listView)
        {
            Hashtable widths = new Hashtable();
            string[] order = new string[listView.Columns.Count];
            int i = 0;
            foreach (ColumnHeader column in listView.Columns)
            {
                widths[column.Text] = column.Width;
                order[i++] = column.Text;
            }
            widths["ColumnOrder"] = string.Join("|", order);
            Hashtable saved = Global.ColumnWidths[ColumnWidthsName] as Hashtable;
            if (saved != null && saved["HiddenColumns"] != null)
                widths["HiddenColumns"] = saved["HiddenColumns"];
            Global.ColumnWidths[ColumnWidthsName] = widths;
        }

        public void SaveColumns()
        {
            if (ListView != null)
                SaveColumns(ListView);
        }

        public void RestoreColumns()
        {
            if (ListView != null)
                RestoreColumns(ListView);
        }

        /// <summary>Shows the list's columns in the order kept under ColumnWidthsName (by header text; the hidden ones
        /// left out, new ones last), with the widths kept there.</summary>
        public void RestoreColumns(WinConsoleListView listView)
        {
            Hashtable widths = Global.ColumnWidths[ColumnWidthsName] as Hashtable;
            if (widths == null)
                return;
            string order = widths["ColumnOrder"] as string;
            if (!string.IsNullOrEmpty(order))
            {
                List<string> texts = order.Split('|').ToList();
                List<string> hidden = ((widths["HiddenColumns"] as string) ?? "").Split('|').ToList();
                List<ColumnHeader> columns = listView.Columns.Cast<ColumnHeader>().Where(c => !hidden.Contains(c.Text)).ToList();
                listView.Columns.Clear();
                foreach (ColumnHeader column in columns.OrderBy(c => texts.Contains(c.Text) ? texts.IndexOf(c.Text) : texts.Count))
                    listView.Columns.Add(column);
            }
            foreach (ColumnHeader column in listView.Columns)
                if (widths[column.Text] is int)
                    column.Width = (int)widths[column.Text];
        }

        /// <summary>The node's context menu: the console's own commands the node allows, then the node's.</summary>
        public virtual void ShowContextMenu(WinConsoleContextMenu menu)
        {
            if (CanProperties)
                menu.Add("MenuItem.Properties", new EventHandler(HandlePropertiesMenuClick), false, true);
            if (CanDelete)
                menu.Add("MenuItem.Delete", new EventHandler(HandleDeleteMenuClick), true, true);
            if (CanRename)
                menu.Add("MenuItem.Rename", new EventHandler(HandleRenameMenuClick), false, true);
            if (CanViewAsReport)
                menu.Add("MenuItem.ViewAsReport", new EventHandler(HandleViewAsReportMenuClick), false, true);
            if (CanExport)
                menu.Add("MenuItem.Export", new EventHandler(HandleExportMenuClick), true, true);
            if (CanImport && !HideImportMenuOption)
                menu.Add("MenuItem.Import", new EventHandler(HandleImportMenuClick), false, true);
            if (this is DashboardHelperNode || GetChartDataProviders().Count > 0)
                menu.Add("@" + Resources.GetString("MenuItemDisplayDashboard"), new EventHandler(HandleDisplayDashboardMenuClick), false, true);
            OnShowContextMenu(menu);
        }

        /// <summary>The charts the node's dashboard shows: its chart providers.</summary>
        public virtual List<Charts.IChartDataProvider3> ChartProviders()
        {
            return GetChartDataProviders().OfType<Charts.IChartDataProvider3>().ToList();
        }

        /// <summary>Shows the node's charts in a dashboard window of the console.</summary>
        private void HandleDisplayDashboardMenuClick(object sender, EventArgs e)
        {
            Form window = new Form { Text = Text, Width = 1000, Height = 600 };
            window.Controls.Add(DashboardHelperNode.ChartsPanel(this));
            window.Show(Global.MainForm);
        }

        /// <summary>Keeps what a chart's properties dialog changed in one of the node's charts.</summary>
        protected internal virtual void OnChartEdited(Charts.IChartDataProvider3 chart) { }

        private void HandlePropertiesMenuClick(object sender, EventArgs e)
        {
            OnProperties();
        }

        /// <summary>Writes the saved items of the selected nodes to a file the user picks (a container's items as they are).</summary>
        private void HandleExportMenuClick(object sender, EventArgs e)
        {
            WinconsoleEventArgs args = e as WinconsoleEventArgs;
            if (args != null && !args.bFirstHandler)
                return;
            Data.ExportableContainer container = new Data.ExportableContainer { Name = Text };
            foreach (TreeListNode node in args != null && args.Nodes != null ? args.Nodes : new TreeListNodeCollection(this))
            {
                Data.Exportable item = node.CanExport ? node.ExportableItem : null;
                if (item is Data.ExportableContainer)
                    container.Items.AddRange(((Data.ExportableContainer)item).Items);
                else if (item != null)
                    container.Items.Add(item);
            }
            if (container.Items.Count > 0)
                Console.CopyToCores.ImportExportForm.Export(Global.MainForm, container.Items.Count == 1 ? container.Items[0] : container);
        }

        /// <summary>Imports the items of a file the user picks (the plug-ins may refuse them), then refreshes the node.</summary>
        private void HandleImportMenuClick(object sender, EventArgs e)
        {
            Console.CopyToCores.ImportExportForm.Import(Global.MainForm, this);
        }

        private void HandleDeleteMenuClick(object sender, EventArgs e)
        {
            WinconsoleEventArgs args = e as WinconsoleEventArgs;
            TreeListNodeCollection nodes = args != null && args.Nodes != null ? args.Nodes : new TreeListNodeCollection(this);
            if (args != null && !args.bFirstHandler)
                return;
            if (nodes.Count > 1 ? !OnAskDeleteMultiple(nodes) : !OnAskDeleteSingle())
                return;
            foreach (TreeListNode node in nodes)
            {
                if (!node.OnDelete())
                    continue;
                if (node.ListView != null)
                    node.ListView.RemoveItem(node);
                if (node.TreeView != null)
                    node.Remove();
            }
        }

        private void HandleRenameMenuClick(object sender, EventArgs e)
        {
            if (TreeView != null)
            {
                TreeView.LabelEdit = true;
                BeginEdit();
            }
        }

        internal bool Rename(string text)
        {
            return OnRename(text);
        }

        /// <summary>Asks before this single node is deleted.</summary>
        public virtual bool OnAskDeleteSingle()
        {
            return DialogResult.Yes == MessageBox.Show(string.Format(Resources.GetString("AskDelete"), Text), Resources.GetString("Delete"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        public virtual bool OnAskDeleteMultiple(TreeListNodeCollection nodes)
        {
            return DialogResult.Yes == MessageBox.Show(string.Format(Resources.GetString("AskDeleteMultiple"), nodes.Count), Resources.GetString("Delete"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        public virtual bool OnDelete() { return false; }
        protected virtual void OnProperties() { }
        protected virtual bool OnRename(string text) { return false; }
        public virtual void OnSearch() { }
        protected virtual void OnShowContextMenu(WinConsoleContextMenu menu) { }
        protected virtual void OnShowListItems(ArrayList items) { }
        protected virtual void OnShowTreeNodes() { }
        protected virtual void OnUpdateImage() { }
        protected virtual void OnInitializeColumns(WinConsoleListView listView) { }
        protected virtual void AddChartProviders(ArrayList providers) { }

        /// <summary>Chart providers of this node for the dashboard, the node's own ones first.</summary>
        public ArrayList GetChartDataProviders()
        {
            ArrayList providers = new ArrayList();
            AddChartProviders(providers);
            ArrayList more = GetAdditionalChartDataProviders();
            if (more != null)
                providers.AddRange(more);
            return providers;
        }

        protected virtual ArrayList GetAdditionalChartDataProviders() { return null; }

        /// <summary>All columns the node's list can show, for the column chooser.</summary>
        public virtual WinConsoleColumnHeaderCollection GetAllColumnHeaders()
        {
            WinConsoleListView scratch = new WinConsoleListView();
            OnInitializeColumns(scratch);
            return scratch.Columns;
        }

        protected virtual void HandleViewAsReportMenuClick(object sender, EventArgs e)
        {
            if (ListView != null)
                ListView.ViewAsReport(Text, null);
        }

        protected virtual DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            return DragDropEffects.None;
        }

        protected virtual void DragDrop(DragEventArgs e, TreeListNodeCollection nodes) { }

        protected virtual void ItemPaste(bool cutting, TreeListNodeCollection nodes) { }

        internal DragDropEffects QueryDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            return GetDragDropEffects(e, nodes);
        }

        internal void Drop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            DragDrop(e, nodes);
        }

        internal bool ItemCanDrag { get { return CanItemDrag; } }
    }

    /// <summary>A list of tree/list nodes, such as the selection a command applies to.</summary>
    public class TreeListNodeCollection : CollectionBase
    {
        public TreeListNodeCollection()
        {
        }

        public TreeListNodeCollection(params TreeListNode[] nodes)
        {
            foreach (TreeListNode node in nodes)
                Add(node);
        }

        public TreeListNode this[int index]
        {
            get { return (TreeListNode)List[index]; }
        }

        public int Add(TreeListNode node)
        {
            return List.Add(node);
        }

        public bool Contains(TreeListNode node)
        {
            return List.Contains(node);
        }
    }
}
