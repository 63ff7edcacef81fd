/*
 * Lets the user pick a delivery method in a single-object selection dialog. The inherited
 * SelectSingleObjectDialogClosed stores the pick and raises OnSelectedObjectChanged. The command
 * is enabled for a null parameter or one that converts to true.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using System;

namespace SAM.Client.UI.Commands
{
    public class SelectDeliveryMethodCommand : SelectSingleObjectBaseCommand
    {
        public override bool OnCanExecute(object parameter)
        {
            // A value that Convert.ToBoolean cannot convert makes this throw instead of returning
            // false.
            return parameter == null || Convert.ToBoolean(parameter);
        }

        public override void OnExecute(object parameter)
        {
            // Only a real false bool stops execution. A null parameter opens the dialog.
            if (parameter is bool && !Convert.ToBoolean(parameter))
            {
                return;
            }

            // A new view model is created on every run. The dialog is resolved from the container
            // and wired to it before it is shown.
            SearchObjectViewModel = new DeliveryMethodDialogViewModel {UnityContainer = UnityContainer};
            Dialog = UnityContainerExtensions.Resolve<Views.ISelectSingleObjectDialog>(UnityContainer);
            Dialog.ViewModel = SearchObjectViewModel;
            Dialog.DialogTitle = StringResources.SelectDeliveryMethodDialogTitle;
            Dialog.HelpString = StringResources.HelpSelectDeliveryMethodDialog;
            Dialog.Closed += SelectSingleObjectDialogClosed;
            Dialog.ShowDialog();
        }
    }
}
