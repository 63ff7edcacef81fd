// Stand-in for the Telerik grid view: a WPF DataGrid whose rows can be made current.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewDataControl : DataGrid
    {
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
}
