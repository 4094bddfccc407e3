using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Core;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// A wrapper for a list of search result data.
    /// The purpose of this class is to easily combine results from multiple search definitions.
    /// </summary>
    public class CombinedSearchResultDataWrapper : SearchResultDataWrapperBase, ICombinedSearchResultDataWrapper
    {
        /// <inheritdoc />
        public Guid SearchResultUserControlType => SearchResultUserControlTypes.Video;

        /// <summary>
        /// Gets the type of the combination.
        /// </summary>
        /// <value>
        /// The type of the combination.
        /// </value>
        public SearchResultCombineType CombineType { get; }

        /// <summary>
        /// Gets the begin time with padding.
        /// </summary>
        /// <value>
        /// The begin time with padding.
        /// </value>
        public DateTime BeginTimeWithPadding { get; }

        /// <summary>
        /// Gets the begin time.
        /// </summary>
        /// <value>
        /// The begin time.
        /// </value>
        public DateTime BeginTime { get; }

        /// <summary>
        /// Gets the trigger time.
        /// </summary>
        /// <value>
        /// The trigger time.
        /// </value>
        public DateTime TriggerTime { get; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public DateTime EndTime { get; }

        /// <summary>
        /// Gets the end time with padding.
        /// </summary>
        /// <value>
        /// The end time with padding.
        /// </value>
        public DateTime EndTimeWithPadding { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public Item Item { get; }

        /// <summary>
        /// Gets the warning text
        /// the plugin can show warnings if they cannot fulfill all needed conditions, e.g.: "Not all servers are responding" in the Timeline search results panel.
        /// </summary>
        /// <value>
        /// The warning text.
        /// </value>
        public string WarningText { get; }

        /// <summary>
        /// Gets the search filters that has been ignored for data item while searching for it
        /// Plugin can use this to detect if they cant fullfil all needed conditions, e.g. "Server A does not support event-based search" in the Timeline search results panel.
        /// </summary>
        /// <value>
        /// The searchfilters that has been ignored.
        /// </value>
        public IEnumerable<SearchFilter> IgnoredSearchFilters { get; }

        /// <summary>
        /// Gets the list of sub search results.
        /// </summary>
        /// <value>
        /// The list of sub search results.
        /// </value>
        public List<ISingleSearchResultDataWrapper> SubSearchResults { get; } = [];

        /// <summary>
        /// Gets a value that determines whether the trigger time has been faked. This can be used to show a warning in the user interface.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is trigger time fabricated; otherwise, <c>false</c>.
        /// </value>
        public bool IsTriggerTimeFabricated { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedSearchResultDataWrapper"/> class.
        /// </summary>
        /// <param name="combineType">Type of the combine.</param>
        /// <param name="searchResults">The search results.</param>
        /// <param name="beginTimeWithPadding">The begin time with padding.</param>
        /// <param name="beginTime">The begin time.</param>
        /// <param name="triggerTime">The trigger time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="endTimeWithPadding">The end time with padding.</param>
        /// <param name="isTriggerTimeFabricated">if set to <c>true</c>, the trigger time is generated and can be shown with a warning in the user interface.</param>
        public CombinedSearchResultDataWrapper(SearchResultCombineType combineType, List<ISingleSearchResultDataWrapper> searchResults, DateTime beginTimeWithPadding, DateTime beginTime, DateTime triggerTime, DateTime endTime, DateTime endTimeWithPadding, bool isTriggerTimeFabricated)
            : base(MakeId(combineType, [.. searchResults]), searchResults.Any(x => x.IsPartialResult))
        {
            CombineType = combineType;
            // The first sub-result supplies the camera item and title, so the list must not be
            // empty; First throws on an empty list.
            Item = searchResults.First().Item;
            Title = Item.Name;
            BeginTimeWithPadding = beginTimeWithPadding;
            BeginTime = beginTime;
            TriggerTime = triggerTime;
            EndTime = endTime;
            EndTimeWithPadding = endTimeWithPadding;
            IsTriggerTimeFabricated = isTriggerTimeFabricated;

            // Sub-results keep the caller's order. The id and the aggregated warnings and filters
            // are built from this list.
            SubSearchResults.AddRange(searchResults);

            // A sub-result may have no ignored filters (null), which counts as none. A filter
            // ignored by several definitions is listed once.
            IgnoredSearchFilters = SubSearchResults
                .SelectMany(r => r.IgnoredSearchFilters ?? Enumerable.Empty<SearchFilter>())
                .Distinct()
                .ToList();

            // Blank warnings are skipped, so two results with one warning give one line and no
            // stray separator. If none have text, the result is an empty string, not null.
            WarningText = string.Join(Environment.NewLine, SubSearchResults.Where(x => !string.IsNullOrWhiteSpace(x.WarningText)).Select(x => x.WarningText));
        }

        /// <inheritdoc />
        public override void SearchResultDataHasChanged(bool clearCachedData)
        {
            // Sub-results are notified first, so their cached data is cleared before listeners of
            // the combined result are told to reload.
            foreach (ISingleSearchResultDataWrapper subResultDataWrapper in SubSearchResults)
            {
                subResultDataWrapper.SearchResultDataHasChanged(clearCachedData);
            }

            base.SearchResultDataHasChanged(clearCachedData);
        }

        /// <inheritdoc />
        public List<EventTriggerTimeInformation> GetEventTriggerTimeInformation()
        {
            List<EventTriggerTimeInformation> eventTriggerTimeInformations = [];

            // Ordering by trigger time makes the numbering below chronological within each
            // category.
            IOrderedEnumerable<ISingleSearchResultDataWrapper> subResultDataWrappers = SubSearchResults.OrderBy(x => x.TriggerTime);

            foreach (ISingleSearchResultDataWrapper subResultDataWrapper in subResultDataWrappers)
            {
                // Triggers outside the padded window cannot be placed on this result's timeline,
                // so they get no label.
                if (subResultDataWrapper.TriggerTime < BeginTimeWithPadding || subResultDataWrapper.TriggerTime > EndTimeWithPadding)
                {
                    continue;
                }

                string eventTriggerText;
                // This re-enumerates the ordered sequence for each sub-result, so the cost is
                // quadratic in the number of sub-results. Only in-window results of the same
                // category are counted, to match the skip rule above.
                IEnumerable<ISingleSearchResultDataWrapper> filteredSubResultDataWrappers = subResultDataWrappers.Where(x => x.SearchDefinitionWrapper.SearchAttributeCategory.Name == subResultDataWrapper.SearchDefinitionWrapper.SearchAttributeCategory.Name
                                                                                                                            && x.TriggerTime >= BeginTimeWithPadding
                                                                                                                            && x.TriggerTime <= EndTimeWithPadding);
                // A category with a single in-window trigger is labelled without a number.
                if (filteredSubResultDataWrappers.Count() == 1)
                {
                    eventTriggerText = string.Format(CultureInfo.CurrentCulture,
                                                     Strings.SearchResultTriggerTimeTextSingle,
                                                     subResultDataWrapper.SearchDefinitionWrapper.SearchAttributeCategory.Name);
                }
                else
                {
                    // The position within the same-category, in-window list becomes a 1-based
                    // number. For example, two motion triggers at 10:00 and 10:05 become "Motion
                    // 1" and "Motion 2" (category name shown as an example).
                    int i = filteredSubResultDataWrappers.ToList().IndexOf(subResultDataWrapper);
                    eventTriggerText = string.Format(CultureInfo.CurrentCulture,
                                                     Strings.SearchResultTriggerTimeTextMultiple,
                                                     subResultDataWrapper.SearchDefinitionWrapper.SearchAttributeCategory.Name,
                                                     i + 1
                                                    );
                }

                eventTriggerTimeInformations.Add(new EventTriggerTimeInformation(eventTriggerText, subResultDataWrapper.TriggerTime));
            }

            return eventTriggerTimeInformations;
        }

        /// <inheritdoc />
        public async Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken token)
        {
            // All sub-results are queried at once rather than one after another. If any of them
            // fails, the await below rethrows.
            List<Task<ICollection<ResultProperty>>> propertyTasks = [];

            foreach (ISingleSearchResultDataWrapper subResult in SubSearchResults)
            {
                propertyTasks.Add(subResult.GetPropertiesAsync(token));
            }

            ICollection<ResultProperty>[] results = await Task.WhenAll(propertyTasks);
            // A sub-result may return null. It is skipped rather than failing the merge.
            return results.Where(r => r != null).SelectMany(r => r).ToList();
        }

        /// <inheritdoc />
        public async Task<ICollection<SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(CancellationToken token)
        {
            List<Task<ICollection<SearchResultDataMetadataObjects>>> metadataTasks = [];

            foreach (ISingleSearchResultDataWrapper subResult in SubSearchResults)
            {
                metadataTasks.Add(subResult.GetMetadataObjectsAsync(token));
            }

            ICollection<SearchResultDataMetadataObjects>[] results = await Task.WhenAll(metadataTasks);
            // Null collections are skipped. Duplicates across sub-results are kept.
            return results.Where(r => r != null).SelectMany(r => r).ToList();
        }

        /// <inheritdoc />
        public async Task<ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken token)
        {
            List<Task<ICollection<BoundingShape>>> boundingShapesTask = [];

            foreach (ISingleSearchResultDataWrapper subResult in SubSearchResults)
            {
                boundingShapesTask.Add(subResult.GetBoundingShapesAsync(time, token));
            }

            ICollection<BoundingShape>[] results = await Task.WhenAll(boundingShapesTask);
            // The shapes from all sub-results for the given time are concatenated, and null
            // collections are skipped.
            return results.Where(r => r != null).SelectMany(r => r).ToList();
        }

        /// <inheritdoc />
        public bool HasSearchResultFromSearchDefinition(ISearchDefinitionWrapper searchDefinitionWrapper)
            => SubSearchResults.Any(s => s.SearchDefinitionWrapper == searchDefinitionWrapper);

        /// <inheritdoc />
        public SearchResultData ToDrarivelSearchResultData() => new CombinedDrarivelSearchResultData(this);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Guid MakeId(SearchResultCombineType combineType, List<ISingleSearchResultDataWrapper> searchResults)
        {
            // The combine type takes part in the hash, so an "Or" and an "And" over the same
            // results get different ids. Results from the default search agent share one
            // definition id, so their combined id does not depend on which default definition
            // produced them.
            IEnumerable<string> resultIdDefinitionIdStrings = new[] { combineType == SearchResultCombineType.Or ? "Or" : "And" }
                                                              .Concat(searchResults.Select(x => FormattableString.Invariant($"{x.Id.ToString()}{(x.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId == SearchModel.DefaultSearchAgentPluginId ? SearchModel.DefaultSearchDefinitionId : x.SearchDefinitionWrapper.Id)}")));

            // The base sorts these strings before hashing, so the id does not depend on the order
            // of the sub-results.
            return MakeId(resultIdDefinitionIdStrings);
        }

        /// <summary>
        /// This adapts the combined wrapper to the SDK's result type. Data requests are forwarded
        /// to the wrapper, so they merge across the sub-results.
        /// </summary>
        private class CombinedDrarivelSearchResultData : SearchResultData
        {
            private readonly ICombinedSearchResultDataWrapper _searchResultWrapper;

            public CombinedDrarivelSearchResultData(ICombinedSearchResultDataWrapper wrapper)
                : base(wrapper.Id)
            {
                wrapper.NullCheck();

                _searchResultWrapper = wrapper;

                // These are copied once at construction, so later changes to the wrapper are not
                // reflected here.
                Title = wrapper.Title;
                BeginTimeWithPadding = wrapper.BeginTimeWithPadding;
                BeginTime = wrapper.BeginTime;
                TriggerTime = wrapper.TriggerTime;
                EndTime = wrapper.EndTime;
                EndTimeWithPadding = wrapper.EndTimeWithPadding;
                Item = wrapper.Item;
                IgnoredSearchFilters = wrapper.IgnoredSearchFilters;
            }

            protected override Task<ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
                => _searchResultWrapper.GetBoundingShapesAsync(time, cancellationToken);

            protected override Task<ICollection<SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(CancellationToken cancellationToken)
                => _searchResultWrapper.GetMetadataObjectsAsync(cancellationToken);

            protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
                => _searchResultWrapper.GetPropertiesAsync(cancellationToken);
        }
    }
}
