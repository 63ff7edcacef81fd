/*
 * Turns a product status into its localized label, accepting either the ProductAction enum or a
 * numeric state id. The enum branch runs first, so a ProductAction is mapped by its member, not by
 * its underlying number. In both paths the Hidden action, or state 10, is labelled Contained.
 * Unknown values come back as text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.AdministrationService;

namespace SAM.Client.UI.Converters
{
    public class StatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ProductAction)
            {
                switch ((ProductAction) value)
                {
                    case ProductAction.Discovered:
                        return Resources.StringResources.Discovered;
                    case ProductAction.Monitored:
                        return Resources.StringResources.Monitored;
                    case ProductAction.Ignored:
                        return Resources.StringResources.Ignored;
                    case ProductAction.Hidden:
                        return Resources.StringResources.Contained;
                    default:
                        // ProductAction values with no case here fall back to their ToString text.
                        return value.ToString();
                }
            }

            // A null value becomes 0 here and is shown as "0". A non-numeric string throws
            // FormatException.
            var stateId = System.Convert.ToInt32(value);
            switch (stateId)
            {
                case 2:
                    return Resources.StringResources.Discovered;
                case 3:
                    return Resources.StringResources.Monitored;
                case 4:
                    return Resources.StringResources.Ignored;
                case 10:
                    return Resources.StringResources.Contained;
                default:
                    // Unknown ids come back as their decimal string, for example "7", not as the
                    // original object.
                    return stateId.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
