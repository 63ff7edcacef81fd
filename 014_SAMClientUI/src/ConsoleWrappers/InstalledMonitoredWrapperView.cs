/*
 * Creates the monitored-products InstalledView once and reuses it afterwards. It takes the shared
 * filter and grid view models from ViewModelLocator instead of building new ones.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class InstalledMonitoredWrapperView : InstalledWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            if (View == null)
            {
              
                var filterGroupViewModel = ViewModelLocator.InstalledMonitoredFiltersViewModelStatic;
                
                var viewModel = ViewModelLocator.InstalledMonitoredViewModelStatic;
                
                View = new InstalledView(filterGroupViewModel, viewModel, StringResources.Monitored);

                SwitchContent(View);

                // A set SwitchingToMonitored skips the initial search; this wrapper reads the flag
                // but does not reset it.
                if (!Globals.Instance.SwitchingToMonitored)
                {
                    SearchCommand(filterGroupViewModel, viewModel);
                }
            }
            else
            {
                SwitchContent(View);
            }
        }

    }
}
