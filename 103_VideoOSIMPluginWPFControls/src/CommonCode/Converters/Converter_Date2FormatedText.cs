using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    /// <summary>
    /// Convert a date into the text shown for it: short date and long time of the given culture.
    /// </summary>
    public class Converter_Date2FormatedText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime dateTime)
            {
                return dateTime.ToString("G", culture);
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
