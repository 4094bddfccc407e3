/*
 * A WPF value converter that turns a TreeViewItem into a Thickness whose only non-zero side is
 * Left, which grows with how deeply the item is nested among other TreeViewItems.
 */
namespace VideoOS.Common.UIThemes
{
	using System;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Tree view item spacing converter
	/// </summary>
	public class ItemDistanceConverter : IValueConverter
	{
		/// <summary>
		/// Convert item spacing
		/// </summary>
		/// <param name="value">值</param>
		/// <param name="targetType">The _target type.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Thickness thc = new Thickness(0, 0, 0, 0);
			double nLeftLength = 0;
			// Any value that is not a TreeViewItem, including null, gives a zero Thickness.
			TreeViewItem item = value as TreeViewItem;
			if (item != null)
			{
				// Counts TreeViewItem ancestors. For example, an item nested under two levels
				// counts 2, so Left becomes 19 * 2 = 38.
				for (TreeViewItem itemParent = GetItemParent(item); itemParent != null; itemParent = GetItemParent(itemParent))
				{
					nLeftLength++;
				}
				thc.Left = 19 * nLeftLength;
			}
			return thc;
		}

		private TreeViewItem GetItemParent(TreeViewItem child)
		{
			DependencyObject parent = VisualTreeHelper.GetParent(child);
			// Skips any visuals in between that are not TreeViewItems, and gives null once the
			// visual root is passed.
			while (parent != null && !(parent is TreeViewItem))
				parent = VisualTreeHelper.GetParent(parent);
			return parent as TreeViewItem;
		}

		/// <summary>
		/// ConvertBack
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only one-way binding is supported.
			throw new NotSupportedException();
		}

	}
}
