/*
 * Lets callers show and close the product group dialog and read its DialogResult. The write-only
 * ClosedHandler receives the closing notification.
 */
using System;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface IProductGroupPanelManager
    {
        EventHandler<WindowClosedEventArgs> ClosedHandler { set; }
        Nullable<bool> DialogResult { get; set; }

        void ShowDialog();

        void CloseDialog();
    }
}
