using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.SearchAgents.Shared;
using VideoOS.SearchAgents.BookmarksAgent.SearchFilters;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    /// <summary>
    /// This runs one search per camera in the selected items and reports results and errors under
    /// the session id it was given.
    /// </summary>
    public class BookmarksSearchDefinition : SearchDefinition
    {
        /// <summary>
        /// Create an instance of bookmark search definition
        /// </summary>
        /// <param name="searchScope">The search scope for this object</param>
        /// <param name="bookmarkDataSource">IBookmarkDataSource interface implemented by datasource that is actually fetching data</param>
        public BookmarksSearchDefinition(SearchScope searchScope, IBookmarkDataSource bookmarkDataSource)
            : base(searchScope)
        {
            if (bookmarkDataSource == null)
                throw new ArgumentNullException(nameof(bookmarkDataSource));

            _bookmarkDataSource = bookmarkDataSource;
        }

        private IBookmarkDataSource _bookmarkDataSource;

        /// <summary>
        /// Called with new SearchInput object, after the configuration change event has been raised. Can be called before previous search has been cancelled.
        /// </summary>
        /// <param name="searchInput">new search input paramters</param>
        /// <param name="cancellationToken">Token to determine if operation has been cancelled</param>
        protected override void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            // Only the newest-first sort orders count as descending; every other order searches
            // oldest first.
            bool descendingSortOrder = 
                searchInput.SortOrder == SearchSortOrder.NewestStartTime ||
                searchInput.SortOrder == SearchSortOrder.NewestEventTime;

            Search(searchInput.SessionId, searchInput.From, searchInput.To, searchInput.Items, descendingSortOrder,
                cancellationToken);
        }

        /// <summary>
        /// Called with new input parameters after the configuration change event has been be raised. Can be called before previous search has been cancelled 
        /// </summary>
        /// <param name="sessionId">The special session identifier to associate events and results meant for the request</param>
        /// <param name="from">The oldest data to look for</param>
        /// <param name="to">The newest data to look for</param>
        /// <param name="items">Collection of items to search for data on. Item references are not reused across search request, but items are compared by dynamic property</param>
        /// <param name="cancellationToken">Token to determine if operation has been cancelled</param>
        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
        {
            // This overload has no sort order, so it always searches ascending in time.
            Search(sessionId, from, to, items, false, cancellationToken);
        }
        
        // The actual search method
        // Pivots into multiple item (one per camera) searches that results will be combined from
        private void Search(Guid sessionId, DateTime fromDate, DateTime toDate, IEnumerable<Item> items, bool descendingSortOrder, CancellationToken cancellationToken)
        {
            // A null or empty item list ends the search at once and raises no events.
            var processItems = items?.ToList() ?? new List<Item>();
            if (!processItems.Any())
            {
                return;
            }
            
            string searchStr = string.Empty;
            var whereToSearch = WhereToSearchInEnum.HeaderAndDescription;
            var containsTextFilterValues = SearchCriteria.GetFilterValues(BookmarksAgentPlugin.ContainsTextSearchFilter);
            // Only the first text filter value is used. Without one, every bookmark matches in
            // both fields.
            var containsTextFilterSpecificValue = containsTextFilterValues.OfType<ContainsTextSearchFilterValue>().FirstOrDefault();
            if (containsTextFilterSpecificValue != null)
            {
                searchStr = containsTextFilterSpecificValue.Text;
                whereToSearch = containsTextFilterSpecificValue.WhereToSearchIn;
            }
            
            var optUsers = new List<string>();
            var myBookmarksFilterValues = SearchCriteria.GetFilterValues(BookmarksAgentPlugin.MyBookmarksOnlySearchFilter);
            var myBookmarksSpecificValue = myBookmarksFilterValues.OfType<Platform.Search.FilterValues.BoolFilterValue>().FirstOrDefault();
            // An empty user list is passed on when the checkbox is off or missing.
            if ((myBookmarksSpecificValue?.Value ?? false)
                // Check "My bookmarks only" is checked
                )
            {
                // Filter the search results to help return only the bookmarks for the current session/user
                var fullyQualifiedUserName = LoginSettingsCache
                    .GetLoginSettings(EnvironmentManager.Instance.MasterSite).FullyQualifiedUserName;
                // Only the master site's login name is used, whichever server the camera belongs
                // to.
                optUsers.Add(fullyQualifiedUserName);
            }
            
            // Setup Request Queue and pass on to each item request
            using (var itemRequestQueue = new ItemRequestQueue(100, int.MaxValue, int.MaxValue, 10))
            {
                List<ItemRequestHandler> itemRequestHandlers = new List<ItemRequestHandler>();
                foreach (Item item in processItems)
                {
                    var itemRequestHandler = new ItemRequestHandler(item, fromDate, toDate, searchStr, whereToSearch, optUsers, descendingSortOrder, itemRequestQueue, _bookmarkDataSource, cancellationToken,
                        (IEnumerable<SearchResultData> searchResults) =>
                        {
                            // Called whenever a new batch of results are ready for the user
                            FireSearchResultsReadyEvent(sessionId, searchResults);
                        },
                        (SearchError searchError) =>
                        {
                            // Called if an error occurs while getting results for the user
                            FireErrorOccurredEvent(sessionId, searchError);
                        });
                    itemRequestHandlers.Add(itemRequestHandler);
                }

                // Wait for all ItemRequestHandler that were created to complete
                foreach (var itemRequestHandler in itemRequestHandlers)
                {
                    // This blocks the calling thread until every camera has finished, either by
                    // running out of pages or by being cancelled. Only then is the queue disposed.
                    itemRequestHandler.CompleteWaitHandle.WaitOne();
                }
                // Dispose the ItemRequestHandler to release resources
                foreach (var itemRequestHandler in itemRequestHandlers)
                {
                    // The handlers are disposed only after all waits have returned, so no wait
                    // handle is closed while it is still needed.
                    itemRequestHandler.Dispose();
                }
            }
        }
        
        // Small helper class for running search for a single item (camera)
        // Requests are added to the provided ItemRequestQueue, which processes them on another thread
        // The method WaitHandle.WaitOne() blocks until the processing of the request is complete
        // Callback functions are called with found results
        private sealed class ItemRequestHandler : IDisposable
        {
            // Maximum number of results to requests in a single call. If available results are more than this count, this ItemRequestHandler will request more results from the bookmark server before marking processing as complete
            private static int MaxResultsPerRequestCount = 1000;
            
            private readonly Item _item;
            private readonly DateTime _fromTime, _toTime;
            private readonly string _containsText;
            private readonly WhereToSearchInEnum _whereToSearchInEnum;
            private readonly List<string> _users;
            private readonly bool _descendingSortOrder;
            private readonly ItemRequestQueue _itemRequestQueue;
            private readonly IBookmarkDataSource _bookmarkDataSource;
            private readonly CancellationToken _cancellationToken;
            private readonly Action<IEnumerable<SearchResultData>> _searchResultsReadyCallback;
            private readonly Action<SearchError> _errorOccurredCallback;
            
            // Return bookmarks in batches of MaxResultsPerRequestCount. If the bookmarks returned this time are MaxResultsPerRequestCount, request more bookmarks with this bookmark as "from"
            private Bookmark _nextRequestFromBookmark;
            // Used to track returned bookmarks, as one bookmark can trig more than one search result data, sharing the same Id. This is how/why they are deduplicated
            private HashSet<Guid> _returnedResultIds = new HashSet<Guid>();
            
            // Mechanism to indicate when processing of this request is complete
            private readonly ManualResetEvent _completeManualResetEvent = new ManualResetEvent(false);
            /// <summary>
            /// This handle is signalled exactly once, when the last page is done or the search is
            /// cancelled.
            /// </summary>
            public WaitHandle CompleteWaitHandle => _completeManualResetEvent;
            
            public ItemRequestHandler(Item item, DateTime fromTime, DateTime toTime, string containsText, WhereToSearchInEnum whereToSearchIn,
                List<string> users, bool descendingSortOrder, ItemRequestQueue itemRequestQueue, IBookmarkDataSource bookmarkDataSource,
                CancellationToken cancellationToken, Action<IEnumerable<SearchResultData>> searchResultsReadyCallback, Action<SearchError> errorOccurredCallback)
            {
                _item = item;
                _fromTime = fromTime;
                _toTime = toTime;
                _containsText = containsText;
                _whereToSearchInEnum = whereToSearchIn;
                _users = users;
                _descendingSortOrder = descendingSortOrder;
                _itemRequestQueue = itemRequestQueue;
                _bookmarkDataSource = bookmarkDataSource;
                _cancellationToken = cancellationToken;
                _searchResultsReadyCallback = searchResultsReadyCallback;
                _errorOccurredCallback = errorOccurredCallback;

                // A null value means the next request is the first time-range query and not a
                // continuation from a bookmark.
                _nextRequestFromBookmark = null;
                
                // Add first request to ItemRequestQueue. The queue processes the request on another thread
                _itemRequestQueue.Enqueue(_item, ProcessRequest, CancellationToken.None);
            }

            private void ProcessRequest()
            {
                List<Bookmark> bookmarks = new List<Bookmark>();
                if (!_cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // For a descending search, the query starts at _toTime and uses a negative
                        // duration back to _fromTime. The result is then reversed so the newest
                        // bookmarks come first.
                        if (_descendingSortOrder)
                        {
                            if (_nextRequestFromBookmark == null)
                            {
                                // Call function to get bookmark time
                                // Add results in to list, descending in time
                                bookmarks = _bookmarkDataSource
                                    .BookmarkSearchTime(_item.FQID.ServerId, _toTime,
                                        _fromTime - _toTime, MaxResultsPerRequestCount, new[] { _item.FQID.Kind },
                                        new[] { _item.FQID }, _users, _containsText, _whereToSearchInEnum).AsEnumerable().Reverse().ToList();
                            }
                            else
                            {
                                // Call BookmarkSearchFromBookmark to find more bookmarks
                                bookmarks = _bookmarkDataSource.BookmarkSearchFromBookmark(
                                        _nextRequestFromBookmark.BookmarkFQID,
                                        _fromTime - _nextRequestFromBookmark.TimeTrigged,
                                        MaxResultsPerRequestCount, new[] { _item.FQID.Kind }, new[] { _item.FQID }, _users, _containsText, _whereToSearchInEnum).AsEnumerable().Reverse()
                                    .ToList();
                            }
                        }
                        else
                        {
                            if (_nextRequestFromBookmark == null)
                            {
                                // Call function to get bookmark time
                                // Add results in to list, ascending in time
                                bookmarks = _bookmarkDataSource
                                    .BookmarkSearchTime(_item.FQID.ServerId, _fromTime,
                                        _toTime - _fromTime, MaxResultsPerRequestCount, new[] { _item.FQID.Kind },
                                        new[] { _item.FQID }, _users, _containsText, _whereToSearchInEnum).ToList();
                            }
                            else
                            {
                                // Call BookmarkSearchFromBookmark to find more bookmarks
                                bookmarks = _bookmarkDataSource.BookmarkSearchFromBookmark(
                                        _nextRequestFromBookmark.BookmarkFQID,
                                        _toTime - _nextRequestFromBookmark.TimeTrigged,
                                        MaxResultsPerRequestCount, new[] { _item.FQID.Kind }, new[] { _item.FQID }, _users, _containsText, _whereToSearchInEnum)
                                    .ToList();
                            }
                        }

                        // When the search is cancelled after the call, the fetched results are
                        // thrown away and not reported.
                        if (!_cancellationToken.IsCancellationRequested && bookmarks.Any())
                        {
                            List<SearchResultData> results = CreateSearchResultData(bookmarks);
                            _searchResultsReadyCallback(results);
                        }
                    }
                    catch (System.ServiceModel.CommunicationException)
                    {
                        // Call to fetch bookmarks failed with CommunicationException, report the failure as specific kind of error
                        _errorOccurredCallback(new ServerNotAvailableSearchError(_item.FQID.ServerId.ServerHostname));
                    }
                    catch (Exception exc)
                    {
                        // A CommunicationException wrapped one level deep is reported as an
                        // unavailable server, the same as an unwrapped one.
                        if (exc.InnerException != null && exc.InnerException is System.ServiceModel.CommunicationException)
                        {
                            // Call to fetch bookmarks failed withCommunicationException, report the failure as specific kind of error
                            _errorOccurredCallback(new ServerNotAvailableSearchError(_item.FQID.ServerId.ServerHostname));
                        }
                        else
                        {
                            // Call to fetch bookmarks failed with an error
                            _errorOccurredCallback(new UnknownSearchError(exc));
                        }
                    }
                }

                // After an error the list is empty, so the handler completes. A page of exactly
                // 1000 bookmarks always triggers one more request, even when it was the last page.
                if (_cancellationToken.IsCancellationRequested || bookmarks.Count < MaxResultsPerRequestCount)
                {
                    // Indicate that processing of this item for search is comple, because either search has completed or cancelled
                    _completeManualResetEvent.Set();
                }
                else
                {
                    // There could be more results than MaxResultsPerRequestCount, so put a new request on the request queue
                    _nextRequestFromBookmark = bookmarks.Last();
                    // Follow-up requests are enqueued without the token, as the first one is, so
                    // ProcessRequest always runs and completes the handler when cancelled.
                    _itemRequestQueue.Enqueue(_item, ProcessRequest, CancellationToken.None);
                }
            }
            
            private List<SearchResultData> CreateSearchResultData(List<Bookmark> bookmarks)
            {
                // Create SearchResultData objects (one-to-one)
                var results = new List<SearchResultData>();
                foreach (var bookmark in bookmarks)
                {
                    var searchResultData = new BookmarkSearchResultDataWithProperties(bookmark);
                    // Duplicate ids are removed across all pages for this camera, not only within
                    // one batch.
                    if (_returnedResultIds.Contains(searchResultData.Id))
                        continue;   // This bookmark has already been returned once

                    results.Add(searchResultData);
                    _returnedResultIds.Add(searchResultData.Id);
                }

                return results;
            }

            // Implementation of IDisposable to implement Dispose pattern. Just there to release resources after search has completed
            public void Dispose()
            {
                _completeManualResetEvent.Dispose();
            }   
        }
    }
}
