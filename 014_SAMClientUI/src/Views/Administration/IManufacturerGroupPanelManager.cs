/*
 * Lets callers show and close the manufacturer group dialog and read its DialogResult.
 * ClosedHandler is write-only, so the handler can be supplied but not read back.
 */
using System;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    public interface IManufacturerGroupPanelManager
    {
        EventHandler<WindowClosedEventArgs> ClosedHandler { set; }
        Nullable<bool> DialogResult { get; set; }

        void ShowDialog();

        void CloseDialog();
    }
}
