/*
 * Maps a numeric license type code from 0 to 12 to its list-box label. The target type and
 * parameter are ignored, so the result is always a string. Unknown codes give an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class LicenseComplianceTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This initial empty string is overwritten by every branch of the switch, including
            // the default.
            string typeStr = "";
            // Convert.ToInt32 turns null into 0, so a null value shows the Unknown label. A
            // non-numeric string throws FormatException.
            switch (System.Convert.ToInt32(value))
            {
                // The cases are not in numeric order, but each code from 0 to 12 appears exactly
                // once.
                case 1:
                    typeStr = Resources.StringResources.NewProductListBoxItem;
                    break;
                case 3:
                    typeStr = Resources.StringResources.CompetitiveUpgradeListBoxItem;
                    break;
                case 7:
                    typeStr = Resources.StringResources.OemListBoxItem;
                    break;
                case 2:
                    typeStr = Resources.StringResources.ProductUpgradeListBoxItem;
                    break;
                case 10:
                    typeStr = Resources.StringResources.VolumeListBoxItem;
                    break;
                case 0:
                    typeStr = Resources.StringResources.UnknownListBoxItem;
                    break;
                case 5:
                    typeStr = Resources.StringResources.FreewareListBoxItem;
                    break;
                case 6:
                    typeStr = Resources.StringResources.PublicDomainListBoxItem;
                    break;
                case 4:
                    typeStr = Resources.StringResources.SharewareListBoxItem;
                    break;
                case 8:
                    typeStr = Resources.StringResources.FloatingListBoxItem;
                    break;
                case 9:
                    typeStr = Resources.StringResources.SiteListBoxItem;
                    break;
                case 11:
                    typeStr = Resources.StringResources.EnterpriseAgreementListBoxItem;
                    break;
                case 12:
                    typeStr = Resources.StringResources.MaintenanceListBoxItem;
                    break;
                // Codes outside 0 to 12, such as 13 or -1, give an empty label rather than the raw
                // number.
                default:
                    typeStr = "";
                    break;
            }

            return typeStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
