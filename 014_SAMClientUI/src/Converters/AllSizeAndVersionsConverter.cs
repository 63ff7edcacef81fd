using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.AdministrationService;
using R = SAM.Client.UI.Resources;

namespace SAM.Client.UI.Converters
{
    /// <summary>
    /// Converts the version and file size representing "all" in the system from codes
    /// to plain text.
    /// </summary>
    public sealed class AllSizeAndVersionsConverter : IValueConverter
    {
        #region Types

            #region Constants

            //Dictionary keys

        /// <summary>
        /// FileSize Type.
        /// </summary>
            public const string FileSizeType = "FileSize";

        /// <summary>
        /// Version type.
        /// </summary>        
            public const string VersionType = "Version";

        #endregion

        #endregion

        #region Methods
        
            #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">
        /// Input value.
        /// </param>
        /// <param name="targetType">
        /// type to convert.
        /// </param>
        /// <param name="parameter">
        /// The result parameter.
        /// </param>
        /// <param name="culture">
        /// Culture.
        /// </param>
        /// <returns>
        /// The output <see cref="object"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is FileInfo)
            {
                var file = value as FileInfo;
                // The parameter must not be null for file values, and must equal one of the two
                // key constants.
                var param = parameter.ToString();
                if (param == VersionType)
                {
                    //Check if it is the wild card 'all versions' Version entry
                    if (file.SortableVersion.ToString() == "X"
                        && file.FileSize == 1)
                    {
                        // wildcard is always 'X'
                        return R.StringResources.AllVersionsText;
                    }

                    return file.SortableVersion.ToString();
                }

                if (param == FileSizeType)
                {
                    //Check for 'all sizes' Version entry
                    if (file.SortableVersion.ToString() == "X"
                        && file.FileSize == 1)
                    {
                        // wildcard is always 'X'
                        return R.StringResources.AllFileSizesText;
                    }

                    // Real sizes are formatted with zero decimals in the binding culture.
                    return new NumberConverter().Convert(file.FileSize, targetType, 0, culture);
                }
            }

            // Non-file values and unknown parameters pass through unchanged.
            return value;
        }

        /// <summary>
        /// Not supported; always throws.
        /// </summary>
        /// <param name="value">
        /// Value that needs to be converted.
        /// </param>
        /// <param name="targetType">
        /// Type.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter.
        /// </param>
        /// <param name="culture">
        /// Culture.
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
