/*
 * Converts a bool to the hand cursor when true and to null otherwise; conversion back is
 * unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    public class IsSelectedToTimeTextCursorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws when the bound value is null or not a bool.
            if ((bool)value == true)
                return Cursors.Hand;
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
