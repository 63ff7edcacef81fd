// Stand-in for the Telerik tree view: a WPF TreeView that reports selection as SelectionChanged and Selected.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadTreeView : TreeView
    {
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler<RadRoutedEventArgs> Selected;
        public event EventHandler<RadRoutedEventArgs> ItemDoubleClick;

        /// <summary>
        /// Setting an item (a tree item or the data one shows) selects it.
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                TreeViewItem item = ContainerOf(value) as TreeViewItem;
                if (item != null)
                    item.IsSelected = true;
            }
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                e.NewValue == null ? new object[0] : new[] { e.NewValue }));
            if (e.NewValue != null)
                Selected?.Invoke(this, new RadRoutedEventArgs(TreeViewItem.SelectedEvent, ContainerOf(e.NewValue)));
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is RadTreeViewItem))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            if (element != null)
                ItemDoubleClick?.Invoke(this, new RadRoutedEventArgs(Control.MouseDoubleClickEvent, element));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        // The selected item is either a tree item itself or the data shown by one.
        private object ContainerOf(object item)
        {
            return item as RadTreeViewItem ?? ItemContainerGenerator.ContainerFromItem(item) ?? item;
        }
    }

    public class RadTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// The item's image, shown before its header.
        /// </summary>
        public ImageSource DefaultImageSrc { get; set; }

        /// <summary>
        /// The item that holds this one, or null at the top of the tree.
        /// </summary>
        public RadTreeViewItem ParentItem
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as RadTreeViewItem; }
        }

        /// <summary>
        /// The next item under the same parent, or null for the last one.
        /// </summary>
        public RadTreeViewItem NextSiblingItem
        {
            get
            {
                ItemsControl owner = ItemsControl.ItemsControlFromItemContainer(this);
                int index = owner == null ? -1 : owner.Items.IndexOf(this);
                return index >= 0 && index + 1 < owner.Items.Count ? owner.Items[index + 1] as RadTreeViewItem : null;
            }
        }

        public void ExpandAll()
        {
            ExpandSubtree();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }
    }
}
