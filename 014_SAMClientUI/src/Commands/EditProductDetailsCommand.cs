/*
 * Shows the product details panel resolved from the Unity container, and runs the run-after
 * command only if the panel closes with a DialogResult of true.
 */
using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class EditProductDetailsCommand: BaseCommandWithEditRights
    {
        private IProductDetailsPanelManager dialog; 

        public override void OnExecute(object parameter)
        {
            // A new panel is resolved on each execution, and the field lets the close handler read
            // its DialogResult.
            dialog = UnityContainer.Resolve<IProductDetailsPanelManager>();
            dialog.ClosedHandler = ProductDetailsDialogClosed;
            dialog.ShowDialog();
        }

        public void ProductDetailsDialogClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
