/*
 * Computes the remaining width for a star-sized GridView column. It takes the ListView's Width,
 * subtracts every column whose Width is set rather than NaN, and subtracts 5 for the border.
 * Example: 300 wide with columns of 40 and NaN gives 300 − 40 − 5 = 255.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Converts a ListView width to width minus other columns.
	/// </summary>
	public class StarWidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var listView = value as ListView;

			double width = listView.Width;

			var gridView = listView.View as GridView;
			for (var i = 0; i < gridView.Columns.Count; i++)
			{
				if (!Double.IsNaN(gridView.Columns[i].Width))
				{
					width = width - gridView.Columns[i].Width;
                }
			}

		    width = width - 5; // estimation of border

		    return width;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
