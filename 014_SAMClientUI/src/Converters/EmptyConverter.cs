/*
 * Replaces null or blank text with a "--" placeholder and passes non-blank text through. Ints are
 * forwarded to NumberConverter and doubles to CurrencyConverter, and any other value is returned
 * unchanged. ConvertBack parses the text back into an int and falls back to 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Converters
{
    public sealed class EmptyConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "--";

            var stringValue = value as string;
            if (stringValue != null)
            {
                if (!string.IsNullOrWhiteSpace(stringValue))
                    return value;
                else return "--";
            }

            // A SortableNumberLetterString is judged by its ToString result, so one that prints as
            // blank also shows "--".
            if (value is SortableNumberLetterString)
            {
                if (!string.IsNullOrWhiteSpace(value.ToString()))
                    return value;
                else return "--";
            }

            // A fresh converter is made per call and gets the same parameter, so a parameter of
            // "2" gives two decimal places through NumberConverter.
            if (value is int)
                return new NumberConverter().Convert(value, targetType, parameter, culture);

            if (value is double)
                return new CurrencyConverter().Convert(value, targetType, parameter, culture);

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number;

            // NumberStyles.Any accepts group separators, so "1,234" in en-US gives 1234. The
            // placeholder "--" gives 0. A null value throws at ToString.
            return int.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, culture, out number) ? number : 0;
        }

        #endregion Methods
    }
}
