// Stand-in for the console's list view: shows nodes (or any objects) as rows, each column read from the row's
// data by field name, with column sorting, a search filter and virtual mode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class WinConsoleListView : ListView
    {
        public delegate void VisibleAreaChangedEvent();

        private readonly List<WinConsoleListViewItem> _allItems = new List<WinConsoleListViewItem>();
        private readonly List<WinConsoleListViewItem> _shownItems = new List<WinConsoleListViewItem>();
        protected readonly WinConsoleColumnHeaderCollection _columns;
        private object _dataSource;

        public WinConsoleListView()
        {
            _columns = new WinConsoleColumnHeaderCollection(base.Columns);
            View = View.Details;
            FullRowSelect = true;
            SortAscending = true;
            ShowAllOnEmptySearch = true;
        }

        public delegate void HeaderMouseOverEventHandler(string toolTipText, Point point);

        public event VisibleAreaChangedEvent VisibleAreaChanged;

        /// <summary>Raised when the mouse rests on a column header: the column's text and where the mouse is.</summary>
        public event HeaderMouseOverEventHandler HeaderMouseOverEvent;

        public new WinConsoleColumnHeaderCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>The node whose items the list shows.</summary>
        public TreeListNode SelectedTreeNode { get; set; }

        /// <summary>The tree beside this list in its tree/list control, if any.</summary>
        public TreeView TreeView { get; set; }

        internal TreeListControl TreeListControl
        {
            get
            {
                for (Control c = Parent; c != null; c = c.Parent)
                    if (c is TreeListControl)
                        return (TreeListControl)c;
                return null;
            }
        }

        public bool AcceptsKeyboardInput { get; set; }
        public bool CanDiscover { get; set; }
        public bool CanKeyboardPaste { get; set; }
        public bool IsAgentList { get; set; }
        public bool HideContextMenu { get; set; }
        public bool IgnoreDoubleClick { get; set; }
        public ImageList HeaderImageList { get; set; }
        public string DataMember { get; set; }
        public Color SortColumnColor { get; set; }
        public bool ColumnSorting { get; set; }
        public int SortColumn { get; set; }
        public bool SortAscending { get; set; }

        /// <summary>Column the search criteria is matched against.</summary>
        public int SearchColumn { get; set; }
        public string SearchCriteria { get; set; }
        public bool DoSearch { get; set; }
        public bool ShowAllOnEmptySearch { get; set; }
        public bool ShowAllOnEmptySearchEnabled { get; set; }

        /// <summary>Rows to show: a list of nodes or objects, a DataTable or a DataView; setting it fills the list.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _allItems.Clear();
                foreach (object row in Rows(value))
                    _allItems.Add(NewItem(row));
                Fill();
            }
        }

        private static IEnumerable Rows(object source)
        {
            if (source is DataTable)
                return ((DataTable)source).Rows;
            if (source is IEnumerable)
                return (IEnumerable)source;
            return new object[0];
        }

        /// <summary>The tree node whose items the list shows (its columns may have set SelectedTreeNode aside).</summary>
        private TreeListNode _itemsOf;

        /// <summary>Shows the items of a node, with the columns it asks for.</summary>
        internal void ShowItemsOf(TreeListNode node)
        {
            SelectedTreeNode = node;
            _itemsOf = node;
            node.InitializeColumns(this);
            DataSource = node.ListItems;
        }

        public void ClearItems()
        {
            _dataSource = null;
            _allItems.Clear();
            Fill();
        }

        /// <summary>Removes the rows and the columns, in virtual mode too (where Mono's ListView.Clear refuses).</summary>
        public new void Clear()
        {
            if (!VirtualMode)
            {
                base.Clear();
                return;
            }
            ClearItems();
            base.Columns.Clear();
        }

        private WinConsoleListViewItem NewItem(object row)
        {
            WinConsoleListViewItem item = new WinConsoleListViewItem(row);
            if (item.TreeNode != null)
            {
                item.TreeNode.ListView = this;
                if (item.TreeNode.Parent == null)
                    item.TreeNode.Parent = SelectedTreeNode ?? _itemsOf;
                if (item.TreeNode is Computer)
                    ((Computer)item.TreeNode).SetComputerIndexFromStatus();
                item.ImageIndex = item.TreeNode.ImageIndex;
            }
            SetTexts(item);
            return item;
        }

        private void SetTexts(WinConsoleListViewItem item)
        {
            object data = item.TreeNode != null ? item.TreeNode.ListViewData : item.Data;
            item.SubItems.Clear();
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = CellText(data, Columns[i] == null ? null : Columns[i].Fields);
                if (i == 0)
                    item.Text = text ?? (item.TreeNode != null ? item.TreeNode.Text : Convert.ToString(data));
                else
                    item.SubItems.Add(text ?? string.Empty);
            }
            if (Columns.Count == 0)
                item.Text = item.TreeNode != null ? item.TreeNode.Text : Convert.ToString(data);
        }

        /// <summary>Text of a cell: the named value of a dictionary (a BNF path with or without its quotes), the named
        /// column of a data row, or the named property or field of an object (of a computer, else its inventory value).</summary>
        internal static string CellText(object data, string[] fields)
        {
            if (data == null || fields == null || fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
                return null;
            string field = fields[0];
            IDictionary values = data as IDictionary;
            if (values != null)
                return Convert.ToString(values.Contains(field) ? values[field] : values[field.Replace("\"", "")]);
            DataRow row = data is DataRowView ? ((DataRowView)data).Row : data as DataRow;
            if (row != null)
            {
                string column = row.Table.Columns.Contains(field) ? field : field.Replace("\"", "");
                return row.Table.Columns.Contains(column) ? Convert.ToString(row[column]) : null;
            }
            PropertyInfo property = data.GetType().GetProperty(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null && property.GetIndexParameters().Length == 0)
                return Convert.ToString(property.GetValue(data, null));
            FieldInfo fieldInfo = data.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (fieldInfo != null)
                return Convert.ToString(fieldInfo.GetValue(data));
            return data is Computer ? CellText(((Computer)data).Inventory, fields) : null;
        }

        /// <summary>Fills the control with the items that pass the search, in sort order.</summary>
        private void Fill()
        {
            _shownItems.Clear();
            foreach (WinConsoleListViewItem item in _allItems)
                if (Matches(item))
                    _shownItems.Add(item);
            if (ColumnSorting && SortColumn >= 0 && SortColumn < Math.Max(1, Columns.Count))
                _shownItems.Sort(Compare);
            BeginUpdate();
            try
            {
                if (VirtualMode)
                {
                    VirtualListSize = _shownItems.Count;
                }
                else
                {
                    Items.Clear();
                    Items.AddRange(_shownItems.ToArray());
                }
            }
            finally
            {
                EndUpdate();
            }
            if (VisibleAreaChanged != null)
                VisibleAreaChanged();
        }

        private bool Matches(WinConsoleListViewItem item)
        {
            if (!DoSearch || string.IsNullOrEmpty(SearchCriteria))
                return true;
            string text = SearchColumn <= 0 ? item.Text : SearchColumn < item.SubItems.Count ? item.SubItems[SearchColumn].Text : string.Empty;
            return text.IndexOf(SearchCriteria, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private int Compare(WinConsoleListViewItem a, WinConsoleListViewItem b)
        {
            string x = SortText(a), y = SortText(b);
            double dx, dy;
            int result = double.TryParse(x, out dx) && double.TryParse(y, out dy) ? dx.CompareTo(dy) : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
            return SortAscending ? result : -result;
        }

        /// <summary>What a row is sorted by: the column's sort field when it names one, else the cell's text.</summary>
        private string SortText(WinConsoleListViewItem item)
        {
            WinConsoleColumnHeader column = SortColumn < Columns.Count ? Columns[SortColumn] : null;
            if (column != null && column.SortFields != null)
                return CellText(item.TreeNode != null ? item.TreeNode.ListViewData : item.Data, column.SortFields) ?? string.Empty;
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : string.Empty;
        }

        /// <summary>Runs the search on the rows with the current criteria.</summary>
        public void Search(string text, int column)
        {
            SearchCriteria = text;
            SearchColumn = column;
            DoSearch = true;
            Fill();
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            if (!ColumnSorting)
                return;
            SortAscending = SortColumn == e.Column ? !SortAscending : true;
            SortColumn = e.Column;
            Fill();
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex >= 0 && e.ItemIndex < _shownItems.Count)
                e.Item = _shownItems[e.ItemIndex];
            base.OnRetrieveVirtualItem(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            Point point = PointToClient(MousePosition);
            if (HeaderMouseOverEvent == null || View != View.Details || point.Y > Font.Height + 8)
                return;
            int left = 0;
            foreach (ColumnHeader column in Columns)
            {
                if (point.X >= left && point.X < left + column.Width)
                {
                    HeaderMouseOverEvent(column.Text, point);
                    return;
                }
                left += column.Width;
            }
        }

        public new WinConsoleListViewItem FocusedItem
        {
            get { return base.FocusedItem as WinConsoleListViewItem; }
            set { base.FocusedItem = value; }
        }

        /// <summary>The rows shown, in virtual mode as in normal mode.</summary>
        public List<WinConsoleListViewItem> VirtualItems
        {
            get { return new List<WinConsoleListViewItem>(_shownItems); }
        }

        /// <summary>Position of the node's row among the rows shown, or -1.</summary>
        public int ItemIndex(TreeListNode node)
        {
            return _shownItems.FindIndex(item => item.TreeNode == node);
        }

        /// <summary>The selected items, in virtual mode as in normal mode.</summary>
        public List<WinConsoleListViewItem> SelectedItems_VirtualOrNot
        {
            get
            {
                List<WinConsoleListViewItem> selected = new List<WinConsoleListViewItem>();
                if (!VirtualMode)
                {
                    foreach (ListViewItem item in base.SelectedItems)
                        if (item is WinConsoleListViewItem)
                            selected.Add((WinConsoleListViewItem)item);
                    return selected;
                }
                foreach (int index in SelectedIndices)
                    if (index < _shownItems.Count)
                        selected.Add(_shownItems[index]);
                return selected;
            }
        }

        /// <summary>The selected rows, in virtual mode as in normal mode.</summary>
        public new WinConsoleSelectedItems SelectedItems
        {
            get
            {
                return new WinConsoleSelectedItems(this, VirtualMode ? (ICollection)SelectedItems_VirtualOrNot : base.SelectedItems);
            }
        }

        /// <summary>The nodes of the selected rows.</summary>
        internal TreeListNodeCollection SelectedNodes
        {
            get
            {
                TreeListNodeCollection nodes = new TreeListNodeCollection();
                foreach (WinConsoleListViewItem item in SelectedItems_VirtualOrNot)
                    if (item.TreeNode != null)
                        nodes.Add(item.TreeNode);
                return nodes;
            }
        }

        /// <summary>Adds a row for the node or object; select makes it the only selected row.</summary>
        public WinConsoleListViewItem AddItem(object data, bool select)
        {
            WinConsoleListViewItem item = NewItem(data);
            _allItems.Add(item);
            Fill();
            if (select)
                SelectItem(data, true);
            return item;
        }

        public WinConsoleListViewItem AddItem(TreeListNode node)
        {
            return AddItem(node, false);
        }

        public void RemoveItem(object data)
        {
            WinConsoleListViewItem item = Find(data);
            if (item == null)
                return;
            _allItems.Remove(item);
            Fill();
        }

        /// <summary>Shows the row of the node or object again with its current values; resort puts it in sort order
        /// and search again.</summary>
        public void UpdateItem(object data, bool resort)
        {
            WinConsoleListViewItem item = Find(data);
            if (item == null)
                return;
            SetTexts(item);
            if (item.TreeNode != null)
                item.ImageIndex = item.TreeNode.ImageIndex;
            if (resort)
                Fill();
            else
                Invalidate();
        }

        public void UpdateItem(object data)
        {
            UpdateItem(data, true);
        }

        /// <summary>Shows the one column (by its field) of the node's row again.</summary>
        public void UpdateItemColumn(TreeListNode node, string field)
        {
            WinConsoleListViewItem item = Find(node);
            if (item == null)
                return;
            for (int i = 0; i < Columns.Count && i < item.SubItems.Count; i++)
                if (Columns[i] != null && Columns[i].Fields != null && Columns[i].Fields[0] == field)
                    item.SubItems[i].Text = CellText(node.ListViewData, Columns[i].Fields) ?? string.Empty;
            Invalidate();
        }

        /// <summary>Puts a new node in the place of an old one's row.</summary>
        public void ReplaceItem(TreeListNode oldNode, TreeListNode newNode)
        {
            WinConsoleListViewItem item = Find(oldNode);
            if (item == null)
                return;
            _allItems[_allItems.IndexOf(item)] = NewItem(newNode);
            Fill();
        }

        /// <summary>The row of the node or object, or null.</summary>
        public WinConsoleListViewItem Find(object data)
        {
            foreach (WinConsoleListViewItem item in _allItems)
                if (item.Data == data)
                    return item;
            return null;
        }

        public void SelectFirstListItem()
        {
            if (_shownItems.Count > 0)
                SelectItem(_shownItems[0].TreeNode);
        }

        public void SelectItem(object data)
        {
            SelectItem(data, true);
        }

        /// <summary>Selects the row of the node or object; only keeps it the only selected row.</summary>
        public void SelectItem(object data, bool only)
        {
            if (only)
                SelectedIndices.Clear();
            for (int i = 0; i < _shownItems.Count; i++)
            {
                if (_shownItems[i].Data != data)
                    continue;
                SelectedIndices.Add(i);
                FocusedItem = _shownItems[i];
                EnsureVisible(i);
                return;
            }
        }

        /// <summary>Runs a context-menu command of the selected rows.</summary>
        public void ExecuteCommand(string name)
        {
            TreeListNodeCollection nodes = SelectedNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                WinConsoleContextMenu menu = new WinConsoleContextMenu();
                nodes[i].ShowContextMenu(menu);
                WinConsoleMenuItem item = menu.GetMenuItem(name);
                if (item != null && item.Enabled)
                    item.Execute(nodes, i == 0);
            }
        }

        public void ViewAsReport()
        {
            ViewAsReport(SelectedTreeNode == null ? string.Empty : SelectedTreeNode.Text, null);
        }

        /// <summary>Writes the rows as a tab-separated text report in the temporary folder and opens it.</summary>
        public void ViewAsReport(string title, string subTitle)
        {
            StringBuilder text = new StringBuilder(title).AppendLine();
            if (!string.IsNullOrEmpty(subTitle))
                text.AppendLine(subTitle);
            List<string> headers = new List<string>();
            foreach (ColumnHeader column in Columns)
                headers.Add(column.Text);
            text.AppendLine(string.Join("\t", headers.ToArray()));
            foreach (WinConsoleListViewItem item in _shownItems)
            {
                List<string> cells = new List<string>();
                foreach (ListViewItem.ListViewSubItem sub in item.SubItems)
                    cells.Add(sub.Text);
                text.AppendLine(string.Join("\t", cells.ToArray()));
            }
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "report.txt");
            System.IO.File.WriteAllText(path, text.ToString());
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception e)
            {
                Database.RollingLog.Log("Report written to " + path + ": " + e.Message);
            }
        }
    }

    /// <summary>The selected rows of a console list view; an index gives the row as the console's item.</summary>
    public class WinConsoleSelectedItems : ArrayList
    {
        private readonly WinConsoleListView _listView;

        internal WinConsoleSelectedItems(WinConsoleListView listView, ICollection items) : base(items)
        {
            _listView = listView;
        }

        public new WinConsoleListViewItem this[int index]
        {
            get { return base[index] as WinConsoleListViewItem; }
        }

        /// <summary>Unselects every row.</summary>
        public override void Clear()
        {
            base.Clear();
            _listView.SelectedIndices.Clear();
        }
    }

    /// <summary>A row of the console's list view: the node or object it shows.</summary>
    public class WinConsoleListViewItem : ListViewItem
    {
        public WinConsoleListViewItem(object data)
        {
            Data = data;
            TreeNode = data as TreeListNode;
        }

        public TreeListNode TreeNode { get; private set; }
        public object Data { get; private set; }
    }

    /// <summary>A list column; Fields name the data it shows.</summary>
    public class WinConsoleColumnHeader : ColumnHeader
    {
        public WinConsoleColumnHeader()
        {
        }

        public WinConsoleColumnHeader(string[] fields, string text, int width)
        {
            Fields = fields;
            Text = text;
            Width = width;
        }

        public string[] Fields { get; set; }
        public string[] SortFields { get; set; }
    }

    /// <summary>List columns: those of a list view, or a free-standing set of columns.</summary>
    public class WinConsoleColumnHeaderCollection : ICollection
    {
        private readonly IList _columns;

        public WinConsoleColumnHeaderCollection()
        {
            _columns = new ArrayList();
        }

        public WinConsoleColumnHeaderCollection(ListView.ColumnHeaderCollection columns)
        {
            _columns = columns;
        }

        public int Count
        {
            get { return _columns.Count; }
        }

        /// <summary>The column at the index, or null for a plain column that names no fields.</summary>
        public WinConsoleColumnHeader this[int index]
        {
            get { return _columns[index] as WinConsoleColumnHeader; }
        }

        /// <summary>The column that shows the named field, or null.</summary>
        public WinConsoleColumnHeader this[string field]
        {
            get
            {
                foreach (object column in _columns)
                {
                    WinConsoleColumnHeader header = column as WinConsoleColumnHeader;
                    if (header != null && header.Fields != null && header.Fields.Length > 0 && header.Fields[0] == field)
                        return header;
                }
                return null;
            }
        }

        /// <summary>Adds a column showing the field; its index.</summary>
        public int Add(string field, string text)
        {
            Add(field, text, 100);
            return _columns.Count - 1;
        }

        public WinConsoleColumnHeader Add(string field, string text, int width)
        {
            return Add(new string[] { field }, text, width);
        }

        public WinConsoleColumnHeader Add(string field, string text, int width, HorizontalAlignment alignment)
        {
            WinConsoleColumnHeader column = Add(field, text, width);
            column.TextAlign = alignment;
            return column;
        }

        /// <summary>A column showing one field and sorted by another.</summary>
        public WinConsoleColumnHeader Add(string field, string sortField, string text, int width)
        {
            WinConsoleColumnHeader column = Add(field, text, width);
            column.SortFields = new string[] { sortField };
            return column;
        }

        public WinConsoleColumnHeader Add(string field, string sortField, string text, int width, HorizontalAlignment alignment)
        {
            WinConsoleColumnHeader column = Add(field, sortField, text, width);
            column.TextAlign = alignment;
            return column;
        }

        /// <summary>A column showing the first of the fields, sorted by the first of the sort fields.</summary>
        public WinConsoleColumnHeader Add(string[] fields, string[] sortFields, string text, int width)
        {
            WinConsoleColumnHeader column = Add(fields, text, width);
            column.SortFields = sortFields;
            return column;
        }

        public WinConsoleColumnHeader Add(string[] fields, string text, int width)
        {
            WinConsoleColumnHeader column = new WinConsoleColumnHeader(fields, text, width);
            _columns.Add(column);
            return column;
        }

        public int Add(ColumnHeader column)
        {
            return _columns.Add(column);
        }

        public void AddRange(ColumnHeader[] columns)
        {
            foreach (ColumnHeader column in columns)
                _columns.Add(column);
        }

        public void Remove(ColumnHeader column)
        {
            _columns.Remove(column);
        }

        public void RemoveAt(int index)
        {
            _columns.RemoveAt(index);
        }

        public void Clear()
        {
            _columns.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            _columns.CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return _columns.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return _columns.SyncRoot; }
        }
    }
}
