/*
 * Shows the audits dashboard. The first load builds a DashboardView on the audits view model,
 * activates it and stores it as the shared currentView, so the next dashboard OnInit can
 * deactivate it.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class DashboardAuditsWrapperView : DashboardWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            // Only want this view to be created once...
            if (view == null)
            {
                view = new DashboardView(DashboardViewModel.DashboardAuditsViewModel);

                view.Activate();
                currentView = view;
            }

            SwitchContent(view);
        }
    }
}
