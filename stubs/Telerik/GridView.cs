// Stand-in for the Telerik grid view: a WPF DataGrid whose rows can be made current.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class DataControl : DataGrid
    {
    }

    public class RadGridView : GridView.GridViewDataControl
    {
    }

    public class GridViewDataColumn : DataGridTextColumn
    {
        public string UniqueName { get; set; }
        public bool IsFilterable { get; set; } = true;

        public bool IsVisible
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The binding that gives each cell its value.
        /// </summary>
        public BindingBase DataMemberBinding
        {
            get { return Binding; }
            set { Binding = value; }
        }
    }

    /// <summary>
    /// A column of check boxes that select their rows.
    /// </summary>
    public class GridViewSelectColumn : DataGridCheckBoxColumn
    {
        public GridViewSelectColumn()
        {
            Binding = new Binding("IsSelected")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1),
                Mode = BindingMode.TwoWay,
            };
        }
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; private set; }
        public IList<object> RemovedItems { get; private set; }
    }

    /// <summary>
    /// Finds the elements around an element in the visual tree.
    /// </summary>
    public static class ParentOfTypeExtensions
    {
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (element = element == null ? null : Parent(element); element != null; element = Parent(element))
                if (element is T)
                    return (T)element;
            return null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            return element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewDataControl : DataControl
    {
        private readonly ObservableCollection<SortDescriptor> sortDescriptors = new ObservableCollection<SortDescriptor>();
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();
        private bool syncingSelection;

        public GridViewDataControl()
        {
            // The selection as a collection: the grid's changes show in it, and its changes select rows.
            selectedItems.CollectionChanged += (sender, e) =>
            {
                if (syncingSelection)
                    return;
                syncingSelection = true;
                base.SelectedItems.Clear();
                foreach (object item in selectedItems)
                    base.SelectedItems.Add(item);
                syncingSelection = false;
            };
            sortDescriptors.CollectionChanged += (sender, e) =>
            {
                Items.SortDescriptions.Clear();
                foreach (SortDescriptor sort in sortDescriptors)
                    Items.SortDescriptions.Add(new SortDescription(sort.Member, sort.SortDirection));
            };
            base.SelectionChanged += (sender, e) =>
            {
                if (e.OriginalSource != this)
                    return;
                if (!syncingSelection)
                {
                    syncingSelection = true;
                    selectedItems.Clear();
                    foreach (object item in base.SelectedItems)
                        selectedItems.Add(item);
                    syncingSelection = false;
                }
                SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(e.RemovedItems.Cast<object>().ToList(), e.AddedItems.Cast<object>().ToList()));
            };
        }

        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        public new GridViewColumnCollection Columns
        {
            get { return new GridViewColumnCollection(base.Columns); }
        }

        public new ObservableCollection<object> SelectedItems
        {
            get { return selectedItems; }
        }

        /// <summary>
        /// Single, Multiple (each click toggles a row) or Extended (Ctrl and Shift add rows).
        /// </summary>
        public new System.Windows.Controls.SelectionMode SelectionMode
        {
            get { return base.SelectionMode == DataGridSelectionMode.Single ? System.Windows.Controls.SelectionMode.Single : System.Windows.Controls.SelectionMode.Extended; }
            set { base.SelectionMode = value == System.Windows.Controls.SelectionMode.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended; }
        }

        /// <summary>
        /// The sorts applied to the rows, first one first.
        /// </summary>
        public ObservableCollection<SortDescriptor> SortDescriptors
        {
            get { return sortDescriptors; }
        }

        /// <summary>
        /// While false, clicks do not change the selection (as during a drag).
        /// </summary>
        public bool CanUserSelect { get; set; } = true;
        public bool ShowGroupPanel { get; set; }

        /// <summary>
        /// Reads the items again from the items source.
        /// </summary>
        public void Rebind()
        {
            Items.Refresh();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!CanUserSelect)
                e.Handled = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }
    }

    public class GridViewRow : DataGridRow
    {
        /// <summary>
        /// Whether this row's item is the grid's current item.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                DataGrid grid = ItemsControl.ItemsControlFromItemContainer(this) as DataGrid;
                return grid != null && Equals(grid.CurrentItem, Item);
            }
            set
            {
                DataGrid grid = ItemsControl.ItemsControlFromItemContainer(this) as DataGrid;
                if (grid != null && (value || IsCurrent))
                    grid.CurrentItem = value ? Item : null;
            }
        }
    }

    /// <summary>
    /// The grid's columns, as the WPF DataGrid keeps them.
    /// </summary>
    public class GridViewColumnCollection : Collection<DataGridColumn>
    {
        public GridViewColumnCollection(IList<DataGridColumn> columns) : base(columns)
        {
        }

        /// <summary>
        /// The data column of that unique name, or null.
        /// </summary>
        public GridViewDataColumn this[string uniqueName]
        {
            get { return this.OfType<GridViewDataColumn>().FirstOrDefault(column => column.UniqueName == uniqueName); }
        }
    }

    public class GridViewCellBase : DataGridCell
    {
        /// <summary>
        /// Raised by a cell that is double-clicked; it bubbles up to the grid.
        /// </summary>
        public static readonly RoutedEvent CellDoubleClickEvent = EventManager.RegisterRoutedEvent(
            "CellDoubleClick", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(GridViewCellBase));

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RaiseEvent(new RadRoutedEventArgs(CellDoubleClickEvent, this));
        }
    }

    public class GridViewCell : GridViewCellBase
    {
    }

    public class GridViewHeaderCell : DataGridColumnHeader
    {
    }

    public class GridViewScrollViewer : ScrollViewer
    {
    }

    public class RowCancelEventArgs : RadRoutedEventArgs
    {
        public RowCancelEventArgs(GridViewRow row)
        {
            Row = row;
        }

        public GridViewRow Row { get; private set; }
        public bool Cancel { get; set; }
    }
}
