using System;
using System.Windows;

namespace SAM.Client.UI.Common
{
    /// <summary>
    /// Static helpers shared by the console views.
    /// </summary>
    public class CommonUtils
    {
        /// <summary>
        /// Invokes an action on the UI thread asynchronously using Dispatcher.BeginInvoke.
        /// </summary>
        /// <param name="action">The action to invoke on the UI thread.</param>
        public static void InvokeOnUiThread(Action action)
        {
            // BeginInvoke queues the action and returns at once, even when called on the UI
            // thread, so the action runs after the caller finishes. Any exception it throws
            // surfaces on the dispatcher, not here. Application.Current is null outside a running
            // WPF application.
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
