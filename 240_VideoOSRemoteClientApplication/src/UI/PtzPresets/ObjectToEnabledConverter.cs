using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Converts an object to 'Enabled' value (true or false).
	/// </summary>
	public class ObjectToEnabledConverter : IValueConverter
	{
		/// <summary>
		/// Any non-null value enables and only null disables. A boxed false still gives true.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value != null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
