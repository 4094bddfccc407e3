/*
 * One-way WPF binding converter that inverts a boolean; ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature
{
    public class BoolToNotBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an actual false yields true; true, null or any non-bool value yields false.
            if (value is bool && ! ((bool)value))
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
