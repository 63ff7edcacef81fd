using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using SAM.Client.UI.Common;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts a Boolean value to a <see cref="Brush"/>.
    /// </summary>
    /// <remarks>Possibly oversimplifying things, but so far a Brush-type value is used to set the foreground ONLY, hence the name of this class.</remarks>
    public class BoolToFontColorConverter : IValueConverter
    {
        #region Constants
        /// <summary>
        /// A string that instructs the converter to invert the resulting boolean.
        /// </summary>
        public const string InvertParameter = "Invert";
        #endregion

        #region Methods
        /// <summary>
        /// Converts a <see cref="bool"/> value to its <see cref="Brush"/> equivalent.
        /// </summary>
        /// <param name="value">The value to convert; must be a bool.</param>
        /// <param name="targetType">The desired return type; must be <see cref="Brush"/>.</param>
        /// <param name="parameter">An optional boolean inversion parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>Returns <see cref="SAM.Client.UI.Common.Constants.NormalTextBrush"/> if the value is <c>true</c> or 
        /// <see cref="SAM.Client.UI.Common.Constants.DisabledTextBrush"/> if it is <c>false</c>.</returns>
        /// <exception cref="System.ArgumentException">Thrown if any of the type requirements are not met.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws a NullReferenceException here rather than the ArgumentException.
            if (value.GetType() != typeof(bool))
            {
                throw new ArgumentException("value must be a bool");
            }

            if (targetType != typeof(Brush))
            {
                throw new ArgumentException("targetType must be typeof(Brush)");
            }

            var b = (bool)value;
            // Null or empty parameters mean no inversion; the match ignores case.
            var param = parameter == null || string.IsNullOrEmpty(parameter.ToString()) ? string.Empty : parameter.ToString();
            if (param.Equals(InvertParameter, StringComparison.OrdinalIgnoreCase))
            {
                b = !b;
            }

            // True gives the normal text brush and false the disabled one.
            return !b ? Constants.DisabledTextBrush : Constants.NormalTextBrush;
        }

        /// <summary>
        /// Converts a <see cref="Brush"/> value back to its <see cref="bool"/> equivalent.
        /// </summary>
        /// <param name="value">The value to be converted; must be a <see cref="Brush"/>.</param>
        /// <param name="targetType">The desired return type; must be a <see cref="bool"/>.</param>
        /// <param name="parameter">An optional boolean inversion parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>Returns <c>true</c> if the value is <see cref="SAM.Client.UI.Common.Constants.NormalTextBrush"/>; otherwise 
        /// returns <c>false</c>.</returns>
        /// <exception cref="ArgumentException">Thrown if any of the type requirements are not met.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Brush))
            {
                throw new ArgumentException("value must be of type Brush");
            }

            if (targetType != typeof(bool))
            {
                throw new ArgumentException("targetType must be typeof(bool)");
            }

            var vis = (Brush)value;
            var param = parameter == null || string.IsNullOrEmpty(parameter.ToString()) ? string.Empty : parameter.ToString();
            if (param.Equals(InvertParameter, StringComparison.OrdinalIgnoreCase))
            {
                // Any brush other than the normal one counts as disabled, so inversion maps it to
                // normal.
                vis = vis == Constants.NormalTextBrush ? Constants.DisabledTextBrush : Constants.NormalTextBrush;
            }
            // Compares by reference, so only the exact normal brush instance gives true.
            return vis == Constants.NormalTextBrush;
        }
        #endregion
    }
}
