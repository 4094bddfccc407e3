/*
 * Value converter that negates a boolean for WPF bindings, and ConvertBack negates again by
 * calling Convert. It throws unless the target type is bool or nullable bool, and a value that is
 * not a bool fails the unboxing cast.
 */
using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    internal class BoolToOppositeBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(bool) && targetType != typeof(System.Nullable<bool>))
                throw new InvalidOperationException("The target must be a boolean");

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
