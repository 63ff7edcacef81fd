/*
 * Lets callers show and close the product details dialog, read its DialogResult and supply a
 * write-only ClosedHandler. It also exposes a settable SelectedPanel typed as
 * ProductDetailsPanelManager.PanelItem.
 */
using System;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface IProductDetailsPanelManager
    {
        EventHandler<WindowClosedEventArgs> ClosedHandler { set; }
        Nullable<bool> DialogResult { get; set; }

        void ShowDialog();

        void CloseDialog();

        ProductDetailsPanelManager.PanelItem SelectedPanel { get; set; }
    }
}
