/*
 * Binding converter that turns a count into a boolean, true only for a positive int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.UI
{
    public class AnyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero, negative numbers, null and non-int values such as long or string all give
            // false.
            if (value is int i && i > 0)
            {
                return true;
            }
            
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; ConvertBack throws.
            throw new NotImplementedException();
        }
    }
}
