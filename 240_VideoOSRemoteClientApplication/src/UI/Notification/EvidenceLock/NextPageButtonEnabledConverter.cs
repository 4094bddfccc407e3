/*
 * Multi-binding converter that returns true only when its two int inputs are equal.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    public class NextPageButtonEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other arity or type gives false; 50 and 50 give true, 37 and 50 false.
            if (values.Length == 2 && values[0] is int && values[1] is int)
            {
                int dataLength = (int)values[0];
                int totalNoOfMarkedData = (int)values[1];
                return dataLength == totalNoOfMarkedData;
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
