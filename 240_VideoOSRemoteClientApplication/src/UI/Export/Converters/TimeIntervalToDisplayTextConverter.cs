/*
 * Formats a bound DateTime in the time zone the user selected: any non-null converter parameter
 * gives the time only ("T"), otherwise a full date and time ("G"). Values that aren't DateTime
 * become an empty string, and ConvertBack throws.
 */
using System;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Export.Converters {
	public class TimeIntervalToDisplayTextConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if (value.GetType() == typeof(DateTime)) {
				var dt = (DateTime) value;
				// Only the presence of a parameter matters; its value is never read.
				if (parameter != null) {
					return FormatUiTime(dt);
				} else {
					return FormatUiDateTime(dt);
				}
			}
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}

		private static string FormatUiDateTime(DateTime input) {
			var timeZoneManager = Application.ControllerManager.ApplicationController.TimeZoneManager;
			// Each call reads SelectedTimeZone again, so a change of time zone shows up the next
			// time the binding updates.
			var formatted = DateTimeFormatter.ConvertAndFormat("G", timeZoneManager.SelectedTimeZone, input, false, false);
			return formatted;
		}

		private static string FormatUiTime(DateTime input) {
			var timeZoneManager = Application.ControllerManager.ApplicationController.TimeZoneManager;
			var formatted = DateTimeFormatter.ConvertAndFormat("T", timeZoneManager.SelectedTimeZone, input, false, false);
			return formatted;
		}
	}
}
