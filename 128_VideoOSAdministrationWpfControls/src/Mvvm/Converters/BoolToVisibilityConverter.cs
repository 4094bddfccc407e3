/*
 * One-way converter from a bool to Visible or Hidden; ConvertBack throws.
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
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden, unlike Collapsed, keeps the element's layout space. A null or non-bool value
            // makes the unboxing throw.
            return (bool) value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
