/*
 * Converts between text and int for WPF bindings. NullCheck is called on the value in both
 * directions, and text that is not a valid int turns into 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Converters
{
    [ExcludeFromCodeCoverage]
    public class StringToIntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            value.NullCheck();

            int numberValue;

            // Parsing follows int.TryParse, e.g. "42" gives 42, while "abc" or "99999999999" (out
            // of int range) give 0.
            if (int.TryParse(value.ToString(), out numberValue))
            {
                return numberValue;
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            value.NullCheck();

            return value.ToString();
        }
    }
}
