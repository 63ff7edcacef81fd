/*
 * Picks one of two styles set on the converter in XAML: TrueStyle for a non-zero int and
 * FalseStyle for everything else.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public sealed class ProductComplianceStyleConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// When a style property is left unset, the converter returns null for that case.
        /// </summary>
        public Style TrueStyle { get; set; }

        public Style FalseStyle { get; set; }

        #endregion Properties

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var style = FalseStyle;

            // Only a boxed int is tested, so 5 gives TrueStyle, 0 gives FalseStyle, and a long,
            // bool or null always gives FalseStyle.
            if (value is int)
                style = ((int)value != 0 ? TrueStyle : FalseStyle);

            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Methods
    }
}
