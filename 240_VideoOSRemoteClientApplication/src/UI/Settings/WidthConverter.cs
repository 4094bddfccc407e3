/*
 * Value converter that narrows a bound width by the dialog border, working in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Width converter
    /// </summary>
    public class WidthConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Remove dialog border width
            var width = (double)value;
            // Subtracts 12 and clamps at zero; for example, 400 gives 388 and 5 gives 0. A value
            // that is not a double fails the cast.
            return Math.Max(0, width - 12);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
