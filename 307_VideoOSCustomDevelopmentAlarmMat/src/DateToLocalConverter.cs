/*
 * WPF binding converter that shows a stored time as local time and supports display only, because
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateToLocalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is treated as UTC whatever its Kind is, then shifted to the machine's
            // local zone. A value that is not a boxed DateTime throws.
            return (DateTime.SpecifyKind((DateTime) value, DateTimeKind.Utc)).ToLocalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
