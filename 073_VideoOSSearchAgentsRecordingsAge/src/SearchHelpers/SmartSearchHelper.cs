/*
 * Runs smart searches over several camera items and streams the hits back to the caller. Search
 * builds one request per region selection and queues each on an ItemRequestQueue that allows at
 * most 10 parallel requests per server. It then waits for all of them. Each queued job,
 * FetchAndReturnData, starts a server-side search through StartFetchData and then polls its status
 * every 5 ms. Whenever a result is ready, it fetches it and turns it into a SearchResultData
 * through CreateSearchResultData. All jobs share one dictionary of result ids, so a
 * camera/image-time pair already reported is not reported again. Results and errors go to the
 * caller's callbacks, which can be invoked from several queued jobs at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Util;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.SearchAgents.RecordingsAgent.SearchHelpers
{
	public static class SmartSearchHelper
    {
        public static void Search(
            List<SmartSearchRegionSelection> regionSelections,
            DateTime fromDate,
            DateTime toDate,
            bool descendingSortOrder,
            CancellationToken cancellationToken,
            Action<IEnumerable<SearchResultData>> searchResultsReadyCallback,
            Action<SearchError> errorOccurredCallback)
        {
            // Each region selection becomes its own request that carries the same overall time
            // range.
            var serverRequestInfos = new List<ServerRequestInfo>();
            foreach (var regionSelection in regionSelections)
            {
                var requestInfo = new ServerRequestInfo
                {
                    RegionSelection = regionSelection,
                    FromTime = fromDate,
                    ToTime = toDate
                };
                serverRequestInfos.Add(requestInfo);
            }

            // At most 10 searches run at once per server, so many cameras are polled in
            // batches.
            using (var itemRequestQueue =
                new ItemRequestQueue(totalRequestsInParallel: int.MaxValue, sitesInParallel: int.MaxValue,
                    serversPerSiteInParallel: int.MaxValue, requestsPerServerInParallel: 10))
            {
                // This dictionary is shared by every job and is used only as a concurrent set of
                // ids already handed to the callback; the byte value carries no meaning.
                var returnedResultIds = new ConcurrentDictionary<Guid, byte>();

                var tasks = new List<Task>();
                foreach (var serverRequestInfo in serverRequestInfos)
                {
                    var t = itemRequestQueue.Enqueue(
                        serverRequestInfo.RegionSelection.Item,
                        () =>
                        {
                            // For ascending order the two bounds are swapped, so StartFetchData
                            // receives a toDate earlier than its fromDate and sets reverseOrder.
                            // For example, a range of 10:00–11:00 in ascending order arrives as
                            // from 11:00, to 10:00, giving reverseOrder true; in descending order
                            // reverseOrder is false.
                            var actualFromDate = descendingSortOrder
                                ? serverRequestInfo.FromTime
                                : serverRequestInfo.ToTime;
                            var actualToDate = descendingSortOrder
                                ? serverRequestInfo.ToTime
                                : serverRequestInfo.FromTime;

                            FetchAndReturnData(serverRequestInfo.RegionSelection, actualFromDate, actualToDate, cancellationToken,
                                returnedResultIds, searchResultsReadyCallback, errorOccurredCallback);
                        }, cancellationToken);
                    tasks.Add(t);
                }

                // Exceptions from waiting are swallowed, including the OperationCanceledException
                // raised when the token is cancelled. Failures inside a job are caught in
                // FetchAndReturnData and reported through errorOccurredCallback.
                if (tasks.Count > 0)
                {
                    try
                    {
                        Task.WaitAll(tasks.ToArray(), cancellationToken);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void FetchAndReturnData(
            SmartSearchRegionSelection regionSelection,
            DateTime fromDate,
            DateTime toDate,
            CancellationToken cancellationToken,
            ConcurrentDictionary<Guid, byte> returnedResultIds,
            Action<IEnumerable<SearchResultData>> searchResultsReadyCallback,
            Action<SearchError> errorOccurredCallback)
        {
            try
            {
                var searchMask = new SmartSearchMask
                {
                    Size = new SmartSearchSize {Height = regionSelection.Size.Height, Width = regionSelection.Size.Width},
                    Mask = regionSelection.Mask
                };
                var resultMotionMaskSize = new SmartSearchSize {Height = 0, Width = 0};
                var smartSearchSearchId = StartFetchData(regionSelection.Item, fromDate, toDate,
                    regionSelection.Threshold, searchMask, resultMotionMaskSize);

                while (true)
                {
                    // A null status matches none of the branches, so the loop simply polls again.
                    var smartSearchStatus = InternalCommandService.Instance.SmartSearchGetStatus(regionSelection.Item.FQID, smartSearchSearchId, true);
                    var breakFetching = false;
                    if (smartSearchStatus != null)
                    {
                        // A cancelled status, a reached end time or an unspecified error ends
                        // polling. In-progress and any unrecognised status keep the loop going.
                        if (string.Equals(smartSearchStatus.Status,
                            SmartSearchStatus.StatusSearchCanceled, StringComparison.Ordinal))
                        {
                            breakFetching = true;
                        }
                        else if (string.Equals(smartSearchStatus.Status,
                            SmartSearchStatus.StatusSearchEndTimeReached, StringComparison.Ordinal))
                        {
                            breakFetching = true;
                        }
                        else if (string.Equals(smartSearchStatus.Status, SmartSearchStatus.StatusSearchInProgress, StringComparison.Ordinal))
                        {
                            // do nothing - waiting for more results
                        }
                        else if (string.Equals(smartSearchStatus.Status,
                            SmartSearchStatus.StatusSearchResultReady, StringComparison.Ordinal))
                        {
                            // One result is fetched each time the status reports a result is
                            // ready. CreateSearchResultData returns null for an id that was
                            // already returned, so duplicates never reach the callback.
                            var smartSearchResult = InternalCommandService.Instance.SmartSearchGetResult(regionSelection.Item.FQID, smartSearchSearchId, true, true);
                            var searchResultData = CreateSearchResultData(regionSelection.Item, smartSearchResult, returnedResultIds);
                            if (searchResultData != null)
                                searchResultsReadyCallback.Invoke(new[] {searchResultData});
                        }
                        else if (string.Equals(smartSearchStatus.Status,
                            SmartSearchStatus.StatusUnspecifiedError, StringComparison.Ordinal))
                        {
                            breakFetching = true;
                        }
                    }

                    if (breakFetching)
                    {
                        break;
                    }

                    // Cancellation is checked only after the current status has been handled. The
                    // server search is cancelled before leaving, so the server-side search is not
                    // left running.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        InternalCommandService.Instance.SmartSearchCancel(regionSelection.Item.FQID, smartSearchSearchId, true);
                        break;
                    }

                    // The 5 ms pause between status polls keeps the loop from spinning
                    // continuously against the server.
                    Thread.Sleep(5);
                }
            }
            catch (Exception e)
            {
                SearchError errorToReport;
                // An inner WebException is reported as the item's server being unavailable, using
                // its hostname. Every other failure is wrapped in UnknownSearchError.
                if (e.InnerException is WebException)
                {
                    errorToReport = new ServerNotAvailableSearchError(regionSelection.Item.FQID.ServerId.ServerHostname);
                }
                else
                {
                    errorToReport = new UnknownSearchError(e);
                }

                errorOccurredCallback.Invoke(errorToReport);
            }
        }

        private static Guid StartFetchData(Item item, DateTime fromDate, DateTime toDate,
            int sensitivity, SmartSearchMask searchMask, SmartSearchSize resultMotionMaskSize)
        {
            // reverseOrder is true exactly when Search swapped the bounds for ascending order.
            var reverseOrder = toDate < fromDate;
            var smartSearchStartTime = Utils.ValidateAndReturnDate(fromDate);
            var smartSearchEndTime = Utils.ValidateAndReturnDate(toDate);
            // The validated end time is passed before the start time, together with zero as the
            // TimeSpan argument.
            var smartSearchSearchId = InternalCommandService.Instance.SmartSearchStart(item.FQID,
                smartSearchEndTime, smartSearchStartTime,
                sensitivity, TimeSpan.FromMilliseconds(0),
                searchMask, reverseOrder, resultMotionMaskSize, true);
            return smartSearchSearchId;
        }

        private static SearchResultData CreateSearchResultData(Item item,
            SmartSearchResult smartSearchResult, ConcurrentDictionary<Guid, byte> returnedResultIds)
        {
            SmartSearchResultData resultData = null;
            // The id is derived from the plugin id, the camera's object id and the image time in
            // ticks. The same camera and image time therefore always produce the same id, which is
            // what deduplication relies on.
            var id = GuidUtil.Create(MotionAgentPlugin.SearchAgentPluginId, item.FQID.ObjectId.ToString(),
                smartSearchResult.ImageTime.Ticks.ToString(CultureInfo.InvariantCulture));
            if (!returnedResultIds.ContainsKey(id))
            {
                DateTime beginTimeWithPadding;
                DateTime endTimeWithPadding;
                try
                {
                    // The clip spans from 3 seconds before to 7 seconds after the image time; e.g.
                    // an image at 12:00:00 gives 11:59:57 to 12:00:07.
                    beginTimeWithPadding = smartSearchResult.ImageTime.AddSeconds(-3);
                    endTimeWithPadding = smartSearchResult.ImageTime.AddSeconds(7);
                }
                catch (ArgumentOutOfRangeException)
                {
                    beginTimeWithPadding = smartSearchResult.ImageTime;
                    endTimeWithPadding = smartSearchResult.ImageTime;
                }

                var boundingShapes = new List<BoundingShape>();
                if (smartSearchResult.MotionAreas?.MotionAreaInfo?.Any() == true)
                {
                    foreach (var motionArea in smartSearchResult.MotionAreas.MotionAreaInfo)
                    {
                        // Motion-area pixels are divided by the motion resolution to give
                        // fractions of the frame; e.g. X 320 at width 640 becomes 0.5.
                        var boundingBox = new RectangleBoundingShape
                        {
                            X = (double) motionArea.X / smartSearchResult.MotionAreas.Resolution.Width,
                            Y = (double) motionArea.Y / smartSearchResult.MotionAreas.Resolution.Height,
                            Width = (double) motionArea.Width / smartSearchResult.MotionAreas.Resolution.Width,
                            Height = (double) motionArea.Height / smartSearchResult.MotionAreas.Resolution.Height,
                        };
                        boundingShapes.Add(boundingBox);
                    }
                }

                // The begin and end times are set to the same padded values as their padded
                // counterparts, and the trigger time is the exact image time.
                resultData = new SmartSearchResultData(id)
                {
                    BeginTimeWithPadding = beginTimeWithPadding,
                    BeginTime = beginTimeWithPadding,
                    TriggerTime = smartSearchResult.ImageTime,
                    EndTime = endTimeWithPadding,
                    EndTimeWithPadding = endTimeWithPadding,
                    Item = item,
                    RelatedItems = Enumerable.Empty<Item>(),
                    BoundingShapes = boundingShapes
                };
                // The id is recorded only after the result is built, so later polls with the same
                // image time return null.
                returnedResultIds[id] = 0;
            }

            return resultData;
        }

        /// <summary>
        /// Holds one region selection and the time range that its queued job searches.
        /// </summary>
        private class ServerRequestInfo
        {
            public SmartSearchRegionSelection RegionSelection { get; set; }
            public DateTime FromTime { get; set; }
            public DateTime ToTime { get; set; }
        }
    }

    /// <summary>
    /// A search result that keeps its motion bounding boxes in memory and serves them through the
    /// base class's asynchronous hook.
    /// </summary>
    internal class SmartSearchResultData : SearchResultData
    {
        public SmartSearchResultData(Guid id) : base(id)
        {
        }

        internal ICollection<BoundingShape> BoundingShapes { get; set; }

        protected override Task<ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
        {
            // Shapes are returned only for the exact trigger time; any other time yields null.
            return Task.FromResult(time == TriggerTime ? BoundingShapes : null);
        }
    }
}
