/*
 * Lets callers show the add-URI dialog, handle its Closed event and read its nullable
 * DialogResult.
 */
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public interface IAddUriDialog
    {
        event System.EventHandler<WindowClosedEventArgs> Closed;
        bool? DialogResult { get; set; }

        void ShowDialog();
    }
}
