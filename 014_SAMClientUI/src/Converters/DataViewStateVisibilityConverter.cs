using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using SAM.Client.UI.Enumerations;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// converts a <see cref="DataViewState"/> to a <see cref="Visibility"/> value, where 
    /// a state equal to the converter parameter is <see cref="Visibility.Visible"/> and any other state results in 
    /// <see cref="Visibility.Collapsed"/>.
    /// </summary>
    public class DataViewStateVisibilityConverter : IValueConverter
    {
        #region methods
        /// <summary>
        /// Converts a <see cref="DataViewState"/> value to a <see cref="Visibility"/> value.
        /// </summary>
        /// <param name="value">The value to convert into its binding equivalent; this instance must be of type <see cref="DataViewState"/>.</param>
        /// <param name="targetType">The return type; this instance must represent the type <see cref="Visibility"/>.</param>
        /// <param name="parameter">The state value for which the user wishes to return <see cref="Visibility.Visible"/>;
        /// can be a <see cref="string"/> that represents a valid <see cref="DataViewState"/> value, or a 
        /// <see cref="DataViewState"/> value.</param>
        /// <param name="culture">The desired return culture, if applicable.</param>
        /// <returns>If <paramref name="value"/> equals <paramref name="parameter"/>, then the value is considered a <see cref="Visibility.Visible"/> state;
        /// otherwise <see cref="Visibility.Collapsed"/>.</returns>
        /// <exception cref="ArgumentException">
        /// If <paramref name="value"/> is not of type <see cref="DataViewState"/>,
        /// <para>If <paramref name="targetType"/> does not represent the type <see cref="Visibility"/>,</para>
        /// <para>If <paramref name="parameter"/> is neither <see cref="DataViewState"/> nor <see cref="string"/>,</para>
        /// <para>If <paramref name="parameter"/> is a string, but it does not result in a valid <see cref="DataViewState"/> value.</para></exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() != typeof(DataViewState))
            {
                throw new ArgumentException("value parameter must be of type DataViewState");
            }
            if (targetType != typeof(Visibility))
            {
                throw new ArgumentException("targetType must be of type Visibility");
            }

            var stringType = typeof(string);
            var stateType = typeof(DataViewState);
            // A null parameter throws here rather than the documented ArgumentException.
            var parameterType = parameter.GetType();

            if (!new[] { stateType, stringType }.Contains(parameterType))
            {
                throw new ArgumentException("parameter must be of type DataViewState, or a string that represents a valid DataViewState value.");
            }

            DataViewState nextState;

            if (parameterType.Equals(stringType))
            {
                // The name match ignores case; a numeric string also parses even if it names no
                // defined state.
                if (!Enum.TryParse(parameter.ToString(), true, out nextState))
                {
                    throw new ArgumentException("parameter string must represent a valid DataViewState value");
                }
            }
            else
            {
                nextState = (DataViewState)parameter;
            }

            return ((DataViewState)value).Equals(nextState) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Not implemented; always throws <see cref="NotImplementedException"/>.
        /// </summary>
        /// <param name="value">The value to convert into its binding equivalent.</param>
        /// <param name="targetType">The return type; this instance must represent the type <see cref="Visibility"/>.</param>
        /// <param name="parameter">The state value for which the user wishes to return <see cref="Visibility.Visible"/>;
        /// can be a <see cref="string"/> that represents a valid <see cref="DataViewState"/> value, or a 
        /// <see cref="DataViewState"/> value.</param>
        /// <param name="culture">The desired return culture, if applicable.</param>
        /// <returns>Nope. It throws.</returns>
        /// <exception cref="NotImplementedException">Always thrown, because the converter can be used only in 'one way' mode.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
