/*
 * Lets the user pick a distribution and patch setting in a single-object selection dialog, and the
 * inherited close handler stores the chosen name and id. A null parameter, or one that converts to
 * true, enables the command. A false bool makes OnExecute return without showing anything.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;

namespace SAM.Client.UI.Commands
{
    public class SelectDistributionAndPatchSettingCommand : SelectSingleObjectBaseCommand
    {
        public override bool OnCanExecute(object parameter)
        {
            // A value that Convert.ToBoolean cannot convert throws instead of returning false.
            return parameter == null || Convert.ToBoolean(parameter);
        }

        public override void OnExecute(object parameter)
        {
            if (parameter is bool && !Convert.ToBoolean(parameter))
            {
                return;
            }

            // A new view model is created on every run. The dialog is resolved from the container
            // and given that view model before it is shown.
            SearchObjectViewModel = new DistributionAndPatchSettingsDialogViewModel {UnityContainer = UnityContainer};
            Dialog = UnityContainerExtensions.Resolve<Views.ISelectSingleObjectDialog>(UnityContainer);
            Dialog.ViewModel = SearchObjectViewModel;
            Dialog.DialogTitle = StringResources.SelectDistributionAndPatchSettingDialogTitle;
            Dialog.HelpString = StringResources.HelpSelectDistributionAndPatchSettingDialog;
            Dialog.Closed += SelectSingleObjectDialogClosed;
            Dialog.ShowDialog();
        }
    }
}
