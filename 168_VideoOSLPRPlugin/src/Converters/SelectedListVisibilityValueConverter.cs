/*
 * Shows an element only while the bound value is null. Null gives Visible, and any non-null value
 * of any type gives Collapsed. The reverse direction is unsupported, since ConvertBack returns
 * null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.LPR.Plugin.Converters
{
    public class SelectedListVisibilityValueConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Check value type
            if (value != null)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // not useful in this case
            return null;
        }
        #endregion
    }
}
