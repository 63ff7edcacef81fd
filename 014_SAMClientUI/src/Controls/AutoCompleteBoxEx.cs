using System;
using System.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// The auto-complete box of the views and filters. SelectionBoxItem is the item picked from the
    /// drop-down list as long as the text still shows it; typing something else leaves none.
    /// </summary>
    public class AutoCompleteBoxEx : AutoCompleteBox
    {
        public object SelectionBoxItem
        {
            get
            {
                var item = SelectedItem;
                return item != null && Convert.ToString(item) == Text ? item : null;
            }
        }
    }
}
