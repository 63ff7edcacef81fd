/*
 * Maps a numeric product status to an icon: code 2 gets the success icon and every other code gets
 * the alert icon. The target type and parameter are ignored, and a new BitmapImage is built on
 * each call.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class ProductStatusToMatchingImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 turns null into 0, which shows the alert icon. A non-numeric string
            // throws FormatException.
            var status = System.Convert.ToInt32(value);

            switch (status)
            {
                case 2:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Success16.png", UriKind.RelativeOrAbsolute));
                case 3:
                // Codes 3 and 4 produce the same alert icon as the default branch.
                case 4:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Alert16.png", UriKind.RelativeOrAbsolute));
                default:
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Alert16.png", UriKind.RelativeOrAbsolute));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
