/*
 * Extension helpers turn a search result wrapper into the title and value pairs shown in a details
 * view and fetch its bounding shapes. The wrapper is either a single result or a combined one made
 * of sub-results. Sub-results and their search definitions are ordered by where each definition
 * sits in the caller's list, using the two private comparers. Generic properties are gathered per
 * sub-result in that order, sorted by title, and repeated titles get a running number. Times are
 * converted and formatted by the supplied time zone manager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform.Search.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.Managers;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils
{
    internal static class SearchResultDataWrapperExtensions
    {
        /// <summary>
        /// Orders sub-results by the index of their search definition in the given list. A
        /// definition missing from the list gets index -1 and sorts ahead of every found one. A
        /// null list makes every pair compare equal, so the stable OrderBy keeps the input order.
        /// </summary>
        private class SearchResultDataWrapperComparer : IComparer<ISingleSearchResultDataWrapper>
        {
            private readonly List<ISearchDefinitionWrapper> _searchDefinitions;

            public SearchResultDataWrapperComparer(List<ISearchDefinitionWrapper> searchDefinitions)
            {
                _searchDefinitions = searchDefinitions;
            }

            public int Compare(ISingleSearchResultDataWrapper x, ISingleSearchResultDataWrapper y)
            {
                if (_searchDefinitions != null)
                {
                    return _searchDefinitions.IndexOf(x.SearchDefinitionWrapper).CompareTo(_searchDefinitions.IndexOf(y.SearchDefinitionWrapper));
                }
                return 0;
            }
        }

        /// <summary>
        /// Applies the same ordering to definitions directly: with a list [A, B], B compares after
        /// A, a definition not in the list sorts first, and a null list leaves the order unchanged.
        /// </summary>
        private class SearchDefinitionWrapperComparer : IComparer<ISearchDefinitionWrapper>
        {
            private readonly List<ISearchDefinitionWrapper> _searchDefinitions;

            public SearchDefinitionWrapperComparer(List<ISearchDefinitionWrapper> searchDefinitions)
            {
                _searchDefinitions = searchDefinitions;
            }

            public int Compare(ISearchDefinitionWrapper x, ISearchDefinitionWrapper y)
            {
                if (_searchDefinitions != null)
                {
                    return _searchDefinitions.IndexOf(x).CompareTo(_searchDefinitions.IndexOf(y));
                }
                return 0;
            }
        }

        /// <summary>
        /// Builds the fixed details: the item name, one entry per event trigger time, then the
        /// padded begin and end times, all formatted with milliseconds.
        /// </summary>
        internal static List<ResultProperty> ResolveBaseResultProperties(this ISearchResultDataWrapper searchResultDataWrapper, ITimeZoneManager timeZoneManager)
        {
            var searchResultDataProperties = new List<ResultProperty>();
            
            searchResultDataProperties.Add(new ResultProperty(Strings.SearchResultDetailsTitleItemName, searchResultDataWrapper.Item.Name));

            foreach (EventTriggerTimeInformation eventTriggerTimeInformation in searchResultDataWrapper.GetEventTriggerTimeInformation())
            {
                searchResultDataProperties.Add(new ResultProperty(eventTriggerTimeInformation.Title, DT2Str(eventTriggerTimeInformation.TriggerTime, timeZoneManager, true)));
            }

            searchResultDataProperties.Add(new ResultProperty(Strings.SearchResultDetailsTitleBeginTime, DT2Str(searchResultDataWrapper.BeginTimeWithPadding, timeZoneManager, true)));
            searchResultDataProperties.Add(new ResultProperty(Strings.SearchResultDetailsTitleEndTime, DT2Str(searchResultDataWrapper.EndTimeWithPadding, timeZoneManager, true)));

            // When diagnostics are on, one extra property holds a multi-line text listing padded
            // begin, begin, each trigger time, end and padded end, in that order.
            if (ClientApplicationConfiguration.EnableDiagnostics)
            {
                var diagnosticsInfo = new StringBuilder();
                diagnosticsInfo.AppendLine("BeginTimeWithPadding:\n" + DT2Str(searchResultDataWrapper.BeginTimeWithPadding, timeZoneManager, true));
                diagnosticsInfo.AppendLine("BeginTime:\n" + DT2Str(searchResultDataWrapper.BeginTime, timeZoneManager, true));
                foreach (EventTriggerTimeInformation eventTriggerTimeInformation in searchResultDataWrapper.GetEventTriggerTimeInformation())
                {
                    diagnosticsInfo.AppendLine("TriggerTime:\n" + DT2Str(eventTriggerTimeInformation.TriggerTime, timeZoneManager, true));
                }
                diagnosticsInfo.AppendLine("EndTime:\n" + DT2Str(searchResultDataWrapper.EndTime, timeZoneManager, true));
                diagnosticsInfo.AppendLine("EndTimeWithPadding:\n" + DT2Str(searchResultDataWrapper.EndTimeWithPadding, timeZoneManager, true));
                searchResultDataProperties.Add(new ResultProperty("DiagnosticsInfo", diagnosticsInfo.ToString()));
            }

            return searchResultDataProperties;
        }

        /// <summary>
        /// Collects the properties of every sub-result and numbers titles that occur more than
        /// once, so each entry stays distinct in the view.
        /// </summary>
        internal static async Task<List<ResultProperty>> ResolveGenericResultProperties(this ISearchResultDataWrapper searchResultDataWrapper,
            List<ISearchDefinitionWrapper> searchDefinitionWrappers,
            CancellationToken cancellationToken)
        {
            var subSearchResults = new List<ISingleSearchResultDataWrapper>();
            // A wrapper that is neither single nor combined yields no sub-results, and so the
            // method returns an empty list.
            if (searchResultDataWrapper is ISingleSearchResultDataWrapper singleSearchResultDataWrapper)
            {
                subSearchResults.Add(singleSearchResultDataWrapper);
            }
            else if (searchResultDataWrapper is ICombinedSearchResultDataWrapper combinedSearchResultDataWrapper)
            {
                subSearchResults.AddRange(combinedSearchResultDataWrapper.SubSearchResults.OrderBy(x => x, new SearchResultDataWrapperComparer(searchDefinitionWrappers)));
            }

            var unindexedResultProperties = new List<ResultProperty>();
            foreach (var subSearchResultDataWrapper in subSearchResults)
            {
                // Sub-results are awaited one after another, which keeps their definition order;
                // the cancellation token is passed to each fetch.
                var subSearchResultProperties = await subSearchResultDataWrapper.GetPropertiesAsync(cancellationToken);
                // Within one sub-result, titles are sorted by the current culture's string rules;
                // the same title coming from two sub-results still appears twice.
                var sortedSubSearchResultProperties = subSearchResultProperties.OrderBy(x => x.Title, StringComparer.CurrentCulture);
                unindexedResultProperties.AddRange(sortedSubSearchResultProperties);
            }

            // Only titles seen more than once get an entry, holding how many times they occur.
            var resultPropertyTitleCounts = unindexedResultProperties
                .GroupBy(x => x.Title)
                .Where(x => x.Count() > 1)
                .ToDictionary(x => x.Key, x => x.Count());

            var indexedResultProperties = new List<ResultProperty>();
            // Walks from the end, uses the current count and then decrements it, and inserts each
            // item at the front, so the order is kept and the numbers rise toward the end. With
            // titles A, B, A the counts start at {A: 2}: index 2 becomes "A 2", B stays as it is,
            // and index 0 becomes "A 1", giving A 1, B, A 2.
            for (int i = unindexedResultProperties.Count - 1; i >= 0; i--)
            {
                var unindexedResultProperty = unindexedResultProperties[i];
                ResultProperty indexedResultProperty;
                if (resultPropertyTitleCounts.TryGetValue(unindexedResultProperty.Title, out int count))
                {
                    indexedResultProperty = new ResultProperty($"{unindexedResultProperty.Title} {count}", unindexedResultProperty.Value);
                    resultPropertyTitleCounts[unindexedResultProperty.Title]--;
                }
                else
                {
                    indexedResultProperty = unindexedResultProperty;
                }
                indexedResultProperties.Insert(0, indexedResultProperty);
            }
            return indexedResultProperties;
        }

        /// <summary>
        /// Returns the distinct search definitions behind this result, ordered by their position in
        /// the given list.
        /// </summary>
        internal static List<ISearchDefinitionWrapper> ResolveSearchDefinitions(this ISearchResultDataWrapper searchResultDataWrapper,
            List<ISearchDefinitionWrapper> searchDefinitionWrappers)
        {
            var subSearchResults = new List<ISingleSearchResultDataWrapper>();
            if (searchResultDataWrapper is ISingleSearchResultDataWrapper singleSearchResultDataWrapper)
            {
                subSearchResults.Add(singleSearchResultDataWrapper);
            }
            else if (searchResultDataWrapper is ICombinedSearchResultDataWrapper combinedSearchResultDataWrapper)
            {
                subSearchResults.AddRange(combinedSearchResultDataWrapper.SubSearchResults.OrderBy(x => x, new SearchResultDataWrapperComparer(searchDefinitionWrappers)));
            }

            // Distinct uses the definitions' default equality, so sub-results that share one
            // definition contribute it only once.
            var subSearchResultDataWrapperDefinitions = subSearchResults
                .Select(x => x.SearchDefinitionWrapper)
                .Distinct()
                .ToList();
            // Sorts the distinct definitions by their index in the caller's list, with the same
            // rules for missing entries and a null list as the comparer.
            subSearchResultDataWrapperDefinitions = subSearchResultDataWrapperDefinitions
                .OrderBy(x => x, new SearchDefinitionWrapperComparer(searchDefinitionWrappers))
                .ToList();
            return subSearchResultDataWrapperDefinitions;
        }

        /// <summary>
        /// Delegates to the DRARIVEL search result data form of this wrapper; either brush may be null.
        /// </summary>
        internal static async Task<List<Shape>> GetBoundingShapesAsync(this ISearchResultDataWrapper searchResultDataWrapper, SearchResultDataExtensions.BoundingShapeSources sources, DateTime time, Size canvasSize, Brush? defaultLineBrush, Brush? defaultFillBrush, CancellationToken cancellationToken)
        {
            var boundingShapes = await searchResultDataWrapper.ToDrarivelSearchResultData().GetBoundingShapesAsync(sources, time, canvasSize, defaultLineBrush, defaultFillBrush, cancellationToken);
            return boundingShapes;
        }

        /// <summary>
        /// The time zone manager converts the time and formats it with the general "G" pattern; the
        /// flag asks for milliseconds, and every call in this class passes true.
        /// </summary>
        private static string DT2Str(DateTime dt, ITimeZoneManager timeZoneManager, bool injectMilliseconds = false)
        {
            return timeZoneManager.ConvertAndFormat("G", dt, injectMilliseconds, false);
        }
    }
}
