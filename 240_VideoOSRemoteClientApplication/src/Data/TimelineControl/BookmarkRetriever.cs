/*
 * Loads timeline bookmarks for a set of cameras from the server and turns each one into a
 * zero-length sequence. CreateRetrieverOperation bundles pending source queries into one operation
 * covering their combined time span, which the base class runs, entering through OnExecute. The
 * operation pages through the server's bookmark search and collects bookmarks per device across
 * pages. After each page it reports to every query the collected bookmarks that intersect it, and
 * when a page comes back full it fetches the next one starting from the last bookmark returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;

using VideoOS.Utilities.Validation;
namespace VideoOS.RemoteClient.Application.Data.TimelineControl
{
    /// <summary>
    /// Timeline bookmarks retriever.
    /// </summary>
    internal class BookmarkRetriever : SequenceRetrieverBase
    {
        #region Private fields

        [NotNull]
        private readonly IControllerManager _controllerManager;

        #endregion Private fields

        #region Ctor

        public BookmarkRetriever([NotNull] IControllerManager controllerManager, Guid serverId)
            : base(serverId, "Bookmark API retriever background thread", ClientApplicationConfiguration.Timeline_MaxConcurrentQueries)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            _controllerManager = controllerManager;
        }

        #endregion Ctor

        #region SequenceRetrieverBase override

        protected override RetrieverOperation CreateRetrieverOperation(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, out IEnumerable<SourceQuery> selectedQueries)
        {
            List<ISequenceSource> sources;
            // Bundles the selected query with other pending queries, possibly from several
            // sources, using the configured time-span hint; sources receives the sources the
            // bundle covers and is passed to the operation.
            var queries = BundleQueriesMultipleSources(
                selectedQuery, availableQueryList,
                ClientApplicationConfiguration.Timeline_TimeSpanOptimizationHint,
                false, //smallerBundlesAfterwards
                out sources);

            selectedQueries = queries;
            // The operation's interval runs from the first bundled query's begin to the last one's
            // end, so one series of server searches serves every query in the bundle.
            return new BookmarkRetrieverOperation(_controllerManager, ServerId, queries, new TimeInterval(queries.First().BeginTime, queries.Last().EndTime), sources,
                ClientApplicationConfiguration.Timeline_MaxResultCount);
        }

        protected class BookmarkRetrieverOperation : RetrieverOperation
        {
            /// <summary>
            /// Holds a single element with the enum's default value and is shared by all operations
            /// as the device-type argument of both searches.
            /// </summary>
            static readonly MediaDeviceType[] _cameraDeviceTypes = new MediaDeviceType[1];

            [NotNull]
            private readonly IControllerManager _controllerManager;
            Guid _serverId;
            TimeInterval _interval;
            private IEnumerable<ISequenceSource> _sequenceSources;
            private int _maxResultCount;
            /// <summary>
            /// Sorted bookmark sequences per device id, kept for the whole operation so reports
            /// after later pages still include bookmarks from earlier pages.
            /// </summary>
            Dictionary<Guid, C5.ISorted<Sequence>> _sequencesByGuid;

            public BookmarkRetrieverOperation([NotNull] IControllerManager controllerManager, Guid serverId, ISortedEnumerable<SourceQuery> queries, TimeInterval interval, IEnumerable<ISequenceSource> sequenceSources, int maxResultCount)
                : base(queries)
            {
                _controllerManager = controllerManager;
                _serverId = serverId;
                _interval = interval;
                _sequenceSources = sequenceSources;
                _maxResultCount = maxResultCount;

                _sequencesByGuid = new Dictionary<Guid, C5.ISorted<Sequence>>();
            }

            protected override void OnExecute()
            {
                // Only the begin time is converted to UTC; the span is kept, so the end moves
                // along with it.
                var intervalUtc = new TimeInterval(_interval.BeginTime.ToUniversalTime(), _interval.TimeSpan);
                RetrieveEntries(intervalUtc, Guid.Empty);
            }

            /// <summary>
            /// An empty lastBookmarkGuid means a first search by time, and any other value
            /// continues after that bookmark. With a cap of 100 and 250 matching bookmarks, pages
            /// of 100, 100 and 50 arrive and the short page ends the recursion; with exactly 200, a
            /// third, empty page is fetched before it stops.
            /// </summary>
            private void RetrieveEntries(TimeInterval queryInterval, Guid lastBookmarkGuid)
            {
                Bookmark[] bookmarkInfoResult;
                if (lastBookmarkGuid == Guid.Empty)
                {
                    bookmarkInfoResult = _controllerManager.ServerCommandController.BookmarkSearchTime(_serverId, queryInterval.BeginTime, queryInterval.TimeSpan, _maxResultCount, _cameraDeviceTypes,
                        _sequenceSources.Select(s => s.SourceId).ToArray(),
                        new string[0], string.Empty, false);
                }
                else
                {
                    bookmarkInfoResult = _controllerManager.ServerCommandController.BookmarkSearchFromBookmark(_serverId, lastBookmarkGuid, queryInterval.TimeSpan, _maxResultCount, _cameraDeviceTypes,
                        _sequenceSources.Select(s => s.SourceId).ToArray(),
                        new string[0], string.Empty, false);
                }

                //process it
                foreach (var bookmarkInfo in bookmarkInfoResult)
                {
                    C5.ISorted<Sequence> bookmarksTime;
                    // The sorted array for a device is created the first time one of its bookmarks
                    // appears, on this page or an earlier one.
                    if (!_sequencesByGuid.TryGetValue(bookmarkInfo.DeviceId, out bookmarksTime))
                    {
                        bookmarksTime = new C5.SortedArray<Sequence>();
                        _sequencesByGuid.Add(bookmarkInfo.DeviceId, bookmarksTime);
                    }

                    // Due to development on API, we manually set the bookmark as both BeginTime and EndTime as in the same time
                    bookmarksTime.Add(new Sequence { BeginTime = bookmarkInfo.TimeTrigged.ToUniversalTime(), EndTime = bookmarkInfo.TimeTrigged.ToUniversalTime(), Tag = bookmarkInfo });
                }

                // Every query gets a result after each page, holding all bookmarks collected so
                // far for its source that intersect its interval; a source with no bookmarks gets
                // an empty result rather than none.
                foreach (var q in Queries)
                {
                    var time = q;

                    C5.ISorted<Sequence> bookmarks;
                    if (!_sequencesByGuid.TryGetValue(q.Source.SourceId, out bookmarks))
                        bookmarks = new C5.SortedArray<Sequence>(0);

                    //pick intersected only
                    var matching = bookmarks.GetAllIntersecting(time);

                    //return result
                    OnDataRetrieved(new[] { new SourceQueryResult(q)
                        {Sequences = matching}});
                }

                //if we have reached the limit, get a query for new interval and execute it
                if (bookmarkInfoResult.Length == _maxResultCount)
                {
                    // The next page keeps the original end time, starts at the last bookmark's
                    // TimeBegin and continues after that bookmark's id.
                    var nextTimeIntervalUtc = new TimeInterval(bookmarkInfoResult.Last().TimeBegin, queryInterval.EndTime); ;
                    RetrieveEntries(nextTimeIntervalUtc, bookmarkInfoResult.Last().Id);
                }
            }
        }

        #endregion SequenceRetrieverBase override
    }
}
