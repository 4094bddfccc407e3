/*
 * Fetches sequences of one type for many items in pages and turns them into search results. Search
 * filters the items by permission, creates one ItemRequestHandler per item and blocks until every
 * handler signals completion. Each handler puts ProcessRequest on a shared ItemRequestQueue capped
 * at 100 parallel requests. Each run fetches up to 1000 sequences, then either signals completion
 * or moves its start time forward and queues itself again. Results go to the callback one page at
 * a time, and each item's handler drops repeats across pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Util;

namespace VideoOS.SearchAgents.RecordingsAgent.SearchHelpers
{
    public static class SequenceSearchHelper
    {
        public static void Search(Guid searchAgentPluginId, List<Item> items, DateTime fromDate, DateTime toDate, Guid sequenceType, bool descendingSortOrder, CancellationToken cancellationToken, Action<IEnumerable<SearchResultData>> searchResultsReadyCallback, Action<SearchError> errorOccurredCallback)
        {
            List<Item> itemsFiltered = new List<Item>();
            // In offline mode every item is kept without a permission call; online, items that
            // fail the check are dropped silently.
            foreach (var item in items)
            {
                // Permission is not needed in Offline mode. Though very unlikely, we could still have missed either configuration change or event on role change.
                if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                {
                    itemsFiltered.Add(item);
                    continue;
                }
                try
                {
                    SecurityAccess.CheckPermission(item, PermissionType.DeviceRecordedGetSequences);
                    itemsFiltered.Add(item);
                }
                catch (NotAuthorizedDRARIVELException)
                {
                }
            }
            // Reports the error once for the whole batch when no item passed, and returns before
            // any queue is created.
            if (!itemsFiltered.Any())
            {
                errorOccurredCallback(new NoItemsSupportedSearchError());
                return;
            }

            // Only the total is capped, at 100; the site, server and per-server limits are set to
            // int.MaxValue, so they never restrict.
            using (ItemRequestQueue itemRequestQueue = new ItemRequestQueue(totalRequestsInParallel: 100, sitesInParallel: int.MaxValue, serversPerSiteInParallel: int.MaxValue, requestsPerServerInParallel: int.MaxValue))
            {
                List<ItemRequestHandler> itemRequestHandlers = new List<ItemRequestHandler>();

                foreach (Item item in itemsFiltered)
                {
                    // The constructor already queues the first request, so work starts while later
                    // handlers are still being created.
                    var itemRequestHandler = new ItemRequestHandler(searchAgentPluginId, item, fromDate, toDate, sequenceType, descendingSortOrder, 
                        itemRequestQueue, cancellationToken,
                        searchResultsReadyCallback, errorOccurredCallback);
                    itemRequestHandlers.Add(itemRequestHandler);
                }

                // Waiting on each handler in turn returns only when all are done, because an event
                // stays set once signalled; Search therefore blocks its caller for the whole
                // search.
                foreach (ItemRequestHandler itemRequestHandler in itemRequestHandlers)
                    itemRequestHandler.CompleteWaitHandle.WaitOne();

                // Handlers are disposed only after all waits have returned, and before the queue
                // is disposed at the end of the using block.
                foreach (ItemRequestHandler itemRequestHandler in itemRequestHandlers)
                    itemRequestHandler.Dispose();
            }
        }

        private sealed class ItemRequestHandler : IDisposable
        {
            /// <summary>
            /// Page size. A full page means more data may exist, so another request follows.
            /// </summary>
            private static int MaxResultsPerRequestCount = 1000;
            private readonly Guid _searchAgentPluginId;
            private readonly Item _item;
            private readonly DateTime _fromTime;
            private readonly DateTime _toTime;
            private readonly Guid _sequenceType;
            private readonly bool _descendingSortOrder;
            private readonly ItemRequestQueue _itemRequestQueue;
            private readonly CancellationToken _cancellationToken;
            private readonly Action<IEnumerable<SearchResultData>> _searchResultsReadyCallback;
            private readonly Action<SearchError> _errorOccurredCallback;

            public WaitHandle CompleteWaitHandle => _completeManualResetEvent;
            private readonly ManualResetEvent _completeManualResetEvent = new ManualResetEvent(false);
            /// <summary>
            /// Result ids already sent for this item, so a sequence repeated at a page border is
            /// reported only once.
            /// </summary>
            private HashSet<Guid> _returnedResultIds = new HashSet<Guid>();
            /// <summary>
            /// Where the next page starts. It moves forward from _fromTime when ascending and
            /// backward from _toTime when descending.
            /// </summary>
            private DateTime _nextRequestCenterTime;

            public ItemRequestHandler(Guid searchAgentPluginId, Item item, DateTime fromTime, DateTime toTime, Guid sequenceType, bool descendingSortOrder,
                ItemRequestQueue itemRequestQueue, CancellationToken cancellationToken,
                Action<IEnumerable<SearchResultData>> searchResultsReadyCallback, Action<SearchError> errorOccurredCallback)
            {
                _searchAgentPluginId = searchAgentPluginId;
                _item = item;
                // Dates are clamped to the minimum in Utils before any time span is computed from
                // them.
                _fromTime = Utils.ValidateAndReturnDate(fromTime);
                _toTime = Utils.ValidateAndReturnDate(toTime);
                _sequenceType = sequenceType;
                _descendingSortOrder = descendingSortOrder;
                _itemRequestQueue = itemRequestQueue;
                _cancellationToken = cancellationToken;
                _searchResultsReadyCallback = searchResultsReadyCallback;
                _errorOccurredCallback = errorOccurredCallback;

                _nextRequestCenterTime = _descendingSortOrder ? _toTime : _fromTime;

                // The queue gets CancellationToken.None; cancellation is checked inside
                // ProcessRequest instead, which still sets the completion event.
                _itemRequestQueue.Enqueue(_item, ProcessRequest, CancellationToken.None);
            }

            private void ProcessRequest()
            {
                List<SequenceEntry> sequenceData = new List<SequenceEntry>();
                if (!_cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // Descending asks only for sequences before the center time, over the span
                        // back to _fromTime, and reverses them to newest first. Ascending asks
                        // only for sequences after the center time, up to _toTime.
                        if (_descendingSortOrder)
                        {
                            sequenceData = InternalCommandService.Instance.SequencesGetAroundWithSpan(_item.FQID, _sequenceType, _nextRequestCenterTime, _nextRequestCenterTime - _fromTime, MaxResultsPerRequestCount, TimeSpan.Zero, 0, true).AsEnumerable().Reverse().ToList();
                        }
                        else
                        {
                            sequenceData = InternalCommandService.Instance.SequencesGetAroundWithSpan(_item.FQID, _sequenceType, _nextRequestCenterTime, TimeSpan.Zero, 0, _toTime - _nextRequestCenterTime, MaxResultsPerRequestCount, true).ToList();
                        }

                        // Unlike SmartSearch - we want to return even one result
                        if (!_cancellationToken.IsCancellationRequested && sequenceData.Any())
                        {
                            List<SearchResultData> searchResults = CreateSearchResultData(sequenceData);
                            _searchResultsReadyCallback(searchResults);
                        }
                    }
                    catch (CommunicationDRARIVELException)
                    {
                        _errorOccurredCallback(new ServerNotAvailableSearchError(_item.FQID.ServerId.ServerHostname));
                    }
                    catch (Exception e)
                    {
                        _errorOccurredCallback(new UnknownSearchError(e));
                    }
                }

                // The handler ends on cancellation or on a short page, which includes an empty
                // list after a failed fetch. Example: 2500 sequences in ascending order come back
                // as pages of 1000, 1000 and 500; the third page is short, so the event is set.
                if (_cancellationToken.IsCancellationRequested || sequenceData.Count < MaxResultsPerRequestCount)
                {
                    _completeManualResetEvent.Set();
                }
                else
                {
                    // The next page starts at the end time of the last sequence returned. When
                    // descending, that is the oldest sequence, because the list was reversed. Any
                    // overlap with the next page is filtered out by result id.
                    _nextRequestCenterTime = sequenceData.Last().TimeEndField;
                    _itemRequestQueue.Enqueue(_item, ProcessRequest, CancellationToken.None);
                }
            }

            private List<SearchResultData> CreateSearchResultData(List<SequenceEntry> sequenceData)
            {
                List<SearchResultData> searchResults = new List<SearchResultData>();
                foreach (SequenceEntry sequence in sequenceData)
                {
                    // The id is built from the agent id, the item's object id and the begin ticks
                    // in invariant culture, so the same sequence yields the same id on every page.
                    var resultId = GuidUtil.Create(_searchAgentPluginId, _item.FQID.ObjectId.ToString(), sequence.TimeBeginField.Ticks.ToString(CultureInfo.InvariantCulture));
                    if (!_returnedResultIds.Contains(resultId))
                    {
                        SearchResultData searchResult = new SearchResultData(resultId)
                        {
                            BeginTimeWithPadding = sequence.TimeBeginField,
                            BeginTime = sequence.TimeBeginField,
                            EndTime = sequence.TimeEndField,
                            EndTimeWithPadding = sequence.TimeEndField,
                            TriggerTime = sequence.TimeTriggedField,
                            Item = _item,
                            RelatedItems = Enumerable.Empty<Item>()
                        };
                        searchResults.Add(searchResult);
                        _returnedResultIds.Add(resultId);
                    }
                }
                return searchResults;
            }

            public void Dispose()
            {
                _completeManualResetEvent.Dispose();
            }
        }
    }
}
