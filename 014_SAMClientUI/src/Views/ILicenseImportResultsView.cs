/*
 * Lets callers show the license import results window, observe its closing and read its
 * DialogResult.
 */
using System;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface ILicenseImportResultsView
    {
        event EventHandler<WindowClosedEventArgs> Closed;
        Nullable<bool> DialogResult { get; set; }

        void ShowDialog();
    }
}
