/*
 * Binding converter that turns true into Visible and false into Collapsed, and converts back
 * again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Mvvm.Converters
{
    /// <summary>
    /// Converts boolean value to visibility.
    /// </summary>
    public class BoolToCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that isn't a bool, including null, throws instead of falling back to a
            // default.
            if (!(value is bool))
            {
                throw new ArgumentException("Argument must be bool.", nameof(value));
            }

            return (bool) value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible maps back to true; Hidden and Collapsed both give false.
            return (Visibility)value == Visibility.Visible;
        }
    }
}
