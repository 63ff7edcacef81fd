/*
 * Maps an int flag of 1 or 0 to a bool, or to the yes text or an empty string, and maps a bool or
 * string back to 1 or 0; anything else passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using R = SAM.Client.UI.Resources;
namespace SAM.Client.UI.Converters
{
    #region BoolToYesNoConverter
    public class BoolToYesNoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                // An int other than 1 or 0 matches no case and is returned unchanged, e.g. 2 stays
                // 2.
                if ((typeof(Boolean)) == targetType)
                {
                    switch ((int)value)
                    {
                        case 1: return true;
                        case 0: return false;
                    }
                }
                if (
                    ( typeof(String) == targetType ) ||
                    ( typeof(object) == targetType )
                )
                {
                    switch ((int)value)
                    {
                        case 1: return R.StringResources.YesValue;
                        // 0 shows as an empty string, not a no text; ConvertBack turns that empty
                        // string back into 0.
                        case 0: return String.Empty;
                    }
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return ((bool)value) ? 1 : 0;
            }
            if (value is string)
            {
                // Compared ignoring case in the current culture, so any other text, including an
                // empty string, gives 0.
                return ((string)value).Equals(R.StringResources.YesValue, StringComparison.CurrentCultureIgnoreCase) ? 1 : 0;
            }
            return value;
        }

        #endregion
    }
    #endregion
}
