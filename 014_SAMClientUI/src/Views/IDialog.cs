/*
 * General dialog contract: show the dialog, handle Closed and read the nullable DialogResult.
 */
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface IDialog
    {
        event System.EventHandler<WindowClosedEventArgs> Closed;
        bool? DialogResult { get; set; }

        void ShowDialog();
    }
}
