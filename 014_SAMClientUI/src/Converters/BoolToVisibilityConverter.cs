using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts a Boolean value to a <see cref="Visibility"/>.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region Constants
        /// <summary>
        /// A string that instructs the converter to invert the resulting boolean.
        /// </summary>
        public const string InvertParameter = "Invert";
        #endregion

        #region Methods
        /// <summary>
        /// Converts a <see cref="bool"/> value to its <see cref="Visibility"/> equivalent.
        /// </summary>
        /// <param name="value">The value to convert; must be a bool.</param>
        /// <param name="targetType">The desired return type; must be <see cref="Visibility"/>.</param>
        /// <param name="parameter">An optional boolean inversion parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>Returns <see cref="Visibility.Visible"/> if the value is <c>true</c> or
        /// <see cref="Visibility.Collapsed"/> if it is <c>false</c>.</returns>
        /// <exception cref="System.ArgumentException">Thrown if any of the type requirements are not met.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws a NullReferenceException rather than the ArgumentException.
            if (value.GetType() != typeof(bool))
            {
                throw new ArgumentException("value must be a bool");
            }

            if (targetType != typeof(Visibility))
            {
                throw new ArgumentException("targetType must be typeof(Visibility)");
            }

            var b = (bool)value;
            var param = parameter == null || string.IsNullOrEmpty(parameter.ToString()) ? string.Empty : parameter.ToString();
            if (param.Equals(InvertParameter, StringComparison.OrdinalIgnoreCase))
            {
                b = !b;
            }

            // False maps to Collapsed, not Hidden, so the element takes no layout space.
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Converts a <see cref="Visibility"/> value back to its <see cref="bool"/> equivalent.
        /// </summary>
        /// <param name="value">The value to be converted; must be a <see cref="Visibility"/>.</param>
        /// <param name="targetType">The desired return type; must be a <see cref="bool"/>.</param>
        /// <param name="parameter">An optional visibility inversion parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>If <paramref name="value"/> is a <see cref="Visibility"/>, returns <c>true</c> if 
        /// its equivalent value is <see cref="Visibility"/>.<see cref="Visibility.Visible"/>; otherwise 
        /// returns <c>false</c>.</returns>
        /// <exception cref="ArgumentException">Thrown if any of the type requirements are not met.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() != typeof(Visibility))
            {
                throw new ArgumentException("value must be of type Visibility");
            }

            if (targetType != typeof(bool))
            {
                throw new ArgumentException("targetType must be typeof(bool)");
            }

            var vis = (Visibility)value;
            var param = parameter == null || string.IsNullOrEmpty(parameter.ToString()) ? string.Empty : parameter.ToString();
            if (param.Equals(InvertParameter, StringComparison.OrdinalIgnoreCase))
            {
                // Hidden and Collapsed both count as not visible and invert to Visible.
                vis = vis == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
            return vis == Visibility.Visible;
        }
        #endregion
    }
}
