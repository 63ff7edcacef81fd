/*
 * Shows the installed-products view inside the wrapper. The first load builds it from the
 * locator's shared filter and list view models and searches at once, unless a switch to Installed
 * is under way. Later loads reuse the stored View, so filters and results stay as they were.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// All installed products, whatever their status, on the locator's shared view models.
    /// </summary>
    [Export(typeof(UserControl))]
    public class InstalledWrapperView : InstalledWrapperBaseView
    {
        public override void OnLoaded()
        {
            base.OnLoaded();

            if (View == null)
            {
                var filterGroupViewModel = ViewModelLocator.InstalledFiltersViewModelStatic;
                var viewModel = ViewModelLocator.InstalledViewModelStatic;

                View = new InstalledView(filterGroupViewModel, viewModel, "Installed");

                SwitchContent(View);

                if (!Globals.Instance.SwitchingToInstalled)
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
