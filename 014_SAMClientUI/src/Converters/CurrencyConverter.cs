using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts a double into a currency and back.
    /// </summary>
    public sealed class CurrencyConverter : IValueConverter
    {
        #region Methods

        #region IValueConverter Members

        /// <summary>
        /// Converts a <see cref="double">double</see> to a <see cref="string">string</see> representing the currency.
        /// </summary>
        /// <param name="value">
        /// The <see cref="double">double</see> to convert.
        /// </param>
        /// <param name="targetType">
        /// receiving variable type; must be a <see cref="string">string</see>.
        /// </param>
        /// <param name="parameter">
        /// The number of decimal places to format with; if null, the default number format is used.
        /// </param>
        /// <param name="culture">
        /// A <see cref="CultureInfo">culture</see>, e.g. CultureInfo("en-US").
        /// </param>
        /// <returns>
        /// A <see cref="string">string</see> representation of the <paramref name = "value">value</paramref> if it is a double,
        /// otherwise <c>null</c>; also <c>null</c> for the value -99.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strValue = null;

            if (value is double)
            {
                double dblVal = (double)value;
                // Returns null for -99, so the binding shows nothing for that value.
                if (dblVal == -99)
                {
                    return null;
                    }
                if (parameter != null)
                {
                    int places;

                    // A parameter that does not parse leaves places at zero, so the value is
                    // formatted with no decimals.
                    Int32.TryParse(parameter.ToString(), out places);
                    {
                        strValue = dblVal.ToString(string.Format("N{0}", places), culture);
                    }
                }
                else
                {
                    // Without a parameter the culture's default decimal count is used.
                    strValue = dblVal.ToString("N", culture);
                }
            }

            // Non-double values, including other numeric types, give null.
            return strValue;
        }

        /// <summary>
        /// Converts a numeric string into a number.
        /// </summary>
        /// <param name="value">
        /// The value to parse.
        /// </param>
        /// <param name="targetType">
        /// <see cref="System.Double">double</see> is the only expected value.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter; not used.
        /// </param>
        /// <param name="culture">
        /// A <see cref="System.Globalization.CultureInfo">CultureInfo</see> is required to parse the <paramref name="value">value</paramref>, especially if it represents
        /// currency.
        /// </param>
        /// <returns>
        /// The parsed value, or 0 if it cannot be parsed.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // NumberStyles.Any accepts currency symbols and group separators in the binding
            // culture; text that fails to parse becomes 0, and a null value throws.
            var result = double.TryParse(value.ToString(), NumberStyles.Any, culture, out var doublePrice);

            return result ? doublePrice : 0;
        }
        #endregion
        #endregion
    }
}
