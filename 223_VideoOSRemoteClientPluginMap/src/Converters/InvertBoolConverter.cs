/*
 * WPF value converter that negates a bool in both directions, treating a null value as false, so
 * null converts to true.
 */
using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.Map.Converters
{
    internal class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is neither null nor a boxed bool throws InvalidCastException at this
            // cast.
            var val = value != null && (bool)value;
            return !val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var val = value != null && (bool)value;
            return !val;
        }
    }
}
