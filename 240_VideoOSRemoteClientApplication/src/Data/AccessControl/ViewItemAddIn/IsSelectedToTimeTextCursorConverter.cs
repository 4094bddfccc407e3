/*
 * Turns a bool into a cursor: true gives the hand cursor, and false or null gives null, so no
 * cursor is set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    public class IsSelectedToTimeTextCursorConverter : IValueConverter
    {
        /// <summary>
        /// Any value that is neither null nor a bool throws InvalidCastException when it is
        /// unboxed.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Value is bool if IsSelected
            if (value != null && (bool)value)
            {
                return Cursors.Hand;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
