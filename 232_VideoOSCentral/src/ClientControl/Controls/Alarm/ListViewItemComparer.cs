/*
 * Sorts ListView rows by one field of the IDisplayGridItem in each row's Tag. The comparison is
 * chosen from the runtime type of the left row's value (DateTime, string, long or int), and the
 * result is negated for descending order. Values of any other type compare as equal, and any
 * failed cast or lookup is swallowed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
	/// <summary>
	/// Overloaded clase that provides string comparison for sub-items.
	/// </summary>
	internal class ListViewItemComparer : IComparer
	{
		/// <summary>
		/// _Order keeps its default, SortOrder.None, so results are never inverted and column 0
		/// sorts ascending.
		/// </summary>
		public ListViewItemComparer() 
		{
			_Column = 0;
		}

		public ListViewItemComparer(int column, SortOrder order) 
		{
			_Column = column;
			_Order = order;
		}

		public int Compare(object x, object y) 
		{
			// Starts at -1, so an exception before any assignment returns -1, for example a long
			// left value whose right counterpart is a string.
			int returnVal = -1;
			try
			{
				IDisplayGridItem leftItem = (IDisplayGridItem)((ListViewItem)x).Tag;
				IDisplayGridItem rightItem = (IDisplayGridItem)((ListViewItem)y).Tag;
				if (leftItem.Field(_Column) is DateTime)
				{
					returnVal = System.DateTime.Compare((DateTime)leftItem.Field(_Column), (DateTime)rightItem.Field(_Column));
				}
				else if (leftItem.Field(_Column) is string) 
					returnVal = String.Compare(leftItem.Field(_Column) as string, rightItem.Field(_Column) as string);
				else if (leftItem.Field(_Column) is long) 
				{
					if ((long)leftItem.Field(_Column) < (long)rightItem.Field(_Column))
					{
						returnVal = -1;
					}
					else if ((long)leftItem.Field(_Column) > (long)rightItem.Field(_Column))
					{
						returnVal = 1;
					}
					else
						returnVal = 0;
				}
				else if (leftItem.Field(_Column) is Int32) 
				{
					if ((Int32)leftItem.Field(_Column) < (Int32)rightItem.Field(_Column))
						returnVal = -1;
					else if ((Int32)leftItem.Field(_Column) > (Int32)rightItem.Field(_Column))
						returnVal = 1;
					else
						returnVal = 0;
				}
				else
					returnVal = 0;

            

				// Determine whether the sort order is descending.
				if (_Order == SortOrder.Descending)
					// Invert the value returned by String.Compare.
					returnVal *= -1;
			}
			catch (Exception)
			{
			}
			return returnVal;
		}
		// Specifies the column to be sorted
		int _Column;
		SortOrder _Order;
	}
}
