/*
 * Builds the ignored-products installed page. On first load it creates a filter model that shows
 * ignored products only and a new InstalledViewModel, then wraps them in an InstalledView labelled
 * Ignored. It switches to that view and issues one search; every later load reuses the stored
 * View.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class InstalledIgnoredWrapperView : InstalledWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            if (View == null)
            {
                // ShowIgnored is the only status flag set, and the filter and grid models share
                // one search prompt.
                var filterGroupViewModel = new InstalledFiltersViewModel
                {
                    TheProductStatusFilterViewModel =
                    {
                        ShowMonitored = false,
                        ShowDiscovered = false,
                        ShowIgnored = true
                    },
                    SearchText = StringResources.SearchIgnoredText
                };

                var viewModel = new InstalledViewModel(ViewModelLocator.Container)
                {
                    SearchText = StringResources.SearchIgnoredText,
                    PageHelpTopic = StringResources.HelpIgnoredView
                };
                
                View = new InstalledView(filterGroupViewModel, viewModel, StringResources.Ignored);

                SwitchContent(View);

                // Runs after SwitchContent, and only on the creation path.
                SearchCommand(filterGroupViewModel, viewModel);
            }
            else
            {
                SwitchContent(View);
            }
        }

      
    }
}
