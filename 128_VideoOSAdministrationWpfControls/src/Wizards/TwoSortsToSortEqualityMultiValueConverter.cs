/*
 * Multi-binding converter that compares two SortBase values. It returns Equal when they match,
 * Reverse when the first equals the second's Reverse, and None otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards
{
	public class TwoSortsToSortEqualityMultiValueConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}

			if(targetType == null)
			{
				throw new ArgumentNullException("targetType");
			}

			// Exactly two bound values are required; any other count throws.
			if (values.Length != 2)
			{
				throw new ArgumentOutOfRangeException("values");
			}

			var left = values[0] as SortBase;
			var right = values[1] as SortBase;

			// A bound value that is not a SortBase, or is null, yields None rather than an
			// exception.
			if (left == null || right == null)
			{
				return SortEquality.None;
			}

			if (left.Equals(right))
			{
				return SortEquality.Equal;
			}

			// Example: if left is ascending by name and right is descending by name, right.Reverse
			// equals left, so the result is Reverse.
			if(left.Equals(right.Reverse))
			{
				return SortEquality.Reverse;
			}

			return SortEquality.None;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The comparison is one-way.
			throw new NotSupportedException();
		}
	}
}
