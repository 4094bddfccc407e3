using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// Converts a protection size value from bytes to a suitable presentation.
    /// </summary>
    public class ProtectionSizeConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long is accepted. Int, ulong or null yield an empty string rather than
            // a size.
            if (value is long)
            {
                // The long is reinterpreted as ulong for the shared byte formatter.
                return BytesToTextConverter.ConvertBytesToText((ulong)(long)value);
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Edits in the target are never pushed back to the source.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Convert from date to string.
        /// </summary>
        /// <param name="dateTime">that will be converted.</param>
        /// <returns>string.</returns>
        public static string ConvertTime(DateTime dateTime)
        {
            // Both bounds are exclusive, so DateTime.MinValue and DateTime.MaxValue become an
            // empty string.
            if (dateTime > DateTime.MinValue && dateTime < DateTime.MaxValue)
            {
                // Conversion and formatting use the application's time zone manager. "G" is the
                // general pattern, short date plus long time, in the current culture.
                return Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", dateTime);
            }

            return string.Empty;
        }
    }
}
