// Stand-in for the GlacialList list control: rows of cells under columns, single selection, hover events
// and a column editor made from a template control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GlacialComponents.Controls.GLVCommon;

namespace GlacialComponents.Controls.Common
{
    /// <summary>
    /// Imitates a list control of rows of cells under columns: adding columns calls ContentChanged
    /// on the owning list, and the list turns the base class's selection, change and hover calls
    /// into its own events, giving -1 as the index when a row is deselected. EditsOnClick always
    /// returns true, and each edit makes a new control of the template's type, or a TextBox without
    /// a template, so properties set on the template itself are not copied to it.
    /// </summary>
    public enum ActivatedEmbeddedTypes { None, Control }
}

namespace GlacialComponents.Controls
{
    public enum GLControlStyles { Normal, XP }

    public enum GLGridLineStyles { gridNone, gridSolid }

    public enum GLHoverTypes { NONE, HEADER, ITEM }

    public class GLItem : GItemBase
    {
        public GLItem() : base(string.Empty) { }
        public GLItem(string text) : base(text) { }
    }

    public class GLColumn : GColumnBase
    {
        public Common.ActivatedEmbeddedTypes ActivatedEmbeddedType { get; set; }

        /// <summary>A control of the type that edits the column's cells; each edit makes a new one of its type.</summary>
        public Control ActivatedEmbeddedControlTemplate { get; set; }

        internal override Control CreateEditor(GLVSubItem cell)
        {
            if (ActivatedEmbeddedType != Common.ActivatedEmbeddedTypes.Control)
                return null;
            return ActivatedEmbeddedControlTemplate != null
                ? (Control)Activator.CreateInstance(ActivatedEmbeddedControlTemplate.GetType())
                : new TextBox();
        }

        internal override bool EditsOnClick(bool rowWasSelected)
        {
            return true;
        }
    }

    public class GLColumnCollection : IEnumerable<GLColumn>
    {
        private readonly List<GLColumn> _columns = new List<GLColumn>();
        private readonly GlacialList _owner;

        internal GLColumnCollection(GlacialList owner) { _owner = owner; }

        public GLColumn this[int index] { get { return _columns[index]; } }
        public int Count { get { return _columns.Count; } }

        public void AddRange(GLColumn[] columns) { _columns.AddRange(columns); _owner.ContentChanged(); }

        public IEnumerator<GLColumn> GetEnumerator() { return _columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _columns.GetEnumerator(); }
    }

    public class GLItemCollection : GItemCollection<GLItem>
    {
        private readonly GlacialList _owner;

        internal GLItemCollection(GlacialList owner) : base(owner) { _owner = owner; }

        /// <summary>Adds a row with one cell per column, the first holding the text.</summary>
        public GLItem Add(string text)
        {
            GLItem item = new GLItem(text);
            for (int c = 1; c < _owner.Columns.Count; c++)
                item.SubItems.Add(string.Empty);
            return Add(item);
        }
    }

    public class GLChangedEventArgs : EventArgs
    {
        public object Item { get; internal set; }
    }

    public delegate void GLChangedEventHandler(object source, GLChangedEventArgs e);

    public class GLClickEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }
    }

    public class GLHoverEventArgs : EventArgs
    {
        public GLHoverTypes HoverType { get; internal set; }
        public int ItemIndex { get; internal set; }
        public int ColumnIndex { get; internal set; }
    }

    public class GlacialList : GListBase
    {
        public delegate void ClickedEventHandler(object source, GLClickEventArgs e);
        public delegate void HoverEventDelegate(object source, GLHoverEventArgs e);

        public GlacialList()
        {
            Columns = new GLColumnCollection(this);
            Items = new GLItemCollection(this);
        }

        public GLColumnCollection Columns { get; private set; }
        public GLItemCollection Items { get; private set; }

        public bool AutoHeight { get; set; }
        public GLControlStyles ControlStyle { get; set; }
        public GLGridLineStyles GridLineStyle { get; set; }

        /// <summary>True raises HoverEvent as the mouse moves over other cells.</summary>
        public bool HoverEvents { get; set; }

        public GLItem FocusedItem { get; set; }

        public List<GLItem> SelectedItems
        {
            get { return Items.List.FindAll(i => i.Selected); }
        }

        /// <summary>Positions of the selected rows.</summary>
        public List<int> SelectedIndicies
        {
            get { return Items.SelectedIndices; }
        }

        /// <summary>Raised when a row or one of its cells changed, its selection included.</summary>
        public event GLChangedEventHandler ItemChangedEvent;
        public event ClickedEventHandler SelectedIndexChanged;
        public event HoverEventDelegate HoverEvent;

        internal override int ItemCount { get { return Items.Count; } }
        internal override GItemBase ItemAt(int index) { return Items[index]; }
        internal override int ColumnCount { get { return Columns.Count; } }
        internal override GColumnBase ColumnAt(int index) { return Columns[index]; }

        internal override void OnItemChanged(GItemBase item)
        {
            if (ItemChangedEvent != null)
                ItemChangedEvent(this, new GLChangedEventArgs { Item = item });
        }

        internal override void OnSelectionChanged(GItemBase item)
        {
            OnItemChanged(item);
            if (item.Selected)
                FocusedItem = (GLItem)item;
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, new GLClickEventArgs { ItemIndex = item.Selected ? Items.IndexOf((GLItem)item) : -1 });
        }

        internal override void OnHover(int row, int column)
        {
            if (HoverEvents && HoverEvent != null)
                HoverEvent(this, new GLHoverEventArgs { HoverType = row >= 0 ? GLHoverTypes.ITEM : GLHoverTypes.NONE, ItemIndex = row, ColumnIndex = column });
        }
    }
}
