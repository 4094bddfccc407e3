/*
 * Multi-value converter that formats a DateTime for a table cell. The first binding value is the
 * timestamp and the second the format string. As a MarkupExtension returning itself, it can be
 * declared inline in XAML; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Controls.Tables.Internal.ColumnTemplates
{
    internal class TimestampConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Too few values, a non-DateTime timestamp or a non-string format all produce an empty
            // string.
            if (values == null || values.Length < 2) return String.Empty;
            if (!(values[0] is DateTime)) return String.Empty;
            var timestamp = (DateTime)values[0];
            var format = values[1] as String;
            if (format == null) return String.Empty;

            // Uses the client's selected time zone, or local time when none is set. ConvertTime
            // treats the source according to the DateTime's Kind, and the result is formatted with
            // the current culture rather than the culture argument.
            var timeZoneInfo = ClientControl.Instance.SelectedTimeZoneInfo ?? TimeZoneInfo.Local;
            return TimeZoneInfo.ConvertTime(timestamp, timeZoneInfo).ToString(format, CultureInfo.CurrentCulture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
