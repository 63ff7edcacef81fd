using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Views;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the license property sheet on a new license; when StartingProduct is set, the license
    /// is associated with that product and named after it. The run-after command runs when the
    /// sheet is saved.
    /// </summary>
    public class AddLicenseCommand : BaseCommandWithEditRights
    {
        public ProductSummary StartingProduct { get; set; }

        public LicensesPanelManager Dialog;

        public override void OnExecute(object parameter)
        {
            Dialog = new LicensesPanelManager(0, StartingProduct, LicensePanelManagerDialogClosed, false);
            Dialog.ShowDialog();
        }

        public void LicensePanelManagerDialogClosed(object sender, WindowClosedEventArgs e)
        {
            if (Dialog.DialogResult == true)
            {
                ExecuteRunAfterCommand();
            }
        }
    }
}
