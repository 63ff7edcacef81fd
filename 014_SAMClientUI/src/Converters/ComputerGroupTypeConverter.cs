using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.AdministrationService;
using R = SAM.Client.UI.Resources;
using static SAM.Client.UI.Common.Constants;


namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts a computer group type into a string or an icon.
    /// </summary>
    public class ComputerGroupTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        #region Methods
        /// <summary>
        /// Converts a computer group type into a type string or an icon.
        /// </summary>
        /// <param name="value">
        /// The group type to convert.
        /// </param>
        /// <param name="targetType">
        /// desired return type; a <see cref="string">string</see> or an image source.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter; not used.
        /// </param>
        /// <param name="culture">
        /// A <see cref="CultureInfo">culture</see>, e.g. CultureInfo("en-US").
        /// </param>
        /// <returns>
        /// The type string or icon for the group type, <c>null</c> if <paramref name="value">value</paramref> is null,
        /// or the unconverted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // The value must be convertible to an int, or this throws.
            var typeOfGroup = System.Convert.ToInt32(value);
            if (targetType == typeof (String))
            {
                switch (typeOfGroup)
                {
                    case ComputerGroupType.Dynamic:
                        return R.StringResources.DALSALORDeviceGroup;

                    case ComputerGroupType.Query:
                        return R.StringResources.DALSALORQuery;

                    case ComputerGroupType.Undefined:
                        return R.StringResources.Undefined;
                    default:
                        //unchanged value
                        return value;
                }
            }
            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                switch (typeOfGroup)
                {
                    case ComputerGroupType.Query:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorQuery16.png", UriKind.RelativeOrAbsolute));
                    // Every non-query type, including undefined and unknown ones, gets the folder
                    // icon.
                    default:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));

                }
            }
            return value;
        }

        
        /// <summary>
        /// Not supported; always throws.
        /// </summary>
        /// <param name="value">
        /// The value to convert.
        /// </param>
        /// <param name="targetType">
        /// The desired return type.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name="culture">
        /// A <see cref="CultureInfo" />
        /// </param>
        /// <returns>
        /// Nothing; the method always throws.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion
    }
}
