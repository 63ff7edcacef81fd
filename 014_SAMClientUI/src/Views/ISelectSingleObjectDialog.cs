/*
 * Contract for a dialog that picks one object through an ISearchObjectViewModel. DialogTitle and
 * HelpString are write-only, and the result is read through Closed and DialogResult.
 */
using System;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface ISelectSingleObjectDialog
    {
        event EventHandler<WindowClosedEventArgs> Closed;

        ISearchObjectViewModel ViewModel { get; set; }

        string DialogTitle { set; }

        string HelpString { set; }

        Nullable<bool> DialogResult { get; set; }

        void ShowDialog();
    }
}
