/*
 * Lets the user pick a reboot setting in a single-object selection dialog, and the inherited close
 * handler stores the chosen name and id. A null parameter, or one that converts to true, enables
 * the command. A false bool makes OnExecute return early.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using System;

namespace SAM.Client.UI.Commands
{
    public class SelectRebootSettingCommand : SelectSingleObjectBaseCommand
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

            // A new view model is created on every run. The resolved dialog is given that view
            // model, a title and help text before it is shown.
            SearchObjectViewModel = new RebootSettingsDialogViewModel {UnityContainer = UnityContainer};
            Dialog = UnityContainerExtensions.Resolve<Views.ISelectSingleObjectDialog>(UnityContainer);
            Dialog.ViewModel = SearchObjectViewModel;
            Dialog.DialogTitle = StringResources.SelectRebootSettingDialogTitle;
            Dialog.HelpString = StringResources.HelpSelectRebootSettingDialog;
            Dialog.Closed += SelectSingleObjectDialogClosed;
            Dialog.ShowDialog();
        }
    }
}
