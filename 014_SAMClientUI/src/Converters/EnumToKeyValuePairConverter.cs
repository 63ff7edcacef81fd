/*
 * Turns an enum value into a KeyValuePair of its integer value and a display name. The name is
 * looked up in StringResources by member name, and the member name itself is used when no resource
 * exists. ConvertBack rebuilds the enum from the pair's Key, for both enum and nullable-enum
 * targets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Converters
{
    public class EnumToKeyValuePairConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;

            var type = value.GetType();
            if (!type.IsEnum)
                throw new ArgumentException("value must be an enum");

            // The (int) unbox only works for enums whose underlying type is int; an enum backed by
            // byte or long throws InvalidCastException here.
            return new KeyValuePair<int, string>((int)value, StringResources.ResourceManager.GetString(Enum.GetName(type, value)) ?? Enum.GetName(type, value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() != typeof(KeyValuePair<int, string>))
                throw new ArgumentException("value must be a KeyValuePair<int,string>");

            if (targetType.IsEnum)
                return Enum.Parse(targetType, ((KeyValuePair<int, string>)value).Key.ToString(), true);
            else
            {
                // A Nullable<TEnum> target is not itself an enum, so the enum is taken from its
                // underlying type.
                var underlyingType = Nullable.GetUnderlyingType(targetType);

                if (underlyingType != null && underlyingType.IsEnum)
                    return Enum.Parse(Nullable.GetUnderlyingType(targetType), ((KeyValuePair<int, string>)value).Key.ToString(), true);
            }

            // Reached only when the target is neither an enum nor a nullable enum.
            throw new ArgumentException("targetType must be an enum");
        }
    }
}
