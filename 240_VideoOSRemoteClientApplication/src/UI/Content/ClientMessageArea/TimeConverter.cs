using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Show time with TimeZone based on machine TimeZone and the TimeZone based on the timestamp for each message.
    /// </summary>
    internal class TimeConverter : IMultiValueConverter
    {
        /// <summary>
        /// "T" is the standard long-time pattern, so only the time is shown, with no date.
        /// </summary>
        private const string TimeFormat = "T";

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least two bound values in the order DateTime, TimeZoneInfo, plus a string
            // target. Any other shape gives null.
            if (value != null && targetType == typeof(string) && value[0] is DateTime && value[1] is TimeZoneInfo)
            {
                var dateTime = (DateTime) value[0];
                var timeZoneInfo = (TimeZoneInfo) value[1];
                return DateTimeFormatter.ConvertAndFormat(TimeFormat, timeZoneInfo, dateTime);
            }
            return null; // needed to prevent the controller to apply a fallback value
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
