/*
 * Turns a flat list of single search results into grouped, multi-result hits. The public Combine
 * splits the input by Item.FQID.ObjectId and processes each group in parallel. The private Combine
 * sweeps one group in begin-time order, collecting results from different search definitions whose
 * time spans overlap into CombinedSearchResult sets. Each set then becomes an Or result, covering
 * the union of its spans. Alternatively it becomes an And result, covering the intersection, but
 * only when it holds as many results as there are search definitions. The groups share only the
 * concurrent output bag, and cancellation returns whatever was produced so far.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners
{
    /// <summary>
    /// Combines multiple <see cref="ISingleSearchResultDataWrapper"/> to a single, multi-camera <see cref="ISearchResultDataWrapper"/>
    /// </summary>
#pragma warning disable CA1001
    internal class OptimizedSearchResultCombiner : ISearchResultCombiner
#pragma warning restore CA1001
    {
        /// <summary>
        /// Combines the given <see>
        ///     <cref>ISingleSearchResultDataWrapper</cref>
        ///     <cref>s</cref>
        /// </see>
        /// </summary>
        /// <param name="searchResults">The original search results to combine</param>
        /// <param name="searchResultCombineType">The type of search result combine behavior</param>
        /// <param name="searchDefinitionCount">The initial number of search parameters</param>
        /// <param name="cancellationToken">Used for canceling the combine process, which can be an expensive operation.</param>
        /// <returns>A list of combined search results</returns>
        public List<ISearchResultDataWrapper> Combine(List<ISingleSearchResultDataWrapper> searchResults,
            SearchResultCombineType searchResultCombineType,
            int searchDefinitionCount,
            CancellationToken cancellationToken)
        {
            // A ConcurrentBag is used because the parallel group bodies add to it at the same
            // time; its enumeration order is unspecified, so the returned list has no defined
            // order.
            var outputSearchResults = new ConcurrentBag<ISearchResultDataWrapper>();

            // Results are combined only within a group sharing the same Item.FQID.ObjectId, so
            // results from different groups never end up in one combined result.
            var groupings = searchResults
                .GroupBy(x => x.Item.FQID.ObjectId);

            try
            {
                // Groups are independent, so each can run on its own worker. When the token is
                // cancelled, ForEach throws OperationCanceledException, which is caught below, so
                // the caller receives the results already added instead of an exception.
                Parallel.ForEach(groupings,
                    new ParallelOptions { CancellationToken = cancellationToken },
                    grouping =>
                {
                    // GroupBy never yields an empty group, so the private Combine always gets at
                    // least one result to index.
                    var output = Combine(grouping.ToList(), cancellationToken);

                    if (searchResultCombineType == SearchResultCombineType.Or)
                    {
                        foreach (var combinedSearchResult in output)
                        {
                            outputSearchResults.Add(combinedSearchResult.ToOrResult());
                        }
                    }
                    else
                    {
                        // Only include combined search results that have the same number of search results as we have search definitions
                        foreach (var combinedSearchResult in output)
                        {
                            // SearchResultCount counts members. The sweep only admits a result to
                            // a set lacking its definition, so a full set holds one result per
                            // definition. For example, with 3 definitions a set with 2 members is
                            // dropped from an And search.
                            if (combinedSearchResult.SearchResultCount == searchDefinitionCount)
                            {
                                outputSearchResults.Add(combinedSearchResult.ToAndResult());
                            }
                        }
                    }
                });
            }
            catch (OperationCanceledException)
            {
                // Do nothing
            }

            return outputSearchResults.ToList();
        }

        /// <summary>
        /// A CombinedSearchResult, which is a group of search results, each originating from a different camera, all overlapping each other with regards to padding.
        /// </summary>
#pragma warning disable CA1034
        private class CombinedSearchResult
#pragma warning restore CA1034
        {
            /// <summary>
            /// These are the definition ids of the members, kept so
            /// HasSearchResultWithSearchDefinition is a set lookup rather than a scan of the
            /// members.
            /// </summary>
            private readonly ISet<Guid> _searchDefinitionsIds = new SortedSet<Guid>();

            /// <summary>
            /// Membership tests here and in HasSearchResults use the wrappers' own equality.
            /// </summary>
            private readonly HashSet<ISingleSearchResultDataWrapper> _searchResults = new HashSet<ISingleSearchResultDataWrapper>();

            /// <summary>
            /// The four bounds start at opposite extremes so the first Add overwrites them all.
            /// Earliest/Latest track the union of member spans; OverlapBegin/OverlapEnd track the
            /// latest begin and earliest end, i.e. the intersection. For example, [10,20] and
            /// [15,30] give union [10,30] and overlap [15,20].
            /// </summary>
            public DateTime EarliestBeginTime { get; private set; } = DateTime.MaxValue;

            public DateTime LatestEndTime { get; private set; } = DateTime.MinValue;

            public DateTime OverlapBeginTime { get; private set; } = DateTime.MinValue;

            public DateTime OverlapEndTime { get; private set; } = DateTime.MaxValue;

            public int SearchResultCount => _searchResults.Count;

            public void Add(ISingleSearchResultDataWrapper searchResult)
            {
                _searchResults.Add(searchResult);

                if (searchResult.BeginTime < EarliestBeginTime)
                {
                    EarliestBeginTime = searchResult.BeginTime;
                }

                if (searchResult.EndTime > LatestEndTime)
                {
                    LatestEndTime = searchResult.EndTime;
                }

                if (searchResult.BeginTime > OverlapBeginTime)
                {
                    OverlapBeginTime = searchResult.BeginTime;
                }

                if (searchResult.EndTime < OverlapEndTime)
                {
                    OverlapEndTime = searchResult.EndTime;
                }

                _searchDefinitionsIds.Add(searchResult.SearchDefinitionWrapper.Id);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool IsOverlapping(ISingleSearchResultDataWrapper searchResult)
            {
                // The test is inclusive against the shared window, so a result that only touches
                // it counts: [20,25] overlaps a window of [15,20].
                return Overlaps(searchResult.BeginTime, searchResult.EndTime, OverlapBeginTime, OverlapEndTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool HasSearchResultWithSearchDefinition(ISingleSearchResultDataWrapper searchResult)
            {
                return _searchDefinitionsIds.Contains(searchResult.SearchDefinitionWrapper.Id);
            }

            /// <summary>
            /// Returns the members that overlap the given result, skipping the first member with
            /// the same definition, which is the one the new result competes with. For example,
            /// with members A(D1)[0,10] and B(D2)[5,15] and a new C(D1)[12,20], A is skipped and B
            /// overlaps, so {B} is returned and the caller builds {B,C}.
            /// </summary>
            public List<ISingleSearchResultDataWrapper> GetOverlappingSearchResultsWithOtherSearchDefinition(
                ISingleSearchResultDataWrapper searchResult)
            {
                var outputSearchResults = new List<ISingleSearchResultDataWrapper>();
                bool matchingSearchDefinitionFound = false;

                foreach (var searchResultToProcess in _searchResults)
                {
                    // The flag ensures only the first same-definition member is skipped; any later
                    // one goes through the overlap test.
                    if (!matchingSearchDefinitionFound &&
                        searchResultToProcess.SearchDefinitionWrapper.Id == searchResult.SearchDefinitionWrapper.Id)
                    {
                        matchingSearchDefinitionFound = true;
                    }
                    else
                    {
                        if (Overlaps(searchResultToProcess.BeginTime, searchResultToProcess.EndTime,
                            searchResult.BeginTime, searchResult.EndTime))
                        {
                            outputSearchResults.Add(searchResultToProcess);
                        }
                    }
                }

                return outputSearchResults;
            }

            /// <summary>
            /// Returns true when this set contains every member of the other, i.e. it is a
            /// superset; an empty other gives true. This is used to drop candidate sets already
            /// covered by another set.
            /// </summary>
            public bool HasSearchResults(CombinedSearchResult combinedSearchResult)
            {
                foreach (var resultToFind in combinedSearchResult._searchResults)
                {
                    if (!_searchResults.Contains(resultToFind))
                    {
                        return false;
                    }
                }

                return true;
            }

            public ISearchResultDataWrapper ToOrResult()
            {
                // A lone result is returned as it is rather than wrapped; ToAndResult does the
                // same.
                if (_searchResults.Count == 1)
                {
                    return _searchResults.First();
                }

                DateTime triggerTime = DateTime.MaxValue;
                int matches = 0;
                // Picks the member trigger time that falls inside the most members' [BeginTime,
                // EndTime], with ties going to the earliest. For example, with A trigger 12 in
                // [10,20] and B trigger 18 in [15,30], 12 lies only in A (1) while 18 lies in both
                // (2), so 18 wins. If no trigger lies in any span, all score 0 and the earliest
                // trigger wins because triggerTime starts at MaxValue.
                foreach (var searchResult in _searchResults)
                {
                    int numberOfMatches =
                        _searchResults.Count(x =>
                            x.BeginTime <= searchResult.TriggerTime && x.EndTime >= searchResult.TriggerTime);

                    if (numberOfMatches > matches ||
                        (numberOfMatches == matches && searchResult.TriggerTime < triggerTime))
                    {
                        triggerTime = searchResult.TriggerTime;
                        matches = numberOfMatches;
                    }
                }

                // An Or result spans the union: the earliest padded begin to the latest padded
                // end.
                var tempBeginTime = _searchResults.Min(r => r.BeginTimeWithPadding);
                var tempEndTime = _searchResults.Max(r => r.EndTimeWithPadding);

                // The final argument is false here; it is the flag that ToAndResult fills from
                // triggerTimeIsUnknown.
                var combinedSearchResult = new CombinedSearchResultDataWrapper(
                    SearchResultCombineType.Or,
                    _searchResults.ToList(),
                    tempBeginTime,
                    EarliestBeginTime,
                    triggerTime,
                    LatestEndTime,
                    tempEndTime,
                    false);
                return combinedSearchResult;
            }

            public ISearchResultDataWrapper ToAndResult()
            {
                if (_searchResults.Count == 1)
                {
                    return _searchResults.First();
                }

                DateTime triggerTime;
                bool triggerTimeIsUnknown;
                // The candidates are member trigger times inside the overlap window, with both
                // bounds included; the earliest of them is used.
                var overlappingTimePoints = _searchResults.Select(x => x.TriggerTime)
                    .Where(x => x >= OverlapBeginTime && x <= OverlapEndTime)
                    .ToList();
                if (overlappingTimePoints.Any())
                {
                    triggerTime = overlappingTimePoints.Min(x => x);
                    triggerTimeIsUnknown = false;
                }
                else
                {
                    // No member triggered inside the shared window, so the window's start is used
                    // and the result is flagged as having no known trigger.
                    triggerTime = OverlapBeginTime;
                    triggerTimeIsUnknown = true;
                }

                // An And result spans the intersection: the latest padded begin to the earliest
                // padded end.
                var overlappedTempBeginTime = _searchResults.Max(r => r.BeginTimeWithPadding);
                var overlappedTempEndTime = _searchResults.Min(r => r.EndTimeWithPadding);

                return new CombinedSearchResultDataWrapper(
                    SearchResultCombineType.And,
                    _searchResults.ToList(),
                    overlappedTempBeginTime,
                    OverlapBeginTime,
                    triggerTime,
                    OverlapEndTime,
                    overlappedTempEndTime,
                    triggerTimeIsUnknown);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool Overlaps(DateTime beginTimeA, DateTime endTimeA, DateTime beginTimeB, DateTime endTimeB)
            {
                // This is a closed-interval test, so spans sharing only an endpoint count as
                // overlapping.
                return beginTimeA <= endTimeB && beginTimeB <= endTimeA;
            }
        }

        /// <summary>
        /// Sweeps over one group. combinedSearchResults holds the sets still open to new members; a
        /// set moves to combinedSearchResultsToOutput once no later result can reach it. Each
        /// incoming result joins every open set it fits, forms candidate sets with members it
        /// overlaps, or starts a singleton. Candidates are kept only if no open set already
        /// contains them. Tracing A(D1)[0,10], B(D2)[5,15], C(D1)[12,20] yields {A,B} and {B,C}.
        /// </summary>
        private List<CombinedSearchResult> Combine(List<ISingleSearchResultDataWrapper> searchResults, CancellationToken cancellationToken)
        {
            // Sorting by BeginTime is what lets sets be retired: every later result begins at or
            // after the current one.
            var sortedList = searchResults.OrderBy(x => x.BeginTime)
                .ToArray();

            var combinedSearchResults = new List<CombinedSearchResult>();
            var combinedSearchResultsToOutput = new List<CombinedSearchResult>();

            DateTime earliestBeginTimeInCombinedBeginTimeSet = sortedList[0].BeginTime;
            foreach (var searchResult in sortedList)
            {
                // Retirement runs only when the begin time changes, since results with equal begin
                // times would retire the same sets.
                if (earliestBeginTimeInCombinedBeginTimeSet != searchResult.BeginTime)
                {
                    earliestBeginTimeInCombinedBeginTimeSet = searchResult.BeginTime;
                    // A set whose LatestEndTime is before this begin cannot overlap this or any
                    // later result. ToList takes a snapshot so the list can be modified inside the
                    // loop.
                    foreach (var combinedSearchResult in combinedSearchResults.Where(x => x.LatestEndTime < searchResult.BeginTime).ToList())
                    {
                        combinedSearchResults.Remove(combinedSearchResult);
                        combinedSearchResultsToOutput.Add(combinedSearchResult);
                    }
                }

                // Despite its name, noChanges becomes true once the result has been placed in an
                // existing set or a new candidate; false means it overlapped nothing usable.
                bool noChanges = false;
                var combinedSearchResultsForThisSingleSearchResult = new List<CombinedSearchResult>();

                foreach (var combinedSearchResult in combinedSearchResults)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return combinedSearchResultsToOutput;
                    }

                    // If there at least some overlapping time, and we don't already have a search result with the same search definition,
                    // this will be the simple situation 99% of the time
                    if (!combinedSearchResult.HasSearchResultWithSearchDefinition(searchResult) &&
                        combinedSearchResult.IsOverlapping(searchResult))
                    {
                        // The same result can be added to several open sets in this loop.
                        combinedSearchResult.Add(searchResult);
                        noChanges = true;
                    }
                    else
                    {
                        // Here the set already has this definition or the result misses its shared
                        // window, so an alternative set is built from the members this result does
                        // overlap.
                        var overlappingSearchResults =
                        combinedSearchResult.GetOverlappingSearchResultsWithOtherSearchDefinition(searchResult);

                        if (overlappingSearchResults.Any())
                        {
                            overlappingSearchResults.Add(searchResult);

                            var combinedSearchResultForThisSingleSearchResult = new CombinedSearchResult();
                            foreach (var singleSearchResult in overlappingSearchResults)
                            {
                                combinedSearchResultForThisSingleSearchResult.Add(singleSearchResult);
                            }

                            // A candidate is skipped if a candidate found earlier for this same
                            // result already contains all of its members.
                            bool combinedSearchResultAlreadyExists = false;
                            foreach (var combinedSearchResultToLookFor in combinedSearchResultsForThisSingleSearchResult)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return combinedSearchResultsToOutput;
                                }

                                if (combinedSearchResultToLookFor.HasSearchResults(combinedSearchResultForThisSingleSearchResult))
                                {
                                    combinedSearchResultAlreadyExists = true;
                                }
                            }

                            if (!combinedSearchResultAlreadyExists)
                            {
                                combinedSearchResultsForThisSingleSearchResult.Add(combinedSearchResultForThisSingleSearchResult);
                                noChanges = true;
                            }
                        }
                    }
                }

                if (!noChanges)
                {
                    // Nothing accepted the result, so it starts a set of its own.
                    var combinedSearchResultForThisSingleSearchResult = new CombinedSearchResult();
                    combinedSearchResultForThisSingleSearchResult.Add(searchResult);
                    combinedSearchResultsForThisSingleSearchResult.Add(combinedSearchResultForThisSingleSearchResult);
                }

                // Candidates are ordered largest first, so once a larger candidate joins the open
                // sets, smaller ones it contains are dropped by the check below. List.Sort is
                // unstable, so candidates of equal size may come out in any order.
                combinedSearchResultsForThisSingleSearchResult.Sort((x1, x2) =>
                {
                    if (x1.SearchResultCount > x2.SearchResultCount)
                    {
                        return -1;
                    }

                    if (x1.SearchResultCount == x2.SearchResultCount)
                    {
                        return 0;
                    }

                    return 1;
                });

                foreach (var combinedSearchResultForThisSingleSearchResult in combinedSearchResultsForThisSingleSearchResult)
                {
                    bool alreadyThere = false;
                    // A candidate is discarded if any open set is a superset of it, including the
                    // sets the result joined directly above.
                    foreach (var combinedSearchResult in combinedSearchResults)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return combinedSearchResultsToOutput;
                        }

                        if (combinedSearchResult.HasSearchResults(combinedSearchResultForThisSingleSearchResult))
                        {
                            alreadyThere = true;
                            break;
                        }
                    }

                    if (!alreadyThere)
                    {
                        combinedSearchResults.Add(combinedSearchResultForThisSingleSearchResult);
                    }
                }
            }

            // Sets still open at the end are output as well; a cancelled sweep returns earlier,
            // without them.
            combinedSearchResultsToOutput.AddRange(combinedSearchResults);
            return combinedSearchResultsToOutput;
        }
    }
}
