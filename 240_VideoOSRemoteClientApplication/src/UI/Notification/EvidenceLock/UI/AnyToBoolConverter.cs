using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI
{
    /// <summary>
    /// Converts if there is selected items or not.
    /// </summary>
    public class AnyToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converts if there is selected items or not.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed int greater than zero gives true. Zero, negative numbers, null, longs
            // and collections all give false.
            if (value is int && (int)value > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back from the target throws.
            throw new NotSupportedException();
        }
    }
}
