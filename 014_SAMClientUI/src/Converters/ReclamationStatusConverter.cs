/*
 * Maps a reclamation status code from 0 to 3 to a label or an icon, depending on the target type.
 * Code 0 means there is nothing to show: it gives an empty string or no image. Unknown codes
 * return the value for string targets and null for image targets. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class ReclamationStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checked before Convert.ToInt32, which would turn null into 0.
            if (value == null)
                return null;

            var status = System.Convert.ToInt32(value);

            if (targetType == typeof(string))
            {
                switch (status)
                {
                    case 0:
                        // An empty string, not null, so a text cell shows blank rather than the
                        // fallback value.
                        return string.Empty;
                    case 1:
                        return Resources.StringResources.EnabledStatus;
                    case 2:
                        return Resources.StringResources.NeedsAttentionStatus;
                    case 3:
                        return Resources.StringResources.ErrorStatus;
                    // Unknown codes such as 4 return the original boxed value for string targets.
                    default:
                        return value;
                }
            }

            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                string imageName;
                switch (status)
                {
                    case 0:
                        // Status 0 and unknown codes both give null, so no image is shown.
                        return null;
                    case 1:
                        imageName = "Reclamation16.png";
                        break;
                    case 2:
                        imageName = "Alert16.png";
                        break;
                    case 3:
                        imageName = "Error16.png";
                        break;
                    default:
                        return null;
                }

                // A new BitmapImage is built on each call from the component URI in the
                // SAM.Client.UI_W assembly.
                return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/" + imageName, UriKind.RelativeOrAbsolute));
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
