using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Mvvm.Converters
{
    /// <summary>
    /// Converts boolean value to visibility.
    /// </summary>
    public class InverseBoolToCollapsedConverter : IValueConverter
    {
        /// <summary>
        /// True collapses the element and false shows it. Anything that is not a bool, null
        /// included, throws ArgumentException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                throw new ArgumentException("Argument must be bool.", nameof(value));
            }

            return (bool) value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Collapsed maps back to true, so Hidden gives false.
            return (Visibility)value == Visibility.Collapsed;
        }
    }
}
