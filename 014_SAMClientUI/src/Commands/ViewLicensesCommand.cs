/*
 * Switches from the installed products view to the licenses page, filtered to one product. It is
 * enabled only when exactly one product is selected in the installed view model and the parameter
 * is an AutoCompleteDisplaySummary. Changes to SelectedProducts re-raise CanExecuteChanged.
 * Execute checks that condition again, switches the page, clears the license filters, sets the
 * product filter to the given summary and runs the search.
 */
using SAM.Client.UI.ConsoleWrappers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Utility;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace SAM.Client.UI.Commands
{
    public class ViewLicensesCommand : ICommand
    {
        private readonly ILicensesViewModel licensesViewModel;
        private readonly IInstalledViewModel installedViewModel;

        public ViewLicensesCommand(IInstalledViewModel installedViewModel, ILicensesViewModel licensesViewModel)
        {
            this.licensesViewModel = licensesViewModel;
            this.installedViewModel = installedViewModel;
            this.installedViewModel.PropertyChanged += InstalledViewModelPropertyChanged;
        }

        private void InstalledViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedProducts")
            {
                return;
            }

            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // Any exception while reading the selection is logged and treated as not executable,
            // so the check returns false instead of throwing.
            try
            {
                if (installedViewModel.SelectedProducts == null ||
                    installedViewModel.SelectedProducts.Count != 1)
                {
                    return false;
                }

                // The is test already gives false for null. The parameter, not the selected
                // product, is what later becomes the filter.
                return parameter != null && parameter is AutoCompleteDisplaySummary;
            }
            catch(Exception ex)
            {
                Globals.Instance.LogError("ViewLicensesCommand.CanExecute exception: (most likely the parameter wasn't an AutoCompleteDisplaySummary)", ex);
                return false;
            }
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Checked again because Execute can be called without going through CanExecute first.
            if (CanExecute(parameter))
            {
                Utils.SwitchPage("SAM.Client.UI.ConsoleWrappers.LicensesWrapperView");

                // ClearFilters runs before ProductIds is set, so clearing cannot undo the new
                // product filter.
                licensesViewModel.LicenseFiltersViewModel.ClearFilters();
                // A new one-item collection replaces the product list instead of adding to it.
                licensesViewModel.LicenseFiltersViewModel.TheProductFilterViewModel.ProductIds =
                    new ObservableCollection<AutoCompleteDisplaySummary> { parameter as AutoCompleteDisplaySummary };

                licensesViewModel.LicenseFiltersViewModel.Search();
            }
        }
    }
}
