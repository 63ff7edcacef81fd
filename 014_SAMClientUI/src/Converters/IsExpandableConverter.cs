/*
 * Decides whether a row can be expanded by testing the value against several row types in turn;
 * the first type that matches decides the result. Product summaries expand when they are product
 * groups, and manufacturers expand when merged. Reclamation rollups expand for normalized-product
 * and product types, allocation rollups for normalized-product and computer-group types, and
 * license details when IsUpgraded is 1. Null and unrecognized types give false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.Extensions;

namespace SAM.Client.UI.Converters
{
    public class IsExpandableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;

            if (value is InventoryService.ProductSummary)
                return ((InventoryService.ProductSummary) value).DalsalorProduct == DalsalorProductType.PRODUCTGROUP;

            if (value is ViewModel.Administration.Interfaces.IManufacturerInfoViewModel)
                return ((ViewModel.Administration.Interfaces.IManufacturerInfoViewModel)value).IsMerged;

            if (value is ViewModel.ReclamationStatusViewModel)
            {
                var rollup = (ViewModel.ReclamationStatusViewModel) value;
                switch (rollup.ReclamationType)
                {
                    case ViewModel.ReclamationType.NormalizedProduct:
                    case ViewModel.ReclamationType.Product:
                        return true;
                    default: 
                        return false;
                }
            }

            if (value is ViewModel.AllocationStatusViewModel)
            {
                var rollup = (ViewModel.AllocationStatusViewModel)value;
                switch (rollup.AllocationType)
                {
                    case ViewModel.AllocationType.NormalizedProduct:
                    case ViewModel.AllocationType.ComputerGroup:
                        return true;
                    default:
                        return false;
                }
            }

            if (value is ViewModel.LicenseSummaryDisplayDetail)
                return ((ViewModel.LicenseSummaryDisplayDetail)value).License.IsUpgraded == 1;

            // Any other row type cannot expand.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
