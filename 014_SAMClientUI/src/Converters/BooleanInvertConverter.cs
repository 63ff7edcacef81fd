using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// A converter that is used to invert a boolean value for binding purposes, such as for enabling a control.
    /// </summary>
    public sealed class BooleanInvertConverter : IValueConverter
    {
        /// <summary>
        /// Converts value into its invert value.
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
            // The value must be a bool; null or other types throw.
            return !(bool)value;
        }

        /// <summary>
        /// converts back from one boolean to its invert boolean value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inverting is its own inverse, so converting back reuses Convert.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
