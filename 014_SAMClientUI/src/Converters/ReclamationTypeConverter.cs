/*
 * Chooses a label or an icon for a reclamation rollup row from its ReclamationType. Task rows get
 * their own text and a scheduled-task icon. Null gives null. Values that are not rollups, and
 * reclamation types not handled, get the Undefined text and the generic reclamation icon.
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Labels and icons for reclamation rows. Product rows are delegated to
    /// DalsalorProductTypeConverter, so their text and icons match the product views.
    /// </summary>
    public class ReclamationTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (targetType == typeof(string))
            {
                if (value is ViewModel.ReclamationStatusViewModel)
                {
                    var rollup = value as ViewModel.ReclamationStatusViewModel;
                    // A new delegate converter is created on each call; it holds no state, so
                    // nothing is shared between calls.
                    var converter = new DalsalorProductTypeConverter();

                    switch (rollup.ReclamationType)
                    {
                        case ViewModel.ReclamationType.Task:
                            return Resources.StringResources.Task;
                        case ViewModel.ReclamationType.NormalizedProduct:
                            // The rollup is passed on whole, because the delegate only acts when
                            // the value is an IDalsalorProductType. Otherwise it returns the rollup
                            // unchanged.
                            return converter.Convert(rollup, targetType, parameter, culture);
                        case ViewModel.ReclamationType.Product:
                            // Product rows are handled exactly like normalized-product rows.
                            return converter.Convert(rollup, targetType, parameter, culture);
                    }
                }

                // Reached both by values that are not rollups and by reclamation types that have
                // no case in the switch.
                return Resources.StringResources.Undefined;
            }

            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                // The generic icon is the default and stays in place for values that are not
                // rollups and for unhandled types.
                string imageName = "Reclamation16.png";
                if (value is ViewModel.ReclamationStatusViewModel)
                {
                    var converter = new DalsalorProductTypeConverter();

                    var rollup = value as ViewModel.ReclamationStatusViewModel;
                    switch (rollup.ReclamationType)
                    {
                        case ViewModel.ReclamationType.NormalizedProduct:
                            // The parameter is passed on, so an int 32 gives 32-pixel product
                            // icons, while task and default icons are always 16 pixels.
                            return converter.Convert(rollup, targetType, parameter, culture);
                        case ViewModel.ReclamationType.Product:
                            return converter.Convert(rollup, targetType, parameter, culture);
                        case ViewModel.ReclamationType.Task:
                            imageName = "ScheduledTask16.png";
                            break;
                    }
                }

                return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/" + imageName, UriKind.RelativeOrAbsolute));
            }

            // Target types other than string and ImageSource return the value unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
