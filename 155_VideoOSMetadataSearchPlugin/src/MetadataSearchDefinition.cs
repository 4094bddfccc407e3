/*
 * Runs a metadata search over a time window and reports matches one at a time. The search criteria
 * become one overall predicate, which is handed to a search engine. For each selected item, each
 * related Metadata device gets its own frame source, and the engine yields the object sequences
 * that match. Both platform Search overrides and the internal callback overload end in the same
 * DoSearch, which takes factories for the frame source and the engine. An invalid filter value
 * ends the search silently, and any other exception goes to the error callback; results already
 * delivered stay delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Search;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.MetadataSearch.Plugin.SearchAgent;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.MetadataSearch.Plugin.Configuration;

namespace VideoOS.MetadataSearch.Plugin
{
    internal class MetadataSearchDefinition : SearchDefinition
    {
        /// <summary>
        /// Builds each result's Guid from the source id, object id and the sequence's start and end
        /// times.
        /// </summary>
        private readonly IIdGenerator _idGenerator;
        private readonly IMetadataSearchConfiguration _configuration;
        private readonly SearchPredicateDefinition _predicateDefinition;

        /// <summary>
        /// All three dependencies are required; a null one throws ArgumentNullException before any
        /// search can run.
        /// </summary>
        public MetadataSearchDefinition(SearchScope searchScope, IMetadataSearchConfiguration configuration, SearchPredicateDefinition predicateDefinition, IIdGenerator idGenerator) : base(searchScope)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _predicateDefinition = predicateDefinition ?? throw new ArgumentNullException(nameof(predicateDefinition));
            _idGenerator = idGenerator ?? throw new ArgumentNullException(nameof(idGenerator));
        }

        /// <summary>
        /// This overload carries no sort order, so the ascending flag takes its default of false.
        /// </summary>
        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<VideoOS.Platform.Item> items, CancellationToken cancellationToken)
        {
            DoSearch(sessionId, from, to, items, cancellationToken, FireSearchResultsReadyEvent, FireErrorOccurredEvent, 
                (m, d, s, e, a) => new DRARIVELMetadataObjectSource(m, d, s, e, a), 
                p => new MetadataSearchEngine(p));
        }
        
        /// <summary>
        /// A null input throws here, outside DoSearch's try, so it reaches the caller instead of
        /// the error callback.
        /// </summary>
        protected override void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            if (searchInput == null)
            {
                throw new ArgumentNullException(nameof(searchInput));
            }
            
            // Get ascending vs descending
            var sortAscending = searchInput.SortOrder == SearchSortOrder.ArrivalTimeAscending ||
                                    searchInput.SortOrder == SearchSortOrder.ContentStartTimeAscending ||
                                    searchInput.SortOrder == SearchSortOrder.LocationAscending;
        
            // Invoke the actual search using the SearchInput data
            DoSearch(searchInput.SessionId, searchInput.From, searchInput.To, searchInput.Items, cancellationToken, 
                FireSearchResultsReadyEvent, FireErrorOccurredEvent, 
                (m, d, s, e, a) => new DRARIVELMetadataObjectSource(m, d, s, e, a), 
                p => new MetadataSearchEngine(p),
                sortAscending);
        }

        /// <summary>
        /// Lets callers supply their own result and error callbacks while keeping the default frame
        /// source and engine.
        /// </summary>
        internal void DoSearch(Guid sessionId, DateTime from, DateTime to, IEnumerable<VideoOS.Platform.Item> items, CancellationToken cancellationToken,
            Action<Guid, IEnumerable<SearchResultData>> resultCallback, Action<Guid, SearchError> errorCallback, bool ascendingSortOrder = false)
        {
            DoSearch(sessionId, from, to, items, cancellationToken, resultCallback, errorCallback, 
                (m, d, s, e, a) => new DRARIVELMetadataObjectSource(m, d, s, e, a), 
                p => new MetadataSearchEngine(p),
                ascendingSortOrder);
        }

        /// <summary>
        /// The frame source and engine factories are parameters so callers can supply their own;
        /// the public overloads always pass the DRARIVEL source and the default engine.
        /// </summary>
        internal void DoSearch(Guid sessionId, DateTime startTime, DateTime endTime, IEnumerable<VideoOS.Platform.Item> items, CancellationToken cancellationToken, Action<Guid, IEnumerable<SearchResultData>> resultCallback, Action<Guid, SearchError> errorCallback,
            Func<MetadataPlaybackSource, IDeviceProfile, DateTime, DateTime, bool, IMetadataFrameSource> frameSourceFactory, 
            Func<ISearchPredicate, IMetadataSearchEngine> engineFactory, 
            bool ascendingSortOrder=false)
        {
            // One try wraps the whole loop, so an exception on any device also skips every item
            // and device after it.
            try
            {
                // Built once per search, and the same engine and predicate are reused for every
                // device of every item.
                var searchPredicate = _predicateDefinition.CreateOverallPredicate(SearchCriteria);
                var searchEngine = engineFactory(searchPredicate);
                foreach (var item in items)
                {
                    // A fresh profile is made for each item from the configured path namespaces
                    // and object definitions.
                    var deviceProfile = new Data.DeviceProfile(_configuration.PathNamespaces, _configuration.ObjectDefinitions);
                    // Only related items of Kind Metadata become playback sources; other related
                    // items are ignored.
                    var playbackSources = item.GetRelated()
                        .Where(x => x.FQID.Kind == VideoOS.Platform.Kind.Metadata)
                        .Select(d => new MetadataPlaybackSource(d));
                    foreach (var playbackSource in playbackSources)
                    {
                        // The using disposes each frame source before the next device is opened,
                        // including when continue skips it.
                        using var source = frameSourceFactory(playbackSource, deviceProfile, startTime, endTime, ascendingSortOrder);
                        // An empty source is skipped without reaching the engine, so it yields no
                        // results.
                        if (source.IsEmpty())
                        {
                            continue;
                        }

                        // FilterObjects yields lazily, so each result is reported as soon as its
                        // sequence is complete.
                        foreach (var objectSequence in searchEngine.FilterObjects(source, cancellationToken))
                        {
                            // Each result carries both the searched item and the metadata device
                            // item, along with the sequence's object id, bounding shape and time
                            // span.
                            var searchResultData = new MetadataSearchResultData(_idGenerator.CreateGuid(source.GetSourceId(), objectSequence.ObjectId, objectSequence.StartTime, objectSequence.EndTime), objectSequence.ObjectId, item, objectSequence.BoundingShape, objectSequence.StartTime, objectSequence.EndTime, playbackSource.Item);
                            // Results go out one per callback, each wrapped in a one-element
                            // array.
                            resultCallback.Invoke(sessionId, new[] {searchResultData});
                        }
                    }
                }
            }
            catch (InvalidFilterValueException)
            {
                // We do not display search results if the filter is invalid
            }
            catch (Exception ex)
            {
                // Any exception other than an invalid filter value is wrapped as an
                // UnknownSearchError for this session.
                errorCallback.Invoke(sessionId, new UnknownSearchError(ex));
            }
        }
    }
}
