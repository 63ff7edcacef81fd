// Stand-in for the Telerik tree list view: a grid whose rows expand into a grid of their children (the row details).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;

namespace Telerik.Windows.Controls
{
    public class RadTreeListView : GridViewDataControl
    {
        private readonly ObservableCollection<TreeListViewTableDefinition> childTableDefinitions = new ObservableCollection<TreeListViewTableDefinition>();

        public RadTreeListView()
        {
            RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            childTableDefinitions.CollectionChanged += (sender, e) => BuildChildTemplate();
        }

        /// <summary>
        /// Raised before a row expands or collapses; its IsExpanded is still the old state.
        /// </summary>
        public event EventHandler<RowCancelEventArgs> RowIsExpandedChanging;

        /// <summary>
        /// Where each row finds its children (the first definition serves every level).
        /// </summary>
        public ObservableCollection<TreeListViewTableDefinition> ChildTableDefinitions
        {
            get { return childTableDefinitions; }
        }

        public void ExpandHierarchyItem(object item)
        {
            // The lookup finds nothing when no row has been generated for the item, for example
            // when it is scrolled out of view under virtualization. The call then does nothing,
            // whereas Telerik expands the item anyway.
            TreeListViewRow row = ItemContainerGenerator.ContainerFromItem(item) as TreeListViewRow;
            if (row != null)
                row.IsExpanded = true;
        }

        internal bool AllowExpandedChange(TreeListViewRow row)
        {
            RowCancelEventArgs args = new RowCancelEventArgs(row);
            RowIsExpandedChanging?.Invoke(this, args);
            return !args.Cancel;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewRow();
        }

        protected override void OnLoadingRowDetails(DataGridRowDetailsEventArgs e)
        {
            base.OnLoadingRowDetails(e);
            RadTreeListView children = e.DetailsElement as RadTreeListView;
            if (children == null || children.Columns.Count > 0)
                return;
            foreach (DataGridBoundColumn column in base.Columns.OfType<DataGridBoundColumn>())
                children.Columns.Add(new GridViewDataColumn { Header = column.Header, Binding = column.Binding, Width = column.Width });
            foreach (TreeListViewTableDefinition definition in childTableDefinitions)
                children.ChildTableDefinitions.Add(definition);
        }

        private void BuildChildTemplate()
        {
            TreeListViewTableDefinition definition = childTableDefinitions.FirstOrDefault();
            if (definition == null || definition.ItemsSource == null)
            {
                RowDetailsTemplate = null;
                RowHeaderTemplate = null;
                return;
            }
            // Children appear as a separate nested grid in the row details, with their own columns
            // and scrolling. Telerik instead shows them as indented rows in the same grid.
            FrameworkElementFactory children = new FrameworkElementFactory(typeof(RadTreeListView));
            children.SetBinding(ItemsSourceProperty, definition.ItemsSource);
            children.SetValue(HeadersVisibilityProperty, DataGridHeadersVisibility.Row);
            children.SetValue(AutoGenerateColumnsProperty, false);
            RowDetailsTemplate = new DataTemplate { VisualTree = children };

            FrameworkElementFactory expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(ContentControl.ContentProperty, "+");
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(TreeListViewRow), 1),
                Mode = BindingMode.TwoWay,
            });
            RowHeaderTemplate = new DataTemplate { VisualTree = expander };
        }
    }

    public class TreeListViewTableDefinition
    {
        /// <summary>
        /// The binding, on a row's item, to that item's children.
        /// </summary>
        public BindingBase ItemsSource { get; set; }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    public class TreeListViewRow : GridViewRow
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(TreeListViewRow),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged, CoerceIsExpanded));

        /// <summary>
        /// Whether the row shows its children; the grid may refuse the change.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// The row whose children hold this row, or null at the top.
        /// </summary>
        public TreeListViewRow ParentRow
        {
            get { return this.ParentOfType<TreeListViewRow>(); }
        }

        private static object CoerceIsExpanded(DependencyObject d, object value)
        {
            TreeListViewRow row = (TreeListViewRow)d;
            RadTreeListView grid = ItemsControl.ItemsControlFromItemContainer(row) as RadTreeListView;
            return (bool)value == row.IsExpanded || grid == null || grid.AllowExpandedChange(row) ? value : row.IsExpanded;
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreeListViewRow)d).DetailsVisibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
