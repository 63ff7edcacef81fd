/*
 * Launches the allocations report for a product id passed as the command parameter. The report
 * filter is serialised to JSON and handed to Utils.LaunchReport.
 */
using System;
using System.Windows.Input;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Commands
{
    public class AllocationsReportCommand : ICommand
    { 
        public bool CanExecute(object parameter)
        {
            if (parameter == null) return false;
            try
            {
                // Unboxing needs a boxed int, and any other type throws and is caught as false.
                // For example, 7 gives true, while 0, -3 and the string "7" give false.
                int productId = (int) parameter;
                return productId > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            if (parameter is int)
            {
                // The filter includes allocations of child products and keeps products that have
                // no installations or allocations.
                var reportOptions = new ComputerGroupAllocationsFilter() { ProductId = (int)parameter, IncludeChildProductAllocations = true, ExcludeProductsWithNoInstallationsOrAllocations = false };
                Utils.LaunchReport(reportOptions.ToJsonString(), null);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null) 
                CanExecuteChanged(this, new EventArgs());
        }
    }
}
