using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// A wrapper around the class VideoOS.Platform.Search.SearchResultData to be used on search result users controls
    /// We use a new class because we then can invoke XXAsync() methods in data when in a workerthread and from there directly update the UI with data
    /// If we did not have a wrapper we had to use ContinueWith in the underlying object which do not work when we have booted an external thread to get data from it
    /// (because the call will be executed in the external thread)
    /// </summary>
    public class SingleSearchResultDataWrapper : SearchResultDataWrapperBase, ISingleSearchResultDataWrapper
    {
        /// <summary>
        /// This wrapper does not copy the data. All properties read through to this object live.
        /// </summary>
        private readonly SearchResultData _searchResultData;

        /// <inheritdoc />
        public Guid SearchResultUserControlType => _searchResultData.SearchResultUserControlType;

        /// <inheritdoc />
        public DateTime BeginTimeWithPadding => _searchResultData.BeginTimeWithPadding;

        /// <inheritdoc />
        public DateTime BeginTime => _searchResultData.BeginTime;

        /// <inheritdoc />
        public DateTime TriggerTime => _searchResultData.TriggerTime;

        /// <inheritdoc />
        public DateTime EndTime => _searchResultData.EndTime;

        /// <inheritdoc />
        public DateTime EndTimeWithPadding => _searchResultData.EndTimeWithPadding;

        /// <inheritdoc />
        public string Title => _searchResultData.Title;

        /// <inheritdoc />
        public Item Item => _searchResultData.Item;

        /// <inheritdoc />
        public string WarningText => _searchResultData.WarningText;

        /// <inheritdoc />
        public IEnumerable<SearchFilter> IgnoredSearchFilters => _searchResultData.IgnoredSearchFilters;

        /// <summary>
        /// Gets the search definition wrapper.
        /// </summary>
        /// <value>
        /// The search definition wrapper.
        /// </value>
        public ISearchDefinitionWrapper SearchDefinitionWrapper { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSearchResultDataWrapper" /> class.
        /// </summary>
        /// <param name="searchDefinitionWrapper">The search definition wrapper.</param>
        /// <param name="searchResultData">The search result.</param>
        public SingleSearchResultDataWrapper(ISearchDefinitionWrapper searchDefinitionWrapper, SearchResultData searchResultData)
            : base(MakeId(searchDefinitionWrapper, searchResultData), searchResultData.IgnoredSearchFilters != null && searchResultData.IgnoredSearchFilters.Any())
        {
            SearchDefinitionWrapper = searchDefinitionWrapper;
            this._searchResultData = searchResultData;
        }

        /// <inheritdoc />
        public override void SearchResultDataHasChanged(bool clearCachedData)
        {
            // The SDK cache is cleared only when asked. Otherwise listeners are told to refresh,
            // but the cached data is kept.
            if (clearCachedData)
            {
                _searchResultData.ClearCachedData();
            }

            base.SearchResultDataHasChanged(clearCachedData);
        }

        /// <inheritdoc />
        public Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken token)
            => _searchResultData.GetCachedPropertiesAsync(token);

        /// <inheritdoc />
        public Task<ICollection<SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(CancellationToken token)
            => _searchResultData.GetCachedMetadataObjectsAsync(token);

        /// <inheritdoc />
        public Task<ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken token)
            => _searchResultData.GetCachedBoundingShapesAsync(time, token);

        /// <inheritdoc />
        public bool HasSearchResultFromSearchDefinition(ISearchDefinitionWrapper searchDefinitionWrapper)
            => SearchDefinitionWrapper == searchDefinitionWrapper;

        /// <inheritdoc />
        public SearchResultData ToDrarivelSearchResultData() => _searchResultData;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Guid MakeId(ISearchDefinitionWrapper searchDefinitionWrapper, SearchResultData searchResultData)
        {
            // A result without an id gets a random one, so it never merges with another result and
            // its id changes on each construction.
            string[] resultIdDefinitionIdStrings = [FormattableString.Invariant($"{(searchResultData.Id != Guid.Empty ? searchResultData.Id : Guid.NewGuid())}{searchDefinitionWrapper.Id}")];

            return MakeId(resultIdDefinitionIdStrings);
        }

        /// <inheritdoc />
        public List<EventTriggerTimeInformation> GetEventTriggerTimeInformation()
        {
            List<EventTriggerTimeInformation> eventTriggerTimeInformations = [];

            // A single result is always labelled without a number.
            string eventTriggerText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    Strings.SearchResultTriggerTimeTextSingle,
                                                    SearchDefinitionWrapper.SearchAttributeCategory.Name);

            eventTriggerTimeInformations.Add(new EventTriggerTimeInformation(eventTriggerText, TriggerTime));

            return eventTriggerTimeInformations;
        }
    }
}
