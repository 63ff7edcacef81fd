// Stand-in for the GlacialListView list control: columns with check boxes and embedded cell editors,
// rows of cells, single selection, sorting by a clicked column (through the column's comparer helper).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GTLCommon.ExcelFilter;

namespace GlacialComponents.Controls.GlacialListView
{
    /// <summary>
    /// Imitates a list view with check-box and editable columns: adding columns calls
    /// ContentChanged on the owning view, and the view turns base-class calls into the cancellable
    /// ItemCheck, BeforeCellEdit and AfterCellEdit events, and into SelectedIndexChanged, which
    /// fires only when a row becomes selected. A header click closes any open editor, flips the
    /// direction when the same column is clicked again, and puts the items back in sorted order,
    /// through the column's comparer helper after setting its column index and direction, or else
    /// by cell text ignoring case. Array.Sort is not stable, so rows with equal keys may change
    /// places. A cell editor is a new instance of the cell's template type when one is set, else a
    /// ComboBox or GTextBox.
    /// </summary>
    public class GLVItem : GItemBase
    {
        public GLVItem() : base(string.Empty) { }
        public GLVItem(string text) : base(text) { }

        /// <summary>The check box of the first cell.</summary>
        public bool Checked
        {
            get { return SubItems[0].Checked; }
            set { SubItems[0].Checked = value; }
        }
    }

    public class GLVColumn : GColumnBase
    {
        public bool CheckBoxes { get; set; }
        public HorizontalAlignment CheckBoxAlign { get; set; }
        public int ImageIndex { get; set; } = -1;
        public GEmbeddedControlTypes EmbeddedControlType { get; set; }
        public GEmbeddedDisplayConditions EmbeddedDisplayConditions { get; set; }
        public SortTypes SortType { get; set; }
        public ItemComparerTypes ItemComparerType { get; set; }
        public IComparerHelper ComparerHelper { get; set; }

        internal override bool ShowsCheckBoxes { get { return CheckBoxes; } }
        internal override HorizontalAlignment CheckAlignment { get { return CheckBoxAlign; } }

        internal override Control CreateEditor(GLVSubItem cell)
        {
            if (EmbeddedControlType == GEmbeddedControlTypes.None)
                return null;
            if (cell.EmbeddedControlTemplateType != null)
                return (Control)Activator.CreateInstance(cell.EmbeddedControlTemplateType);
            return EmbeddedControlType == GEmbeddedControlTypes.ComboBox ? (Control)new ComboBox() : new GTextBox();
        }

        internal override bool EditsOnClick(bool rowWasSelected)
        {
            return EmbeddedDisplayConditions != GEmbeddedDisplayConditions.ItemIsSelected || rowWasSelected;
        }
    }

    public class GLVColumnCollection : IEnumerable<GLVColumn>
    {
        private readonly List<GLVColumn> _columns = new List<GLVColumn>();
        private readonly GlacialListView _owner;

        internal GLVColumnCollection(GlacialListView owner) { _owner = owner; }

        public GLVColumn this[int index] { get { return _columns[index]; } }
        public int Count { get { return _columns.Count; } }

        public void Add(GLVColumn column) { _columns.Add(column); _owner.ContentChanged(); }
        public void AddRange(GLVColumn[] columns) { _columns.AddRange(columns); _owner.ContentChanged(); }

        public IEnumerator<GLVColumn> GetEnumerator() { return _columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _columns.GetEnumerator(); }
    }

    public class GLVItemCollection : GItemCollection<GLVItem>
    {
        internal GLVItemCollection(GlacialListView owner) : base(owner) { }
    }

    public class GLVEmbeddedControlEventArgs : EventArgs
    {
        public GLVItem Item { get; internal set; }
        public int Column { get; internal set; }
        public Control Control { get; internal set; }
        public bool Cancel { get; set; }
    }

    public delegate void GLVEmbeddedControlEventHandler(object source, GLVEmbeddedControlEventArgs args);

    public class GLVItemCheckEventArgs : EventArgs
    {
        public GLVItem Item { get; internal set; }
        public int ColumnIndex { get; internal set; }
        public CheckState NewCheckValue { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class GLVItemSelectionEventArgs : EventArgs
    {
        public GLVItem Item { get; internal set; }
    }

    public enum GLVChangedTypes { CHECKED_CHANGED, CheckStateChanged }

    public class GLVChangedEventArgs : EventArgs
    {
        public GLVChangedTypes ChangedType { get; internal set; }
        public object NewValue { get; internal set; }
    }

    public class GlacialListView : GListBase
    {
        public delegate void GLVCheckChangedEventDelegate(object source, GLVItemCheckEventArgs args);
        public delegate void GLVSelectionChangedEventDelegate(object source, GLVItemSelectionEventArgs args);

        private int _sortColumn = -1;
        private GSortDirectionTypes _sortDirection = GSortDirectionTypes.None;

        public GlacialListView()
        {
            Columns = new GLVColumnCollection(this);
            Items = new GLVItemCollection(this);
        }

        public GLVColumnCollection Columns { get; private set; }
        public GLVItemCollection Items { get; private set; }

        public List<GLVItem> SelectedItems
        {
            get { return Items.List.FindAll(i => i.Selected); }
        }

        /// <summary>Raised when a cell editor opens; Cancel closes it again.</summary>
        public event GLVEmbeddedControlEventHandler BeforeCellEdit;
        /// <summary>Raised when a cell editor closes without cancel, before its text goes into the cell.</summary>
        public event GLVEmbeddedControlEventHandler AfterCellEdit;
        /// <summary>Raised when a check box is clicked, before it changes; Cancel keeps it.</summary>
        public event GLVCheckChangedEventDelegate ItemCheck;
        public event GLVSelectionChangedEventDelegate SelectedIndexChanged;

        internal override int ItemCount { get { return Items.Count; } }
        internal override GItemBase ItemAt(int index) { return Items[index]; }
        internal override int ColumnCount { get { return Columns.Count; } }
        internal override GColumnBase ColumnAt(int index) { return Columns[index]; }

        internal override void OnSelectionChanged(GItemBase item)
        {
            if (SelectedIndexChanged != null && item.Selected)
                SelectedIndexChanged(this, new GLVItemSelectionEventArgs { Item = (GLVItem)item });
        }

        internal override void OnCheckBoxClick(GItemBase item, int column)
        {
            GLVSubItem cell = item.SubItems[column];
            GLVItemCheckEventArgs args = new GLVItemCheckEventArgs
            {
                Item = (GLVItem)item,
                ColumnIndex = column,
                NewCheckValue = cell.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked
            };
            if (ItemCheck != null)
                ItemCheck(this, args);
            if (!args.Cancel)
                cell.CheckState = args.NewCheckValue;
        }

        internal override bool OnBeforeEdit(GItemBase item, int column, Control editor)
        {
            GLVEmbeddedControlEventArgs args = new GLVEmbeddedControlEventArgs { Item = (GLVItem)item, Column = column, Control = editor };
            if (BeforeCellEdit != null)
                BeforeCellEdit(this, args);
            return !args.Cancel;
        }

        internal override void OnAfterEdit(GItemBase item, int column, Control editor)
        {
            if (AfterCellEdit != null)
                AfterCellEdit(this, new GLVEmbeddedControlEventArgs { Item = (GLVItem)item, Column = column, Control = editor });
        }

        /// <summary>A header click sorts by that column, ascending first, then the other way on each click.
        /// A column with a comparer helper sorts through it, others by text.</summary>
        internal override void OnHeaderClick(int column)
        {
            DestroyEmbeddedControl(false);
            _sortDirection = column == _sortColumn && _sortDirection == GSortDirectionTypes.Ascending
                ? GSortDirectionTypes.Descending : GSortDirectionTypes.Ascending;
            _sortColumn = column;
            GLVColumn col = Columns[column];
            IComparer comparer;
            if (col.ItemComparerType == ItemComparerTypes.ComparerHelper && col.ComparerHelper != null)
            {
                col.ComparerHelper.ColumnIndex = column;
                col.ComparerHelper.SortDirection = _sortDirection;
                comparer = col.ComparerHelper.Comparer;
            }
            else
            {
                int sign = _sortDirection == GSortDirectionTypes.Ascending ? 1 : -1;
                comparer = Comparer<object>.Create((x, y) =>
                    sign * string.Compare(((GLVItem)x).SubItems[column].Text, ((GLVItem)y).SubItems[column].Text, StringComparison.CurrentCultureIgnoreCase));
            }
            GLVItem[] sorted = Items.List.ToArray();
            Array.Sort(sorted, comparer);
            Items.List.Clear();
            Items.List.AddRange(sorted);
            ContentChanged();
        }
    }
}
