/*
 * Turns a DateTime into display text in the application's selected time zone. A non-null converter
 * parameter selects the "T" time-only format, and no parameter selects the "G" date-and-time
 * format. Any other value type gives empty text. The conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
	public class TimeIntervalToDisplayTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value.GetType() == typeof (DateTime))
			{
				var input = (DateTime) value;
				if (parameter != null) // A parameter means show the time only
				{
					return FormatUiTime(input);
				}
				// Otherwise show the date and time
				return FormatUiDateTime(input);
			}
			// Any value that is not a DateTime displays as empty text.
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		private static string FormatUiDateTime(DateTime input)
		{
			// The time zone is read on every call, so a change of the selected zone shows up on
			// the next conversion.
			var timeZoneManager = Application.ControllerManager.ApplicationController.TimeZoneManager;
			var displayString = DateTimeFormatter.ConvertAndFormat("G", timeZoneManager.SelectedTimeZone, input, false, false);
			return displayString;
		}

		private static string FormatUiTime(DateTime input)
		{
			var timeZoneManager = Application.ControllerManager.ApplicationController.TimeZoneManager;
			var displayString = DateTimeFormatter.ConvertAndFormat("T", timeZoneManager.SelectedTimeZone, input, false, false);
			return displayString;
		}
	}
}
