using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// This converts to the underlying class type from an object, used for property grid to identify type of object.
    /// </summary>
    internal class ClassTypeConverter : IValueConverter
    {
        /// <summary>
        /// Returns the runtime type, so a derived object yields its own derived type. Null passes
        /// through as null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            if (value != null)
            {
                return value.GetType();
            }
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new NotImplementedException();
        }
    }
}
