/*
 * Wraps one lazily created ComputerGroupsView. Once it exists, every OnInit refreshes computer
 * groups through the shared view model's refresh command.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class ComputerGroupsWrapperView : WrapperBaseView
    {
        ComputerGroupsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            SwitchContent(view ?? (view = new ComputerGroupsView()));
        }

        public override void OnInit()
        {
            base.OnInit();

            if(view == null)
            {
                return;
            }

            var viewModel = ViewModelLocator.ComputerGroupsViewModelStatic;

            // The refresh runs only when CanExecute allows it, and null is passed as the parameter
            // to both calls.
            if (viewModel.ComputerGroupsRefreshCommand.CanExecute(null))
            {
                viewModel.ComputerGroupsRefreshCommand.Execute(null);
            }

        }
    }
}
