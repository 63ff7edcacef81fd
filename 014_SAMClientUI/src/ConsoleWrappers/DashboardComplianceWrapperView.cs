/*
 * Shows the compliance dashboard. Its DashboardView is created, activated and recorded as the
 * shared currentView on the first load only, and later loads reuse that instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class DashboardComplianceWrapperView : DashboardWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            // Only want this view to be created once...
            if (view == null)
            {
                view = new DashboardView(DashboardViewModel.DashboardComplianceViewModel);

                view.Activate();
                currentView = view;
            }

            SwitchContent(view);
        }
    }
}
