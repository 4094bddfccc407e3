/*
 * One-way WPF converter that formats a DateTime as its long time, a space, then its short date.
 * Any other value, null included, becomes an empty string, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Transact.ClientPlugin.Utilities;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    public class TimestampConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is DateTime)
			{
				var timestamp = (DateTime) value;
				return DateTimeFormatter.ToLongTime(timestamp) + " " + DateTimeFormatter.ToShortDate(timestamp);
			}

			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
    }
}
