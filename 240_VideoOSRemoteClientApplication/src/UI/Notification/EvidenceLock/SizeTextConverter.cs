/*
 * Formats two byte counts, total and selected, as longs into one localized line; the selected part
 * is appended only when it is above zero.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.resources;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    public class SizeTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            // Anything but exactly two longs leaves the empty result.
            if (values.Length == 2 && values[0] is long && values[1] is long)
            {
                result = string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockResultsTotalSize, BytesToTextConverter.ConvertBytesToText((ulong)(long)values[0]));
                // A selected size of 0 shows only the total; otherwise both texts are joined by
                // one space.
                if ((long)values[1] > 0)
                {
                    result += " " + string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockResultsSelectedSize, BytesToTextConverter.ConvertBytesToText((ulong)(long)values[1]));
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
