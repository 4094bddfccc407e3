/*
 * Merges several single search results into one combined result and computes its time windows
 * once, in the constructor. The constructor copies the input into a read-only list, then in one
 * pass finds the overall span, the window that every sub-result covers, and the trigger time
 * covered by the most sub-results. The earliest trigger time inside that shared window is chosen
 * afterwards. Equality and the hash code depend only on which sub-results are present, so the same
 * sub-results given in another order produce an equal result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners
{
    internal class CombinerSearchResult : IEquatable<CombinerSearchResult>
    {
        /// <summary>
        /// Null when no sub-result's trigger time falls inside the overlap window.
        /// </summary>
        private readonly DateTime? earliestTriggerTimeInOverlap;
        /// <summary>
        /// Computed once from the sorted sub-result ids, since the list does not change after
        /// construction.
        /// </summary>
        private readonly int _hashCode;

        /// <summary>
        /// Get list of <c>SingleSearchResult</c> that were merged into this result
        /// </summary>
        public IReadOnlyCollection<ISingleSearchResultDataWrapper> SearchResults { get; }

        /// <summary>
        /// Earliest BeginTime from all SubResults
        /// </summary>
        public DateTime EarliestBeginTime { get; }

        /// <summary>
        /// Latest EndTime from all SubResults
        /// </summary>
        public DateTime LatestEndTime { get; }

        /// <summary>
        /// Latest BeginTime for all SubResults
        /// </summary>
        public DateTime OverlapBeginTime { get; }

        /// <summary>
        /// Earliest EndTime for all SubResults
        /// </summary>
        public DateTime OverlapEndTime { get; }

        /// <summary>
        /// Among all sub-results' trigger times, the one that lies inside the most sub-result
        /// spans, with ties going to the earliest; it stays DateTime.MaxValue when there are no
        /// sub-results.
        /// </summary>
        public DateTime EarliestTriggerTimeThatOverlapsMostSubResults { get; }

        /// <summary>
        /// The earliest trigger time within a range of <c>OverlapBeginTime</c> and <c>OverlapEndTime</c>
        /// </summary>
        public DateTime? EarliestTriggerTimeInOverlap { get { return earliestTriggerTimeInOverlap; } }

        public CombinerSearchResult(params ISingleSearchResultDataWrapper[] searchResults) : this(searchResults.AsEnumerable())
        {
        }

        public CombinerSearchResult(IEnumerable<ISingleSearchResultDataWrapper> searchResults)
        {
            // ToList copies the input, so later changes to the caller's sequence do not affect
            // this result.
            SearchResults = new ReadOnlyCollection<ISingleSearchResultDataWrapper>(searchResults.ToList());

            // Ids are sorted before joining, so the same set of sub-results in any order yields
            // the same hash.
            _hashCode = string.Join("", SearchResults.OrderBy(x => x.Id).Select(x => x.Id.ToString())).GetHashCode();

            // Start values are chosen so that the first comparison replaces them; with no
            // sub-results they keep these extremes, which makes the overlap window inverted.
            EarliestBeginTime = DateTime.MaxValue;
            LatestEndTime = DateTime.MinValue;
            OverlapBeginTime = DateTime.MaxValue;
            OverlapEndTime = DateTime.MinValue;
            EarliestTriggerTimeThatOverlapsMostSubResults = DateTime.MaxValue;

            var maxOverlappingSubResults = 0;

            foreach (var searchResult in SearchResults)
            {
                if (EarliestBeginTime > searchResult.BeginTime)
                    EarliestBeginTime = searchResult.BeginTime;

                if (LatestEndTime < searchResult.EndTime)
                    LatestEndTime = searchResult.EndTime;

                // Only a sub-result whose begin time is the latest of all passes this check, so
                // this ends up as the latest begin time. Each check scans the whole list, so
                // construction takes time quadratic in the number of sub-results.
                if (SearchResults.All(x => x.BeginTime <= searchResult.BeginTime) && OverlapBeginTime > searchResult.BeginTime)
                    OverlapBeginTime = searchResult.BeginTime;

                // Likewise this ends up as the earliest end time; if the sub-results do not all
                // share some moment, OverlapBeginTime ends up after OverlapEndTime.
                if (SearchResults.All(x => x.EndTime >= searchResult.EndTime) && OverlapEndTime < searchResult.EndTime)
                    OverlapEndTime = searchResult.EndTime;

                // Counts the sub-results whose span contains this trigger time, bounds included.
                // Example: A [0,10] trigger 2, B [5,15] trigger 6 and C [12,20] trigger 13 give
                // counts 1, 2 and 2, and the tie keeps 6.
                var overlappingSubResultsCount = SearchResults.Count(x => x.BeginTime <= searchResult.TriggerTime && x.EndTime >= searchResult.TriggerTime);

                if (overlappingSubResultsCount > maxOverlappingSubResults || (overlappingSubResultsCount == maxOverlappingSubResults && searchResult.TriggerTime < EarliestTriggerTimeThatOverlapsMostSubResults))
                {
                    EarliestTriggerTimeThatOverlapsMostSubResults = searchResult.TriggerTime;
                    maxOverlappingSubResults = overlappingSubResultsCount;
                }
            }

            // In that example the window runs from 12 to 10, so no trigger time qualifies and the
            // value is null.
            var subResultsTriggerTimes = SearchResults.Select(x => x.TriggerTime).Where(x => x >= OverlapBeginTime && x <= OverlapEndTime).ToList();

            if (subResultsTriggerTimes.Any())
            {
                this.earliestTriggerTimeInOverlap = subResultsTriggerTimes.OrderBy(x => x).First();
            }
            else
            {
                this.earliestTriggerTimeInOverlap = null;
            }
        }

        public override string ToString()
        {
            return string.Join(", ", SearchResults.Select(x => x.ToString()));
        }

        public bool Equals(CombinerSearchResult other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            if (SearchResults.Count != other.SearchResults.Count) return false;

            // After the count check, every sub-result here must also appear in the other, using
            // the wrappers' own equality.
            return !SearchResults.Except(other.SearchResults).Any();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (ReferenceEquals(this, obj)) return true;

            // Requires an exact type match, so an instance of a derived type never equals this
            // one.
            if (obj.GetType() != GetType()) return false;

            return Equals((CombinerSearchResult)obj);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
