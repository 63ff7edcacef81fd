/*
 * Resets the installed-products list sort to product name ascending and then starts a new search
 * through the filters view model. The sort settings are written to the installed view model, but
 * the search itself runs on the separate filters view model. Both models are supplied through the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using Microsoft.Practices.Unity;

using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    using static SAM.Client.UI.Common.Constants;

    public class InstalledSearchAllCommand : ICommand
    {
        private readonly IInstalledFiltersViewModel installedFiltersViewModel;
        private readonly IInstalledViewModel installedViewModel;

        public InstalledSearchAllCommand(IInstalledFiltersViewModel filtersViewModel, IInstalledViewModel viewModel)
        {
            installedFiltersViewModel = filtersViewModel;
            installedViewModel = viewModel;

            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // The command is always enabled; no state is checked.
            return true;
        }

        public void Execute(object parameter)
        {
            // The sort column and direction are assigned before Search is called.
            installedViewModel.ProductSummarySortColumn = InstalledProductSummaryColumn.ProductName;
            installedViewModel.ProductSummarySortDirection = ListSortDirection.Ascending;
            installedFiltersViewModel.Search();
        }

        public event EventHandler CanExecuteChanged;
    }
}
