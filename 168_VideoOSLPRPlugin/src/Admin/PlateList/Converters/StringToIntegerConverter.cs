/*
 * Two-way converter between text and int for bindings; both directions reject a null value through
 * NullCheck.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.PlateList.Converters
{
    public class StringToIntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            value.NullCheck(nameof(value));

            // Text that does not parse as an int, such as "12a" or an empty string, becomes 0
            // instead of failing.
            return int.TryParse(value.ToString(), out var result) ? result : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            value.NullCheck(nameof(value));

            return value.ToString();
        }
    }
}
