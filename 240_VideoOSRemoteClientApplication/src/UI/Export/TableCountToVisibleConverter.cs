/*
 * Shows an element only when the bound value is an int greater than zero; zero, negative numbers
 * and values that aren't ints collapse it, and ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Export {
	public class TableCountToVisibleConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if (value is int) {
				var count = (value as int? ?? -1);
				if (count > 0) {
					return System.Windows.Visibility.Visible;
				}
			}
			return System.Windows.Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
