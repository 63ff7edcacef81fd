using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SAM.Client.UI.ViewModel;
using R = SAM.Client.UI.Resources;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts an AllocationType into a string or an icon.
    /// </summary>
    public class AllocationTypeConverter : IValueConverter
    {
        /// <summary>
        /// Converts an allocation status into a type string or an icon.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives null so the binding falls back to its own null handling.
            if (value == null)
            {
                return null;
            }

            if (targetType == typeof(String))
            {
                if (value is AllocationStatusViewModel)
                {
                    AllocationStatusViewModel model
                            = value as AllocationStatusViewModel;
                    var productConverter = new DalsalorProductTypeConverter();
                    // Group allocations are described by their group type, and both product kinds
                    // defer to the product type converter with the whole model; any other type
                    // falls through to the default.
                    switch (model.AllocationType)
                    {
                        case AllocationType.ComputerGroup:
                            var groupConverter = new ComputerGroupTypeConverter();
                            // Assumes the computer group summary is set for group allocations.
                            return groupConverter.Convert(model.ComputerGroupSummary.GroupType, targetType, parameter, culture);

                        case AllocationType.NormalizedProduct:
                            return productConverter.Convert(model, targetType, parameter, culture);

                        case AllocationType.Product:
                            return productConverter.Convert(model, targetType, parameter, culture);
                    }
                }

                // Anything that is not an allocation status, or has an unmatched type, reads as
                // Undefined.
                return R.StringResources.Undefined;
            }

            if (targetType == typeof(ImageSource))
            {
                if (value is AllocationStatusViewModel)
                {
                    AllocationStatusViewModel model
                        = value as AllocationStatusViewModel;
                    var productConverter = new DalsalorProductTypeConverter();
                    switch (model.AllocationType)
                    {
                        case AllocationType.ComputerGroup:
                            var groupConverter = new ComputerGroupTypeConverter();
                            return groupConverter.Convert(model.ComputerGroupSummary.GroupType, targetType, parameter, culture);

                        case AllocationType.NormalizedProduct:
                            return productConverter.Convert(model, targetType, parameter, culture);

                        case AllocationType.Product:
                            return productConverter.Convert(model, targetType, parameter, culture);
                    }
                }

                // Default allocation icon for non-allocation values and unmatched types.
                return new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Allocation16.png", UriKind.RelativeOrAbsolute));
            }
            // Any other target type gets the value back unconverted.
            return value;
        }

        /// <summary>
        /// Not supported; always throws.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Nothing; the method always throws.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
