using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Converts a bool value to a font weight (bold or normal).
	/// </summary>
	public class BoolToFontWeightConverter : IValueConverter
	{
		/// <summary>
		/// Bound to IsLocked, so locked presets are drawn bold. Null or non-bool input gives
		/// Normal.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool && ((bool) value))
			{
				return FontWeights.Bold;
			}

            return FontWeights.Normal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
