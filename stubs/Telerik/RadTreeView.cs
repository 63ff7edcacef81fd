// Stand-in for the Telerik tree view: a WPF TreeView that reports selection as SelectionChanged.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadTreeView : TreeView
    {
        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                e.NewValue == null ? new object[0] : new[] { e.NewValue }));
        }
    }

    public class RadTreeViewItem : TreeViewItem
    {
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
    }
}
