/*
 * Launches a report of discovered products. It builds an InventoryFilter that sets only
 * ShowDiscovered and leaves the other sub-filters empty, serializes it with ToJsonString, and
 * passes the JSON to LaunchReport on the supplied view model. The command is always enabled. If
 * anything throws, it first tries the authentication prompt; otherwise it shows an error dialog on
 * the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using GalaSoft.MvvmLight;

using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.Commands
{
    using GalaSoft.MvvmLight;

    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.Resources;

    public class NewProductsDiscoveredReportCommand : ICommand
    {
        private readonly ViewModelBase model;
        public NewProductsDiscoveredReportCommand(ViewModelBase viewModel)
        {
            this.model = viewModel;
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // No condition is checked; the report can always be requested.
            return true;
        }

        public void Execute(object parameter)
        {
            try
            {
                // Every sub-filter is instantiated and the product name and id lists start empty,
                // so the only criterion set is ShowDiscovered.
                var filter = new InventoryFilter {
                                                                 ProductStatusFilter = new ProductStatusFilter {
                                                                 	ShowDiscovered = true
                                                                 },
                                                             ManufacturerFilter = new InventoryService.ManufacturerFilter(),
                                                             ProductFilter = new ProductFilter {
                                                                 ProductNames = new ObservableCollection<string>(),
                                                                 ProductIds = new ObservableCollection<int>()
                                                             },
                                                             ComputerGroupFilter = new ComputerGroupFilter()
                                                         }.ToJsonString();
                // LaunchReport is called on the ViewModelBase given to the constructor, with the
                // JSON filter string as its argument.
                this.model.LaunchReport(filter);
            }
            catch (Exception e)
            {
                // If the exception triggered an authentication prompt, no error dialog is shown.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.ShowErrorDialog(e, StringResources.UnableToShowReport, StringResources.ErrorTitle);
                });
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
