/*
 * Builds the discovered-products installed page. On first load it creates a filter model limited
 * to discovered products and a new InstalledViewModel, then wraps both in an InstalledView stored
 * in the inherited View. It switches to that view and runs an initial search; later loads only
 * switch back to it.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class InstalledDiscoveredWrapperView : InstalledWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            if (View == null)
            {
                // Only ShowDiscovered is true, so the status filter excludes monitored and ignored
                // products.
                var filterGroupViewModel = new InstalledFiltersViewModel
                {
                    TheProductStatusFilterViewModel =
                    {
                        ShowMonitored = false,
                        ShowDiscovered = true,
                        ShowIgnored = false
                    },
                    SearchText = StringResources.SearchDiscoveredText
                };

                // The grid model gets the same search prompt as the filter, plus its own help
                // topic.
                var viewModel = new InstalledViewModel(ViewModelLocator.Container)
                {
                    SearchText = StringResources.SearchDiscoveredText,
                    PageHelpTopic = StringResources.HelpDiscoveredView
                };
                
                View = new InstalledView(filterGroupViewModel, viewModel, StringResources.Discovered);

                SwitchContent(View);

                // The initial search is issued only when the view is first created.
                SearchCommand(filterGroupViewModel, viewModel);
            }
            else
            {
                SwitchContent(View);
            }
        }

       
    }
}
