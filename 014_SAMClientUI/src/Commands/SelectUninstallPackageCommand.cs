/*
 * Lets the user pick an uninstall package in a single-object selection dialog, and the inherited
 * close handler stores the choice. Unlike the other selector commands here, it does not override
 * OnCanExecute, and OnExecute ignores its parameter.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class SelectUninstallPackageCommand : SelectSingleObjectBaseCommand
    {
        public override void OnExecute(object parameter)
        {
            // A new view model is created on every run, and the resolved dialog is wired to it
            // before it is shown.
            SearchObjectViewModel = new UninstallPackageDialogViewModel {UnityContainer = UnityContainer};
            Dialog = UnityContainerExtensions.Resolve<Views.ISelectSingleObjectDialog>(UnityContainer);
            Dialog.ViewModel = SearchObjectViewModel;
            Dialog.DialogTitle = StringResources.SelectUninstallPackageDialogTitle;
            Dialog.HelpString = StringResources.HelpSelectUninstallPackageDialog;
            Dialog.Closed += SelectSingleObjectDialogClosed;
            Dialog.ShowDialog();
        }
    }
}
