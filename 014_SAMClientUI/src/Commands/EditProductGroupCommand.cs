/*
 * Shows the product group panel resolved from the Unity container, and runs the run-after command
 * only if the panel closes with a DialogResult of true.
 */
using System;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Commands
{
    public class EditProductGroupCommand : BaseCommandWithEditRights
    {
        private IProductGroupPanelManager dialog; 

        public override void OnExecute(object parameter)
        {
            // A new panel is resolved on each execution, and the field lets the close handler read
            // its DialogResult.
            dialog = UnityContainer.Resolve<IProductGroupPanelManager>();
            dialog.ClosedHandler = ProductGroupPanelManagerClosed;
            dialog.ShowDialog();
        }

        public void ProductGroupPanelManagerClosed(object sender, System.EventArgs e)
        {
            if (dialog.DialogResult == true) 
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
