/*
 * Turns a rendered width into a width 12 units narrower, never below zero, for one-way binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// TextBox in DataGrid, Set the Width to Actual with -12
    /// </summary>
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed double; for example, 100 gives 88 and 8 gives 0.
            var actualWidth = (double)value;
            return Math.Max(0, actualWidth - 12);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings may use this converter, since converting back throws.
            throw new NotImplementedException();
        }
    }
}
