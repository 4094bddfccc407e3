/*
 * One-way converter that narrows a bound width by 4 for an option grid column, never going below
 * zero.
 */
using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class OptionGridColumnWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double: 100 becomes 96 and 3 becomes 0.
            double dblWidth = (double)value;
            return  Math.Max(0, dblWidth - 4); // 4 to keep column header visible.
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
