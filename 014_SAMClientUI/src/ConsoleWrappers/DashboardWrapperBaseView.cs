using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.ConsoleWrappers
{
    public class DashboardWrapperBaseView : WrapperBaseView
    {
        protected DashboardView view;

        // We only want to have 1 single view of the DashboardView control instantiated at any given time.
        // However, we can't switch between two instances of the same control in the ContentPresenter like
        // we can with WrapperBaseViews (or we could but there would need to be a hell of a lot of refactoring to make that happen).
        // This is so it'll show up subsecond when you click back on the Dashboard node.
        protected static DashboardView currentView;

        /// <summary>
        /// currentView is shared by every dashboard wrapper, so each OnInit first deactivates
        /// whichever dashboard was active last.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            // If leaving an existing tab, make sure we deactivate it at the next available chance (when we actually come through here whether
            // we're dealing with the existing tab or not).
            if (currentView != null)
            {
                // This also runs when currentView is this wrapper's own view; it is reactivated
                // below.
                currentView.Deactivate();
            }

            
            // On a first visit the wrapper's OnLoaded creates the view, activates it and stores it
            // as currentView, so the next OnInit deactivates it.
            if (view == null)
            {
                return;
            }

            // Save our current control in our static variable and then reactivate it when we come back.
            currentView = view;
            currentView.Activate();            
        }
    }
}
