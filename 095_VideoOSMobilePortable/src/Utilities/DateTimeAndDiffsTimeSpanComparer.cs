/*
 * Orders DateTimeAndDiffs by their TimeSpan alone and ignores DateTime; a null sorts before any
 * non-null item, and two nulls are equal.
 */
using System.Collections.Generic;
namespace VideoOS.Mobile.Portable.Utilities
{
	internal class DateTimeAndDiffsTimeSpanComparer : IComparer<DateTimeAndDiffs>
	{
		public int Compare(DateTimeAndDiffs x, DateTimeAndDiffs y)
		{
			if (x == null && y == null)
			{
				return 0;
			}

			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
            }

            // Only the sign of the tick difference is returned, e.g. 5 and 3 ticks give 1.
            var difference = x.TimeSpan.Ticks - y.TimeSpan.Ticks;

            if (difference > 0)
            {
                return 1;
            }
            else if (difference < 0)
			{
				return -1;
			}

			return 0;
		}
	}
}
