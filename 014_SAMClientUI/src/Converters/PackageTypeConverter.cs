/*
 * Maps a numeric package type code from 0 to 9 to its localized label when the target is a string.
 * Null gives null. Unknown codes and non-string targets return the original value. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class PackageTypeConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This guard matters because Convert.ToInt32(null) returns 0, which would otherwise
            // show the Unknown package label.
            if (value == null)
                return null;

            var type = System.Convert.ToInt32(value);
            if (targetType == typeof(string))
            {
                // The cases are listed out of numeric order; each code from 0 to 9 appears once.
                switch (type)
                {
                    case 5:
                        return Resources.StringResources.PackageTypeBatchFile;
                    case 3:
                        return Resources.StringResources.PackageTypeESWD;
                    case 4:
                        return Resources.StringResources.PackageTypeGenericExe;
                    case 6:
                        return Resources.StringResources.PackageTypeLinux;
                    case 1:
                        return Resources.StringResources.PackageTypeMacintosh;
                    case 2:
                        return Resources.StringResources.PackageTypeMSI;
                    case 9:
                        return Resources.StringResources.PackageTypePowerShell;
                    case 0:
                        return Resources.StringResources.PackageTypeUnknown;
                    case 7:
                        return Resources.StringResources.PackageTypeThinstall;
                    case 8:
                        return Resources.StringResources.PackageTypeWindowsScript;
                    // Codes outside 0 to 9 return the original boxed value, not text.
                    default:
                        return value;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Methods
    }
}
