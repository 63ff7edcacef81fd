/*
 * Converts an object implementing IDalsalorProductType into either a localized label or a 16- or
 * 32-pixel icon, chosen by the binding's target type. In both branches the data-analytics check
 * runs before the product-type switch, so it overrides the product type. Values of any other type,
 * and target types other than string and ImageSource, are returned unchanged. ConvertBack throws,
 * so the binding can only run one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.Extensions;

namespace SAM.Client.UI.Converters
{
    public class DalsalorProductTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not product types are returned as they are, so the converter can sit
            // on bindings whose source is not always a product.
            if (!(value is ViewModel.IDalsalorProductType))
                return value;

            var dalsalorProduct = (ViewModel.IDalsalorProductType) value;

            if (targetType == typeof(string))
            {
                // IsDataAnalytics comes from the Extensions namespace; because it is checked
                // first, a data-analytics product never reaches the switch below.
                if (dalsalorProduct.IsDataAnalytics())
                    return Resources.StringResources.DataAnalytics;

                switch (dalsalorProduct.DalsalorProduct)
                {
                    case DalsalorProductType.HARDSOFTWARE:
                        return Resources.StringResources.CustomProduct;
                    case DalsalorProductType.KNOWNSOFTWARE:
                    case DalsalorProductType.PRODUCTSUITE:
                        return Resources.StringResources.AutomaticallyDiscoveredProduct;
                    case DalsalorProductType.COMPUTEROS:
                        return Resources.StringResources.OperatingSystem;
                    case DalsalorProductType.PRODUCTGROUP:
                        return Resources.StringResources.ProductGroup;
                    case DalsalorProductType.WEB:
                        return Resources.StringResources.WebProduct;
                }

                // Product types with no case above get back their raw DalsalorProduct value, not a
                // resource string.
                return dalsalorProduct.DalsalorProduct;
            }

            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                // Size defaults to 16 and only a boxed int changes it, so a XAML
                // ConverterParameter written as the string "32" still gives 16-pixel icons.
                var size = 16;
                if (parameter is int)
                    size = (int)parameter;

                string imageName;
                if (dalsalorProduct.IsDataAnalytics())
                    imageName = (size == 32 ? "DataAnalytics32.png" : "DataAnalytics16.png");
                else
                {
                    switch (dalsalorProduct.DalsalorProduct)
                    {
                        case DalsalorProductType.HARDSOFTWARE:
                            // Several 16-pixel file names carry a "Color" prefix that their
                            // 32-pixel counterparts lack, so the two names in each pair are not
                            // interchangeable.
                            imageName = (size == 32 ? "CustomProduct32.png" : "ColorCustomProduct16.png");
                            break;
                        case DalsalorProductType.KNOWNSOFTWARE:
                        case DalsalorProductType.PRODUCTSUITE:
                            imageName = (size == 32 ? "Product32.png" : "Product16.png");
                            break;
                        case DalsalorProductType.COMPUTEROS:
                            imageName = (size == 32 ? "Product32.png" : "Product16.png");
                            break;
                        case DalsalorProductType.PRODUCTGROUP:
                            imageName = (size == 32 ? "NormalizedProduct32.png" : "ColorNormalizedProduct16.png");
                            break;
                        case DalsalorProductType.WEB:
                            imageName = (size == 32 ? "WebProduct32.png" : "ColorWebProduct16.png");
                            break;
                        default:
                            // Unlisted product types get the same generic product icon as known
                            // software and operating systems.
                            imageName = size == 32 ? "Product32.png" : "Product16.png";
                            break;
                    }
                }

                // A new BitmapImage is built on every call from a component URI into the
                // SAM.Client.UI_W assembly's Images folder.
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
