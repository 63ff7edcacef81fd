using SAM.Client.UI.Commands;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// Base of the installed-products pages: holds the page's view and runs its first search.
    /// </summary>
    public class InstalledWrapperBaseView : WrapperBaseView
    {
        protected InstalledView View { get; set; }

        /// <summary>
        /// Searches with the page's filters, sorted by product name.
        /// </summary>
        protected void SearchCommand(IInstalledFiltersViewModel filtersViewModel, IInstalledViewModel viewModel)
        {
            new InstalledSearchAllCommand(filtersViewModel, viewModel).Execute(null);
        }
    }
}
