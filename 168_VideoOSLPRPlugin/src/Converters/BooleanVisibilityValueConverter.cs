/*
 * Maps a bound value to a WPF Visibility for one-way bindings: true gives Visible, while false or
 * null gives Collapsed, which removes the element from layout. A non-null value that is not a bool
 * throws InvalidCastException from the cast.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.LPR.Plugin.Converters
{
    public class BooleanVisibilityValueConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Check value type
            if (value != null && (bool)value)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // not useful in this case
            return null;
        }
        #endregion
    }
}
