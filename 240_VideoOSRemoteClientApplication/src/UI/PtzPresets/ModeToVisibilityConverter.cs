/*
 * Picks one of three alternative row presentations ("Text", "Edit", "Button", given as the
 * parameter) from two bound flags: selected and locked.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Converts a bool value to Visibility.
	/// </summary>
	public class ModeToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var mode = parameter as string;
			var isSelected = values[0] as bool?;
			var isLocked = values[1] as bool?;

			// A value that is not a bool becomes null and matches none of these tests, so that
			// mode is Hidden. Example: selected true, locked false shows only Text and Button.
			if (mode == "Text" && (isSelected == false || isLocked == false))
			{				
				return Visibility.Visible;
			}

			if (mode == "Edit" && isSelected == true && isLocked == true)
			{
				return Visibility.Visible;
			}

			if (mode == "Button" && isSelected == true && isLocked == false)
			{
				return Visibility.Visible;
			}

			return Visibility.Hidden;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
