/*
 * Maps a bool to Visible or Collapsed, and back. A ConverterParameter of Collapsed inverts the
 * mapping in both directions through IsVisibilityInverted. With no parameter, true shows the
 * element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public sealed class VisibilityConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; null throws NullReferenceException and other types
            // throw InvalidCastException.
            var show = (bool)value;
            if (IsVisibilityInverted(parameter))
                show = !show;

            return show ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden counts as not visible, so it gives false, or true when the mapping is
            // inverted.
            var show = ((Visibility)value) == Visibility.Visible;
            if (IsVisibilityInverted(parameter))
                show = !show;

            return show;
        }

        private static Visibility GetVisibilityMode(object parameter)
        {
            // A missing parameter means Visible, which leaves the mapping uninverted.
            var visibility = Visibility.Visible;

            if (parameter != null)
            {
                if (parameter is Visibility)
                    visibility = (Visibility)parameter;
                else
                {
                    try
                    {
                        // Parsing ignores case, so "collapsed" inverts the mapping, while "Hidden"
                        // parses but leaves it uninverted.
                        visibility = (Visibility)Enum.Parse(typeof(Visibility), parameter.ToString(), true);
                    }
                    catch (FormatException exception)
                    {
                        throw new FormatException("Invalid Visibility specified as the ConverterParameter.  Use Visible or Collapsed.", exception);
                    }
                }
            }

            return visibility;
        }

        private static bool IsVisibilityInverted(object parameter)
        {
            // Only Collapsed inverts the mapping; Visible and Hidden both keep the normal
            // true-to-Visible mapping.
            return GetVisibilityMode(parameter) == Visibility.Collapsed;
        }

        #endregion Methods
    }
}
