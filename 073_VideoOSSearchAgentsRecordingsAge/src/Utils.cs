/*
 * Shared helpers: a date clamp used by the sequence search and a sort-order test used by both
 * search definitions.
 */
using System;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.RecordingsAgent
{
    public static class Utils
    {
        private static readonly DateTime MIN_DATE = new DateTime(1900, 1, 1);

        public static DateTime ValidateAndReturnDate(DateTime date)
        {
            // Earlier dates, such as DateTime.MinValue, are raised to MIN_DATE.
            return date >= MIN_DATE ? date : MIN_DATE;
        }

        /// <summary>
        /// Any other sort order is treated as ascending time.
        /// </summary>
        public static bool IsDescending(SearchSortOrder sortOrder)
        {
            return sortOrder == SearchSortOrder.NewestStartTime ||
                   sortOrder == SearchSortOrder.NewestEventTime;
        }
    }
}
