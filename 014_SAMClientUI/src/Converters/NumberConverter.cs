/*
 * Formats boxed int values with the culture's "N" pattern, which groups digits, and the parameter
 * sets the decimal places. Other types pass through. ConvertBack parses text back to an int and
 * gives 0 on failure.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public sealed class NumberConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var number = (int)value;

                if (parameter != null)
                {
                    int decimalPlaces;
                    // The TryParse result is ignored, so a parameter that will not parse leaves 0
                    // and gives "N0". For example, with parameter "2" and culture en-US, 1234
                    // becomes "1,234.00".
                    int.TryParse(parameter.ToString(), out decimalPlaces);

                    return number.ToString(string.Format("N{0}", decimalPlaces), culture);
                }

                // With no parameter, "N" uses the culture's default decimal count; in en-US that
                // is two, so 1234 shows as "1,234.00".
                return number.ToString("N", culture);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int result;
            // NumberStyles.Any accepts separators and a decimal point with a zero fraction, so
            // "1,234.00" gives 1234, while "1,234.50" fails and yields 0.
            var success = int.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, culture, out result);
            return success ? result : 0;
        }

        #endregion Methods
    }
}
