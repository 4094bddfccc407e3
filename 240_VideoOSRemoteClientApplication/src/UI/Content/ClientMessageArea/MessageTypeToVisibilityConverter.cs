/*
 * Converts a bound MessageType to a WPF Visibility, showing the element only when the value's name
 * matches the converter parameter; conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    #region IValueConverter Members
    public class MessageTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() == typeof(MessageType))
            {
                // Compares the enum member name with the parameter's text, case-sensitively, so a
                // parameter naming the bound member gives Visible and any other text gives
                // Collapsed.
                return ((MessageType)value).ToString() == (parameter.ToString()) ? Visibility.Visible : Visibility.Collapsed;
            }

            // A value whose type is not exactly MessageType yields null rather than a Visibility.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
#endregion
