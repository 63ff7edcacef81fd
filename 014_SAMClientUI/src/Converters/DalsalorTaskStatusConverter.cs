/*
 * Maps a numeric task status code from -1 to 15 to its localized text when the target is a string.
 * The value goes through Convert.ToInt32, so boxed ints, other numeric types, enums and numeric
 * strings all work. Null gives null. Unknown codes and non-string targets return the original
 * value. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SAM.Client.UI.Converters
{
    public class DalsalorTaskStatusConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This guard matters because Convert.ToInt32(null) returns 0, so without it a null
            // status would be shown as the Waiting text.
            if (value == null)
                return null;

            // A non-numeric string throws FormatException here, before the target type is even
            // checked.
            var status = System.Convert.ToInt32(value);
            if (targetType == typeof(string))
            {
                switch (status)
                {
                    // -1 is the only negative code handled; the rest run from 0 to 15 with one
                    // case each.
                    case -1:
                        return Resources.StringResources.TaskStatusNoChange;
                    case 0:
                        return Resources.StringResources.TaskStatusWaiting;
                    case 1:
                        return Resources.StringResources.TaskStatusWorking;
                    case 2:
                        return Resources.StringResources.TaskStatusDone;
                    case 3:
                        return Resources.StringResources.TaskStatusFailed;
                    case 4:
                        return Resources.StringResources.TaskStatusServiceStop;
                    case 5:
                        return Resources.StringResources.TaskStatusDoneAll;
                    case 6:
                        return Resources.StringResources.TaskStatusDonePartial;
                    case 7:
                        return Resources.StringResources.TaskStatusDoneNone;
                    case 8:
                        return Resources.StringResources.TaskStatusDoneUnknown;
                    case 9:
                        return Resources.StringResources.TaskStatusHold;
                    case 10:
                        return Resources.StringResources.TaskStatusDoNow;
                    case 11:
                        return Resources.StringResources.TaskStatusFailedDontRetry;
                    case 12:
                        return Resources.StringResources.TaskStatusPullAvailable;
                    case 13:
                        return Resources.StringResources.TaskStatusInvalid;
                    case 14:
                        return Resources.StringResources.TaskStatusCancelRequested;
                    case 15:
                        return Resources.StringResources.TaskStatusFailedException;
                    // Out-of-range codes, such as 16, return the original boxed value, not its
                    // text form.
                    default:
                        return value;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Methods
    }
}
