// Stand-in for the console's tree/list control: a search bar, a tree of nodes, and the selected node's items
// in a list with an optional lower panel; context menus run the nodes' commands on the selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class WinConsoleTreeView : TreeView
    {
        public bool CanKeyboardPaste { get; set; }
        public bool HandleCutCopyPasteHotkeys { get; set; }
        public bool SuckMyKeys { get; set; }

        /// <summary>The selected node; null once it has left the tree (Mono keeps a removed node selected).</summary>
        public new TreeListNode SelectedNode
        {
            get
            {
                TreeListNode node = base.SelectedNode as TreeListNode;
                return node != null && node.TreeView == this ? node : null;
            }
            set { base.SelectedNode = value; }
        }
    }

    public class TreeListControl : UserControl
    {
        private readonly SearchBar _searchBar = new SearchBar();
        private readonly SplitContainer _split = new SplitContainer();
        private readonly SplitContainer _listSplit = new SplitContainer();
        private readonly WinConsoleTreeView _treeView = new WinConsoleTreeView();
        private readonly WinConsoleListView _listView = new WinConsoleListView();
        private readonly List<string> _expandedPaths = new List<string>();
        private string _selectedPath;
        private Control _nodePanel;

        public TreeListControl()
        {
            _treeView.Dock = DockStyle.Fill;
            _treeView.HideSelection = false;
            _listView.Dock = DockStyle.Fill;
            _listView.TreeView = _treeView;
            _listSplit.Dock = DockStyle.Fill;
            _listSplit.Orientation = Orientation.Horizontal;
            _listSplit.Panel1.Controls.Add(_listView);
            _listSplit.Panel2Collapsed = true;
            _split.Dock = DockStyle.Fill;
            _split.Panel1.Controls.Add(_treeView);
            _split.Panel2.Controls.Add(_listSplit);
            _searchBar.Dock = DockStyle.Top;
            Controls.Add(_split);
            Controls.Add(_searchBar);

            _treeView.BeforeExpand += TreeView_BeforeExpand;
            _treeView.AfterSelect += TreeView_AfterSelect;
            _treeView.AfterLabelEdit += TreeView_AfterLabelEdit;
            _treeView.MouseUp += TreeView_MouseUp;
            _listView.MouseUp += ListView_MouseUp;
            _listView.DoubleClick += ListView_DoubleClick;
            _treeView.KeyDown += CutCopyPaste;
            _listView.KeyDown += CutCopyPaste;
            _searchBar.Search += SearchBar_Search;
        }

        public WinConsoleTreeView TreeView
        {
            get { return _treeView; }
        }

        public WinConsoleListView ListView
        {
            get { return _listView; }
        }

        public SearchBar SearchBar
        {
            get { return _searchBar; }
        }

        public SplitContainer ListViewSplitContainer
        {
            get { return _listSplit; }
        }

        public ImageList ViewImageList
        {
            get { return _treeView.ImageList; }
            set { _treeView.ImageList = value; _listView.SmallImageList = value; }
        }

        public bool CanKeyboardPaste { get; set; }
        public string[] FixedToolBarButtons { get; set; }
        public ToolBar ToolBar { get; set; }
        public ToolStrip ToolStrip { get; set; }

        /// <summary>The nodes commands act on: the selected rows of the list, else the selected tree node.</summary>
        public TreeListNodeCollection SelectedNodes
        {
            get
            {
                TreeListNodeCollection nodes = _listView.SelectedNodes;
                if (nodes.Count == 0 && _treeView.SelectedNode != null)
                    nodes.Add(_treeView.SelectedNode);
                return nodes;
            }
        }

        /// <summary>Puts the given nodes at the root of the tree and fills their children.</summary>
        public void SetRootTreeNodes(TreeListNode[] nodes)
        {
            _treeView.BeginUpdate();
            _treeView.Nodes.Clear();
            foreach (TreeListNode node in nodes)
            {
                _treeView.Nodes.Add(node);
                node.ShowTreeNodes();
            }
            _treeView.EndUpdate();
        }

        public void SetRootTreeNodes(IList nodes)
        {
            TreeListNode[] array = new TreeListNode[nodes.Count];
            nodes.CopyTo(array, 0);
            SetRootTreeNodes(array);
        }

        private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeListNode node = e.Node as TreeListNode;
            if (node == null)
                return;
            node.ShowTreeNodes();
            foreach (TreeNode child in node.Nodes)
            {
                TreeListNode listNode = child as TreeListNode;
                if (listNode != null && listNode.ShowOnExpand)
                    listNode.ShowExpandBox();
                else if (listNode != null)
                    listNode.ShowTreeNodes();
            }
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeListNode node = e.Node as TreeListNode;
            if (node == null)
                return;
            node.ShowTreeNodes();
            ShowNodePanel(node.UsePanel ? node.Panel : null);
            node.ShowListItems();
            _searchBar.SearchColumnItems = _listView.Columns;
            _searchBar.ShowDateFilter = node.CanSearchWithDateRange || node.CanSearchDateRangeOnly;
        }

        private void ShowNodePanel(Control panel)
        {
            if (_nodePanel != null)
                _listSplit.Panel1.Controls.Remove(_nodePanel);
            _nodePanel = panel;
            _listView.Visible = panel == null;
            if (panel != null)
            {
                panel.Dock = DockStyle.Fill;
                _listSplit.Panel1.Controls.Add(panel);
            }
        }

        private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TreeListNode node = e.Node as TreeListNode;
            _treeView.LabelEdit = false;
            if (node == null || e.Label == null)
                return;
            if (!node.Rename(e.Label))
                e.CancelEdit = true;
        }

        private void SearchBar_Search(object sender, SearchEventArgs e)
        {
            TreeListNode node = _treeView.SelectedNode;
            if (node != null && node.CanSearch)
                node.OnSearch();
            else
                _listView.Search(e.SearchText, e.SearchColumnIndex);
        }

        public void SetSearchTextAndColumn(string text, int column)
        {
            _searchBar.SearchText = text;
            _searchBar.SearchColumnIndex = column;
        }

        /// <summary>Sets the search text and the column (by its field or header text) it is matched against.</summary>
        public void SetSearchTextAndColumn(string text, string column)
        {
            int index = 0;
            for (int i = 0; i < _listView.Columns.Count; i++)
            {
                WinConsoleColumnHeader header = _listView.Columns[i];
                if (header != null && ((header.Fields != null && header.Fields[0] == column) || header.Text == column))
                    index = i;
            }
            SetSearchTextAndColumn(text, index);
        }

        /// <summary>The context menu of the selected nodes: the commands of the first node, only those that apply
        /// to several nodes when more than one is selected.</summary>
        public WinConsoleContextMenu PopupContextMenu()
        {
            WinConsoleContextMenu menu = new WinConsoleContextMenu(this);
            TreeListNodeCollection nodes = SelectedNodes;
            if (nodes.Count == 0)
                return menu;
            nodes[0].ShowContextMenu(menu);
            if (nodes.Count > 1)
                foreach (MenuItem item in new ArrayList(menu.MenuItems))
                    if (item is WinConsoleMenuItem && !((WinConsoleMenuItem)item).MultiSelect && item.MenuItems.Count == 0)
                        menu.MenuItems.Remove(item);
            return menu;
        }

        public bool IsMenuItemEnabled(WinConsoleContextMenu menu, string name)
        {
            WinConsoleMenuItem item = menu.GetMenuItem(name);
            return item != null && item.Enabled;
        }

        /// <summary>Runs a command on the selected nodes: each node's own handler is called, the first one told so.</summary>
        public void ExecuteCommand(string name)
        {
            TreeListNodeCollection nodes = SelectedNodes;
            bool first = true;
            for (int i = 0; i < nodes.Count; i++)
            {
                WinConsoleContextMenu menu = new WinConsoleContextMenu(this);
                nodes[i].ShowContextMenu(menu);
                WinConsoleMenuItem item = menu.GetMenuItem(name);
                // As the popup: a single-selection command is dropped only at the menu's top level.
                if (item == null || !item.Enabled || (nodes.Count > 1 && !item.MultiSelect && item.Parent == menu))
                    continue;
                item.Execute(nodes, first);
                first = false;
            }
        }

        private void TreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            TreeNode node = _treeView.GetNodeAt(e.Location);
            if (node == null)
                return;
            _treeView.SelectedNode = node as TreeListNode;
            PopupContextMenu().Show(_treeView, e.Location);
        }

        private void ListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && !_listView.HideContextMenu && _listView.SelectedIndices.Count > 0)
                PopupContextMenu().Show(_listView, e.Location);
        }

        /// <summary>A double click runs the row's default command, opens its properties, or selects it in the tree.</summary>
        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            if (_listView.IgnoreDoubleClick)
                return;
            TreeListNodeCollection nodes = _listView.SelectedNodes;
            if (nodes.Count != 1)
                return;
            WinConsoleContextMenu menu = PopupContextMenu();
            if (!string.IsNullOrEmpty(menu.DefaultItem))
                ExecuteCommand(menu.DefaultItem);
            else if (nodes[0].TreeView == _treeView)
                _treeView.SelectedNode = nodes[0];
            else if (nodes[0].CanProperties)
                ExecuteCommand("MenuItem.Properties");
        }

        /// <summary>Ctrl+C and Ctrl+X keep the selected nodes (when they all allow it) for a paste; Ctrl+V hands them to
        /// the selected tree node, when it accepts a paste.</summary>
        private void CutCopyPaste(object sender, KeyEventArgs e)
        {
            if (!e.Control)
                return;
            TreeListNodeCollection nodes = SelectedNodes;
            if ((e.KeyCode == Keys.C || e.KeyCode == Keys.X) && nodes.Count > 0)
            {
                bool cut = e.KeyCode == Keys.X;
                foreach (TreeListNode node in nodes)
                    if (cut ? !node.CanItemCut : !node.CanItemCopy)
                        return;
                TreeListNode.CutCopyNodes = nodes;
                TreeListNode.CutCopyIsCut = cut;
            }
            else if (e.KeyCode == Keys.V && TreeListNode.CutCopyNodes != null)
            {
                TreeListNode target = _treeView.SelectedNode;
                if (target == null || !target.CanAcceptPaste)
                    return;
                target.Paste(TreeListNode.CutCopyIsCut, TreeListNode.CutCopyNodes);
                if (TreeListNode.CutCopyIsCut)
                    TreeListNode.CutCopyNodes = null;
            }
        }

        public void SaveExpandedNodes()
        {
            _expandedPaths.Clear();
            CollectExpanded(_treeView.Nodes);
            _selectedPath = _treeView.SelectedNode == null ? null : _treeView.SelectedNode.FullPath;
        }

        private void CollectExpanded(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (!node.IsExpanded)
                    continue;
                _expandedPaths.Add(node.FullPath);
                CollectExpanded(node.Nodes);
            }
        }

        /// <summary>Expands again the nodes that were expanded when SaveExpandedNodes was called, and selects the node
        /// that was selected.</summary>
        public void RestoreExpandedNodes()
        {
            foreach (string path in _expandedPaths)
            {
                TreeNode node = FindPath(path);
                if (node != null)
                    node.Expand();
            }
            if (_selectedPath != null)
            {
                TreeNode selected = FindPath(_selectedPath);
                if (selected != null)
                    _treeView.SelectedNode = selected as TreeListNode;
            }
        }

        private TreeNode FindPath(string path)
        {
            TreeNodeCollection nodes = _treeView.Nodes;
            TreeNode found = null;
            foreach (string part in path.Split(new[] { _treeView.PathSeparator }, StringSplitOptions.None))
            {
                found = null;
                foreach (TreeNode node in nodes)
                    if (node.Text == part)
                        found = node;
                if (found == null)
                    return null;
                if (found is TreeListNode)
                    ((TreeListNode)found).ShowTreeNodes();
                nodes = found.Nodes;
            }
            return found;
        }

        /// <summary>Shows a panel below the list.</summary>
        public void ShowLowerPanel(Control panel)
        {
            _listSplit.Panel2.Controls.Clear();
            panel.Dock = DockStyle.Fill;
            _listSplit.Panel2.Controls.Add(panel);
            _listSplit.Panel2Collapsed = false;
        }

        public void HideLowerPanel()
        {
            _listSplit.Panel2Collapsed = true;
            _listSplit.Panel2.Controls.Clear();
        }
    }
}
