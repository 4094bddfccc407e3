/*
 * Converts a bound double to four units less, clamped at zero; for example, 100 becomes 96 and 3
 * becomes 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class OptionGridColumnWidthConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter,
  System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws unless the bound value is a double.
            double size = (double)value;
            return Math.Max(0, size - 4);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotImplementedException();
        }
    }
}
