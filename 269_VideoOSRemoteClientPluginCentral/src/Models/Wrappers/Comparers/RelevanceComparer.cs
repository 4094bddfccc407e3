/*
 * Ranks search results for a relevance sort, most relevant first. Combined results precede single
 * ones. Between two combined results, the one with more sub results wins, then the one with more
 * sub results whose trigger time lies within its padded begin and end. Remaining ties go to the
 * later trigger time first, then to the base comparison by title, id, camera id and hash code.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers
{
    internal class RelevanceComparer : ComparerBase
    {
        /// <summary>
        /// These accessors serve only the final tie-break in base.Compare, which runs after the
        /// relevance and time checks.
        /// </summary>
        public RelevanceComparer() : base(new Func<ISearchResultDataWrapper, IComparable>[]
         { TitleMemberAccessor, IdMemberAccessor, CameraIdMemberAccessor }) { }

        /// <summary>
        /// Null wrappers sort last through CompareNullValues before any relevance rule applies.
        /// </summary>
        public override int Compare(ISearchResultDataWrapper x, ISearchResultDataWrapper y)
        {
            // Only return here if there was a difference between null values.
            var result = CompareNullValues(x, y);
            if (result != null)
                return result.Value;
            
            // Put non-combined search results after combined search results.
            if (x is ISingleSearchResultDataWrapper && y is ICombinedSearchResultDataWrapper)
                return 1;
            if (x is ICombinedSearchResultDataWrapper && y is ISingleSearchResultDataWrapper)
                return -1;

            // Sub-result counts are compared only when both are combined; two single results go
            // straight to the trigger time.
            var combinedX = x as ICombinedSearchResultDataWrapper;
            if (combinedX != null)
            {
                var combinedY = y as ICombinedSearchResultDataWrapper;
                if (combinedY != null)
                {
                    // More sub search results ranks higher.
                    var subSearchCountX = combinedX.SubSearchResults.Count;
                    var subSearchCountY = combinedY.SubSearchResults.Count;
                    // Arguments are swapped to sort descending: X with 3 sub results and Y with 2
                    // gives 2.CompareTo(3) = -1, so X comes first.
                    var compare = subSearchCountY.CompareTo(subSearchCountX);
                    if (compare != 0)
                        return compare;
                    
                    // More sub search results within boundaries ranks higher.
                    var subSearchCountWithinBoundariesX =
                        combinedX.SubSearchResults.Count(r => r.TriggerTime >= combinedX.BeginTimeWithPadding
                            && r.TriggerTime <= combinedX.EndTimeWithPadding);
                    // Bounds are inclusive, and each result is measured against its own padded
                    // begin and end.
                    var subSearchCountWithinBoundariesY =
                        combinedY.SubSearchResults.Count(r => r.TriggerTime >= combinedY.BeginTimeWithPadding
                            && r.TriggerTime <= combinedY.EndTimeWithPadding);
                    compare = subSearchCountWithinBoundariesY.CompareTo(subSearchCountWithinBoundariesX);
                    if (compare != 0)
                        return compare;
                }
            }

            // Sort by time.
            var compareTriggerTime = y.TriggerTime.CompareTo(x.TriggerTime);
            // The comparison above takes y first, so a later trigger time sorts first.
            if (compareTriggerTime != 0)
                return compareTriggerTime;

            // Falls back to title, id, camera id, then hash code.
            return base.Compare(x, y);
        }
    }
}
