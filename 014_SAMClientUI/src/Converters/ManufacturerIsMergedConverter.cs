/*
 * For manufacturer view models, returns an icon or a label that tells a merged manufacturer group
 * apart from a contained manufacturer (one with a non-zero parent id) and from a plain one.
 * IsMerged is checked first in both branches, so a merged manufacturer that also has a parent
 * still counts as a group. Other values and other target types pass through unchanged. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class ManufacturerIsMergedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ViewModel.Administration.Interfaces.IManufacturerInfoViewModel))
                return value;

            var manufacturer = (ViewModel.Administration.Interfaces.IManufacturerInfoViewModel)value;
            
            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                if (manufacturer.IsMerged)
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorNormalizedManufacturer16.png", UriKind.RelativeOrAbsolute));

                // Contained and plain manufacturers get the same icon here; only the string branch
                // below tells them apart.
                if (manufacturer.ParentManufacturerId != 0)
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorManufacturer16.png", UriKind.RelativeOrAbsolute));

                return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorManufacturer16.png", UriKind.RelativeOrAbsolute));
            }

            if (targetType == typeof(string))
            {
                if (manufacturer.IsMerged)
                    return Resources.StringResources.ManufacturerGroup;

                // A ParentManufacturerId of 0 means no parent; any other value, including a
                // negative one, counts as contained.
                if (manufacturer.ParentManufacturerId != 0)
                    return Resources.StringResources.ContainedManufacturer;

                return Resources.StringResources.Manufacturer;
            }

            // Target types other than ImageSource and string get the view model back unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
