/*
 * Converts a 0–100 preview value into a star-sized GridLength for one of two grid columns, so a
 * meter column and a remainder column together split the row in proportion to the value.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    public class PreviewToWidthConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Anything but an int yields false instead of a GridLength.
            if (value.GetType() != typeof(int))
            {
                return false;
            }

            GridLength returnValue;
            // "Meter" gets the value itself, any other parameter the remainder: 45 gives 45* and
            // 55*.
            if (parameter.ToString() == "Meter")
            {
                returnValue = new GridLength((int)value, GridUnitType.Star);
            }
            else
            {
                returnValue = new GridLength(100 - (int)value, GridUnitType.Star);
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
