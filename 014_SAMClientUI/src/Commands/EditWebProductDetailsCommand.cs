/*
 * Shows the web product details panel resolved from the Unity container, and runs the run-after
 * command only if the panel closes with a DialogResult of true.
 */
using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class EditWebProductDetailsCommand : BaseCommandWithEditRights
    {
        private IWebProductDetailsPanelManager dialog;

        public override void OnExecute(object parameter)
        {
            // A new panel is resolved on each execution, and the field lets the close handler read
            // its DialogResult.
            dialog = UnityContainer.Resolve<IWebProductDetailsPanelManager>();
            dialog.ClosedHandler = WebProductDetailsDialogClosed;
            dialog.ShowDialog();
        }

        public void WebProductDetailsDialogClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
