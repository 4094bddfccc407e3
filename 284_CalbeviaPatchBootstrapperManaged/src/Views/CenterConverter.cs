/*
 * Halves a bound value for one-way WPF bindings, so 300 becomes 150. The value must be a boxed
 * double or the cast throws, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Views
{
    public class CenterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
