/*
 * Overlap tests between single and combined search results, all treating time ranges as closed, so
 * ranges that only touch at one end still overlap. The list versions intersect every range and
 * report whether the intersection is non-empty. The combined-result versions work on each result's
 * overlap window rather than its full span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Keeps the latest begin and the earliest end seen; an empty list leaves MinValue and
        /// MaxValue, so it counts as overlapping.
        /// </summary>
        public static bool IsOverlapping(this IEnumerable<ISingleSearchResultDataWrapper> list)
        {
            var overlapBeginTime = DateTime.MinValue;
            var overlapEndTime = DateTime.MaxValue;

            foreach (var r in list)
            {
                if (overlapBeginTime < r.BeginTime)
                {
                    overlapBeginTime = r.BeginTime;
                }

                if (overlapEndTime > r.EndTime)
                {
                    overlapEndTime = r.EndTime;
                }
            }

            return overlapBeginTime <= overlapEndTime;
        }

        /// <summary>
        /// A combined result whose own overlap window is inverted makes the whole list
        /// non-overlapping.
        /// </summary>
        public static bool IsOverlapping(this IEnumerable<CombinerSearchResult> list)
        {
            var overlapBeginTime = DateTime.MinValue;
            var overlapEndTime = DateTime.MaxValue;

            foreach (var r in list)
            {
                if (overlapBeginTime < r.OverlapBeginTime)
                {
                    overlapBeginTime = r.OverlapBeginTime;
                }

                if (overlapEndTime > r.OverlapEndTime)
                {
                    overlapEndTime = r.OverlapEndTime;
                }
            }

            return overlapBeginTime <= overlapEndTime;
        }

        public static bool IsOverlapping(this ISingleSearchResultDataWrapper first, ISingleSearchResultDataWrapper second)
        {
            // If both arguments are equal the set holds one element, and the test only checks that
            // its begin is not after its end.
            return IsOverlapping(new HashSet<ISingleSearchResultDataWrapper> { first, second });
        }

        public static bool IsOverlapping(this CombinerSearchResult x, CombinerSearchResult searchResult)
        {
            // Example: windows [0,10] and [10,20] overlap, because the shared instant 10 counts.
            return Overlaps(x.OverlapBeginTime, x.OverlapEndTime, searchResult.OverlapBeginTime, searchResult.OverlapEndTime);
        }

        /// <summary>
        /// True when some sub-result of x shares its SearchDefinitionWrapper with a different
        /// sub-result of searchResult; both comparisons use ==. If either result has no
        /// sub-results, the answer is false.
        /// </summary>
        public static bool HasDifferentSubResultsWithSameSearchDefinition(this CombinerSearchResult x, CombinerSearchResult searchResult)
        {
            foreach (var single in x.SearchResults)
            {
                if (searchResult.SearchResults.Any(y => y != single && y.SearchDefinitionWrapper == single.SearchDefinitionWrapper))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool Overlaps(DateTime beginTimeA, DateTime endTimeA, DateTime beginTimeB, DateTime endTimeB)
        {
            return (beginTimeA >= beginTimeB && beginTimeA <= endTimeB) || (endTimeA >= beginTimeB && beginTimeA <= endTimeB) || (beginTimeA <= beginTimeB && endTimeA >= endTimeB);
        }
    }
}
