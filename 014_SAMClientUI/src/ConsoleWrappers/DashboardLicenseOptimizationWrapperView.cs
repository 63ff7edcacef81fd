/*
 * Shows the license optimization dashboard. On first load it builds and activates a DashboardView
 * for that view model and records it in the static currentView that every dashboard wrapper
 * shares.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class DashboardLicenseOptimizationWrapperView : DashboardWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            // Only want this view to be created once...
            if (view == null)
            {
                view = new DashboardView(DashboardViewModel.DashboardLicenseOptimizationViewModel);

                view.Activate();
                currentView = view;
            }

            SwitchContent(view);
        }
    }
}
