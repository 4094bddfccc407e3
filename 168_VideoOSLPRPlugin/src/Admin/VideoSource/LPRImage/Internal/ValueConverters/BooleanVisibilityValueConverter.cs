/*
 * Converts a boolean binding value to Visible or Collapsed, treating null as false; ConvertBack is
 * not supported and returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

#pragma warning disable 1591

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage.Internal.ValueConverters
{
	public class BooleanVisibilityValueConverter : IValueConverter
	{
		/// <summary>
		/// Any non-null value must be a bool, since it is cast directly.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				if ((bool)value)
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}

#pragma warning restore 1591
