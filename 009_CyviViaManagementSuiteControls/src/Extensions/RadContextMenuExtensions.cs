namespace CyviVia.ManagementSuite.Controls.Extensions
{
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    public static class RadContextMenuExtensions
    {
        /// <summary>
        /// When the context menu is opened select the row so that the selection follows the context menu
        /// </summary>
        public static void HandleOpenedEvent(
            this RadContextMenu menu,
            GridViewDataControl radGridView)
        {
            // Null when the menu was opened somewhere other than over a grid row, for example on a
            // header or on empty space.
            var row = menu.GetClickedElement<GridViewRow>();

            if (null == row)
            {
                return;
            }

            // Keeps a multi-selection in place when the click lands inside it, so the menu acts on
            // every selected row.
            if (row.IsSelected) // we allow multiple selections to occur and if the selected item and the row the context menu was activated on are the same, don't touch it
            {
                return;
            }
            else
            {
                // Clears everything so that only the clicked row ends up selected.
                radGridView.SelectedItems.Clear();
            }

            // Makes the clicked row current as well as selected, so the current item and the
            // selection agree.
            row.IsCurrent = true;
            row.IsSelected = true;
        }
    }
}
