using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Converters
{
    /// <summary>
    /// Shows an element for true and collapses it for false or no value, so that a hidden element
    /// takes no room (or gives it FalseValue, such as Hidden, to keep its room).
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public Visibility FalseValue { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isVisible && isVisible ? Visibility.Visible : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility visibility && visibility == Visibility.Visible;
        }
    }
}
