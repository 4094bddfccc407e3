/*
 * WPF value converter from a bool to an opacity: true gives the binding parameter as a double, and
 * false gives full opacity.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Utils.Converters
{
    public class BoolToOpacity : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                // A fresh NumberFormatInfo does not depend on culture, so a parameter of "0.5"
                // parses as 0.5 under any UI culture.
                IFormatProvider custom = new NumberFormatInfo();
                return System.Convert.ToDouble(parameter, custom);
            }
            else
            {
                return 1.0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value != 1.0d;
        }
    }
}
