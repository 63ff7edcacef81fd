/*
 * An always-enabled command that reruns the license filters view model's Search; it carries no
 * state of its own.
 */
using System;
using System.Windows.Input;

using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class LicensesRefreshCommand : ICommand
    {
        private readonly ILicenseFiltersViewModel licensesFiltersViewModel;

        public LicensesRefreshCommand(ILicenseFiltersViewModel filtersViewModel)
        {
            licensesFiltersViewModel = filtersViewModel;

            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // No condition is checked, so a refresh is always allowed.
            return true;
        }

        public void Execute(object parameter)
        {
            licensesFiltersViewModel.Search();
        }

        public event EventHandler CanExecuteChanged;
    }
}
