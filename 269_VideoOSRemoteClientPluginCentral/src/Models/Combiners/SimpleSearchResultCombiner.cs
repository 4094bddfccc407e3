using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners
{
    internal class SimpleSearchResultCombiner : ISearchResultCombiner
    {
        public List<ISearchResultDataWrapper> Combine(List<ISingleSearchResultDataWrapper> searchResults, SearchResultCombineType searchResultCombineType, int searchDefinitionCount, CancellationToken cancellationToken)
        {   //searchDefinitionCount == 1, means one search criteria, so there are no results that need to combine and return the search results directly.
            // With a single criterion there is nothing to merge, so a copy of the input is
            // returned unfiltered and ungrouped, whatever the combine type.
            if (searchDefinitionCount == 1)
            {
                return new List<ISearchResultDataWrapper>(searchResults);
            }

            var combinerSearchResults = new List<CombinerSearchResult>();

            //We need to group by camera guid - since we need to combine results from the same camera to avoid weird scenarios.
            var searchResultsGroupedByView = searchResults.GroupBy(x => x.Item.FQID.ObjectId);

            foreach (var searchResultGroup in searchResultsGroupedByView)
            {   //combine step 1: do the combine for all the overlapping search result, group them into different new lists (combined a new search result)
                // Step 1 runs per camera, so the groups from different cameras are simply
                // appended.
                var groupedCombinerSearchResults = Combine(searchResultGroup.ToList(), cancellationToken);
                combinerSearchResults.AddRange(groupedCombinerSearchResults);
            }

            //combine step 2: do the combine for all the new lists (combined search result) which are overlapping
            var resultSearchResults = new List<ISearchResultDataWrapper>();

            if (searchResultCombineType == SearchResultCombineType.Or)
            {
                foreach (var combinerSearchResult in combinerSearchResults)
                {
                    // A group of one hit is passed through as the original hit, without being
                    // wrapped.
                    if (combinerSearchResult.SearchResults.Count == 1)
                    {
                        resultSearchResults.Add(combinerSearchResult.SearchResults.First());
                    }
                    else
                    {
                        // "Or" mode takes the earliest begin and the latest end, the union of all
                        // spans. Example: A 10:00–10:05 and B 10:03–10:08 give 10:00–10:08.
                        var combinedEarliestTriggerTime = combinerSearchResult.SearchResults
                            .OrderBy(r => r.BeginTimeWithPadding).First().BeginTimeWithPadding;

                        var combinedLatestEndTime = combinerSearchResult.SearchResults
                            .OrderByDescending(r => r.EndTimeWithPadding).First().EndTimeWithPadding;

                        var subSearchDefinitionResults = new List<ISingleSearchResultDataWrapper>();
                        foreach (var subResult in combinerSearchResult.SearchResults)
                        {
                            subSearchDefinitionResults.Add(subResult);
                        }

                        var combinedSearchResultDataWrapper = new CombinedSearchResultDataWrapper(
                            searchResultCombineType, subSearchDefinitionResults, combinedEarliestTriggerTime,
                                combinerSearchResult.EarliestBeginTime, combinerSearchResult.EarliestTriggerTimeThatOverlapsMostSubResults,
                                combinerSearchResult.LatestEndTime, combinedLatestEndTime, false);

                        resultSearchResults.Add(combinedSearchResultDataWrapper);
                    }
                }
            }
            else
            {
                foreach (var combinerSearchResult in combinerSearchResults)
                {
                    // In "all" mode a group must contain a hit from every criterion. Groups and
                    // single hits that cover fewer criteria are dropped.
                    if (combinerSearchResult.SearchResults.Select(x => x.SearchDefinitionWrapper).Distinct().Count() == searchDefinitionCount)
                    {
                        if (combinerSearchResult.SearchResults.Count == 1)
                        {
                            resultSearchResults.Add(combinerSearchResult.SearchResults.First());
                        }
                        else
                        {
                            // The latest begin and the earliest end give the common span. Example:
                            // A 10:00–10:05 and B 10:03–10:08 give 10:03–10:05.
                            var combinedEarliestTriggerTime = combinerSearchResult.SearchResults
                                .OrderByDescending(r => r.BeginTimeWithPadding).First().BeginTimeWithPadding;

                            var combinedLatestEndTime = combinerSearchResult.SearchResults
                                .OrderBy(r => r.EndTimeWithPadding).First().EndTimeWithPadding;

                            var subSearchDefinitionResults = new List<ISingleSearchResultDataWrapper>();
                            foreach (var subResult in combinerSearchResult.SearchResults)
                            {
                                subSearchDefinitionResults.Add(subResult);
                            }

                            var combinedSearchResultDataWrapper = new CombinedSearchResultDataWrapper(
                                searchResultCombineType, subSearchDefinitionResults, combinedEarliestTriggerTime,
                                    combinerSearchResult.OverlapBeginTime, combinerSearchResult.EarliestTriggerTimeInOverlap ?? combinerSearchResult.OverlapBeginTime,
                                    combinerSearchResult.OverlapEndTime, combinedLatestEndTime, combinerSearchResult.EarliestTriggerTimeInOverlap == null);

                            resultSearchResults.Add(combinedSearchResultDataWrapper);
                        }
                    }
                }
            }

            return resultSearchResults;
        }

        /// <summary>
        /// Builds pairs of overlapping hits from different criteria and joins them into groups.
        /// Hits that overlap nothing come back as groups of one.
        /// </summary>
        private List<CombinerSearchResult> Combine(List<ISingleSearchResultDataWrapper> searchResults, CancellationToken cancellationToken)
        {
            var searchResultsThatDoNotOverlap = new List<CombinerSearchResult>();
            var overlappingResults = new List<CombinerSearchResult>();

            //We need to take all searches that are overlapping.
            foreach (var searchResult in searchResults)
            {
                // Hits of the same criterion are never paired, so every pair joins two different
                // criteria and step 2 can split on criterion.
                var overlappingSearchResults = searchResults.Where(x => x != searchResult && x.SearchDefinitionWrapper != searchResult.SearchDefinitionWrapper && x.IsOverlapping(searchResult)).ToList();

                //If there are no searches overlapping, then its searchResult is a single search result in CombinerSearchResult
                if (!overlappingSearchResults.Any())
                {
                    searchResultsThatDoNotOverlap.Add(new CombinerSearchResult(new[] { searchResult }));
                    continue;
                }

                //if there are searches overlapping, for example: I got all the results of search criteria A and B, and searchResult belongs to A, overlappingSearchResults belongs to B, I need to find all the overlapping results in B,
                //and combined the current search result of A and the overlapping search results of B to a new CombinerSearchResult
                foreach (var overlappingSearchResult in overlappingSearchResults)
                {
                    // On cancellation only the non-overlapping single hits for this camera are
                    // returned. The outer loop still goes on with the remaining cameras.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return searchResultsThatDoNotOverlap;
                    }

                    // Each overlapping pair is built twice, once from each side, as (A,B) and
                    // (B,A).
                    overlappingResults.Add(new CombinerSearchResult(new[] { searchResult, overlappingSearchResult }));
                }
            }

            // This removes repeated pairs only as far as CombinerSearchResult equality treats them
            // as equal.
            var overlappingDiffSearchCriteriaResults = overlappingResults.Distinct().ToList();

            //After the above loop iterating all of the search results, for overlappingDiffSearchCriteriaResults here, there may be some SubResults belong to the same searchDefinition (I mean SearchResults that SubResult the same wrapper, different instance)
            //so need to split it to two combinedResults
            var combinedResultsForDiffSearchTypes = new List<List<CombinerSearchResult>>();
            foreach (var combinerSearchResult in overlappingDiffSearchCriteriaResults)
            {
                // These are the pairs overlapping this one that do not bring a second, different
                // hit for a criterion already in it.
                var sameCriteriaResults = overlappingDiffSearchCriteriaResults.Where(
                    x => x.IsOverlapping(combinerSearchResult) && !x.HasDifferentSubResultsWithSameSearchDefinition(combinerSearchResult))
                    .ToList();
                combinedResultsForDiffSearchTypes.AddRange(SplitByMultipleResultsWithSameSearchDefinition(sameCriteriaResults));
            }

            //need to remove same overlappingResults in combinedResultsForDiffSearchTypes
            var combinedResultsForDiffSearchTypesWithoutDuplicates = new List<List<CombinerSearchResult>>();

            foreach (var combinerSearchResults in combinedResultsForDiffSearchTypes)
            {
                bool same = false;
                foreach (var results in combinedResultsForDiffSearchTypesWithoutDuplicates)
                {
                    // On cancellation the same partial list of single hits is returned here.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return searchResultsThatDoNotOverlap;
                    }

                    // Equal count plus an empty Except means both lists hold the same groups,
                    // whatever their order.
                    if (combinerSearchResults.Count == results.Count && !combinerSearchResults.Except(results).Any())
                    {
                        same = true;
                        break;
                    }
                }
                if (!same)
                {
                    combinedResultsForDiffSearchTypesWithoutDuplicates.Add(combinerSearchResults);
                }
            }

            var combineResultsSameDefinition = new List<List<CombinerSearchResult>>();
            foreach (var results in combinedResultsForDiffSearchTypesWithoutDuplicates)
            {
                // A group is kept only if its pairs overlap as a whole. Groups that fail are
                // dropped here, while their hits were already left out of the non-overlapping
                // list.
                var isOverlapping = results.IsOverlapping();

                //only add overlapping results for same search type
                if (isOverlapping)
                {
                    combineResultsSameDefinition.Add(results);
                }
            }

            var finalResults = new List<CombinerSearchResult>();
            foreach (var combineResult in combineResultsSameDefinition)
            {
                var subResults = combineResult.SelectMany(x => x.SearchResults).ToList();
                // A hit that sits in several pairs of the group would otherwise appear more than
                // once in the merged result.
                subResults = subResults.Distinct().ToList();

                var result = new CombinerSearchResult(subResults);
                finalResults.Add(result);
            }

            //Adding a list containing each single search result.
            return finalResults.Concat(searchResultsThatDoNotOverlap).ToList();
        }

        /// <summary>
        /// Takes groups of pairs and returns lists in which no criterion holds more than one
        /// distinct hit.
        /// </summary>
        private List<List<CombinerSearchResult>> SplitByMultipleResultsWithSameSearchDefinition(List<CombinerSearchResult> combinerSearchResults)
        {
            var list = new List<List<CombinerSearchResult>>();

            // Only the first criterion with more than one hit is split per call. Each branch keeps
            // a single hit of that criterion, so the recursive call finds the next such criterion,
            // and the recursion ends once every criterion has at most one hit. Example: A1 and A2
            // both overlap B1, giving pairs (A1,B1) and (A2,B1), which split into [(A1,B1)] and
            // [(A2,B1)].
            var definitionWithMultipleResults = combinerSearchResults.SelectMany(x => x.SearchResults).Distinct().GroupBy(x => x.SearchDefinitionWrapper)
                .FirstOrDefault(x => x.Count() > 1)?.Key;
            if (definitionWithMultipleResults == null)
            {
                list.Add(combinerSearchResults);
                return list;
            }

            var newCombinedResultsByPartialMatchSearchResult = new Dictionary<ISingleSearchResultDataWrapper, List<CombinerSearchResult>>();
            var otherCombinedResults = new List<CombinerSearchResult>();

            foreach (var combinedResult in combinerSearchResults)
            {
                if (combinedResult.SearchResults.Any(x => x.SearchDefinitionWrapper == definitionWithMultipleResults))
                {
                    // Single throws if a group holds two hits of this criterion. The pairs built
                    // in the helper always mix two different criteria, so each pair holds at most
                    // one hit of it.
                    var result = combinedResult.SearchResults.Single(x => x.SearchDefinitionWrapper == definitionWithMultipleResults);
                    if (!newCombinedResultsByPartialMatchSearchResult.ContainsKey(result))
                    {
                        newCombinedResultsByPartialMatchSearchResult[result] = new List<CombinerSearchResult>();
                    }
                    newCombinedResultsByPartialMatchSearchResult[result].Add(combinedResult);
                }
                else
                {
                    otherCombinedResults.Add(combinedResult);
                }
            }

            foreach (var combinedResult in newCombinedResultsByPartialMatchSearchResult)
            {
                var combinedResultsWithoutOverlapingMultipleDefinitionResults = new List<CombinerSearchResult>();

                combinedResultsWithoutOverlapingMultipleDefinitionResults.AddRange(combinedResult.Value);
                combinedResultsWithoutOverlapingMultipleDefinitionResults.AddRange(otherCombinedResults);

                // Each branch gets its own hit of the split criterion plus all groups without that
                // criterion, so hits of other criteria can appear in several branches.
                list = list.Concat(SplitByMultipleResultsWithSameSearchDefinition(combinedResultsWithoutOverlapingMultipleDefinitionResults)).ToList();
            }

            return list;
        }
    }
}
