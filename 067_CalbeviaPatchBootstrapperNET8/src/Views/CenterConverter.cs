/*
 * One-way WPF value converter that halves a numeric binding value, for example to find a centre
 * point.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    public class CenterConverter : IValueConverter
    {
        /// <summary>
        /// The value is unboxed as double, so other types throw. For example, 300.0 becomes 150.0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((double)value / 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
