/*
 * Builds "start - end" range text from three bound ints: page size, zero-based page number and an
 * item count. Page 0 starts at item 1.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    public class PageInfoConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Wrong arity or non-int values give empty text.
            if (values.Length == 3 && values[0] is int && values[1] is int && values[2] is int)
            {
                int pageSize = (int)values[0];
                int pageNo = (int)values[1];
                int totalNoOfMarkedData = (int)values[2];
                int startIndex;
                int endIndex;

                // An empty first page shows "0 - 0" rather than "1 - 0".
                if (pageNo == 0 && totalNoOfMarkedData == 0)
                {
                    startIndex = 0;
                    endIndex = 0;
                }
                else
                {
                    startIndex = (pageSize * pageNo) + 1;
                    // A zero count falls back to a full page. Size 50, page 2, count 0 gives "101
                    // - 150"; with count 12 it gives "101 - 112".
                    endIndex = totalNoOfMarkedData == 0 ? pageSize * (pageNo + 1) : (pageSize * pageNo) + totalNoOfMarkedData;
                }

                return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", startIndex, endIndex);
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
