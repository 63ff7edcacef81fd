using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Convert the Computer Group value to 'All' when value is empty.
    /// </summary>
    public class ComputerGroupAllConverter : IValueConverter
    {
        /// <summary>
        /// Handles the actual conversion.
        /// </summary>
        /// <param name="value">The incoming value from the binding.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">parameter.</param>
        /// <param name="culture">The culture info.</param>
        /// <returns>The outgoing value to the binding.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and empty strings both display as All; other values pass through.
            if (value == null)
            {
                return StringResources.All;
            }
            if (value is string)
            {
                string strValue = (string)value;
                if (String.IsNullOrEmpty(strValue))
                {
                    return StringResources.All;
                }
            }

            return value;
        }

        /// <summary>
        /// Exists primarily for completeness, because of the nature of the converter, it is not used.
        /// </summary>
        /// <returns>
        /// Nothing; the method always throws.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
