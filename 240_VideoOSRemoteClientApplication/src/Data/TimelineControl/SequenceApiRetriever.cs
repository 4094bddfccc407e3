/*
 * Fetches recorded-sequence segments for a timeline from the server's command API and passes them
 * to the retriever base class as UTC sequences. The retriever bundles pending queries for one
 * source into a sorted list and wraps them in an operation. The operation covers the span from the
 * first query's begin to the last query's end and first asks for up to half the result cap on each
 * side of that span's middle. When either side fills its half, the rest of the span toward that
 * edge is fetched in one direction, repeating while batches come back full, with an iteration
 * counter bounding the work. For the completed-retrieval sequence type, the returned entries are
 * turned into the gaps between them before they are posted.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Common.API;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.TimelineControl
{
    internal class SequenceApiRetriever : SequenceRetrieverBase
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Hands the server id, the background thread name and the configured maximum number of
        /// concurrent queries to the base retriever.
        /// </summary>
        public SequenceApiRetriever([NotNull] IControllerManager controllerManager, Guid serverId)
            : base(serverId, "Sequence source API retriever background thread", ClientApplicationConfiguration.Timeline_MaxConcurrentQueries)
        {
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Reports the bundled, sorted list out as selectedQueries and also gives that same list to
        /// the new operation. The operation then runs one server query series that covers every
        /// query in the bundle.
        /// </summary>
        protected override RetrieverOperation CreateRetrieverOperation(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, out IEnumerable<SourceQuery> selectedQueries)
        {
            var sortedList = BundleQueriesSingleSource(selectedQuery, availableQueryList, ClientApplicationConfiguration.Timeline_TimeSpanOptimizationHint);

            selectedQueries = sortedList;

            return new SequenceApiOperation(_controllerManager, sortedList, ClientApplicationConfiguration.Timeline_MaxResultCount);
        }

        protected class SequenceApiOperation : RetrieverOperation
        {
            [NotNull]
            private readonly IControllerManager _controllerManager;

            /// <summary>
            /// Used as the full cap for one-directional queries and halved for the center query.
            /// For example, 1000 allows 1000 entries to one side, or 500 on each side of the
            /// middle.
            /// </summary>
            private int _maxResultCount;

            // Prevent infinite loop if some unknown bug triggers a very long loop. The value aim for being higher than any expected number of segments given the max
            // result count of around 1000, or 2000 that is near impossible to be hit in a video scenario.
            private int _retrievalIterations = 0;
            private const short MAX_RETRIEVAL_OPERATIONS = 1000;

            // this implementation uses 3 retrieval operations, one towards each direction, and one inward the middle.
            // This operation requires that the query interval is balanced around the middle time.
            // When the middle of the retrieved result doesn't exceed half the max result count before and after, the operation
            // is considered complete.
            // Otherwise the remaining parts of the interval are retrieved outwards from the retrieved set,
            // to confirm or expand the set of segments to cover the entire interval.
            public SequenceApiOperation([NotNull] IControllerManager controllerManager, ISortedEnumerable<SourceQuery> sortedQueries, int maxResultCount) : base(sortedQueries)
            {
                // Rejects a missing controller manager when the operation is built, rather than on
                // its first server call.
                controllerManager.NullCheck(nameof(controllerManager));
                _controllerManager = controllerManager;
                _maxResultCount = maxResultCount;
            }

            protected override void OnExecute()
            {
                // The queries are sorted, so the first query's begin and the last query's end
                // bound the whole bundle.
                var interval = new TimeInterval(((TimeInterval)Queries.First()).BeginTime, ((TimeInterval)Queries.Last()).EndTime);
                interval.ToUniversalTime();

                // Every query in the bundle shares one source, so the first query's source stands
                // for all of them.
                SourceQuery source = Queries.First();
                RetrieveEntries(source.Source, interval, QueryDirection.OutwardFromCenter);
            }

            private void RetrieveEntries(ISequenceSource source, TimeInterval queryInterval, QueryDirection queryDirection)
            {
                // The counter is post-incremented and belongs to the whole operation, not to one
                // branch. Calls 1 through 1001 proceed, and every call after that returns without
                // querying, which ends the recursion.
                if (_retrievalIterations++ > MAX_RETRIEVAL_OPERATIONS)
                {
                    return;
                }

                DateTime centerTime;
                TimeSpan maxTimeBefore;
                TimeSpan maxTimeAfter;

                int countLimitBefore;
                int countLimitAfter;

                // Outward queries center on the middle of the interval and split both time and
                // count evenly. With a 2-hour interval and a cap of 1000, that is 1 hour and 500
                // entries on each side. A one-directional query anchors at an interval edge and
                // spends the whole span and the whole cap on one side.
                switch (queryDirection)
                {
                    case QueryDirection.OutwardFromCenter:
                        centerTime = queryInterval.MiddleTime;
                        maxTimeBefore = queryInterval.Radius;
                        maxTimeAfter = queryInterval.Radius;

                        countLimitBefore = _maxResultCount / 2;
                        countLimitAfter = _maxResultCount / 2;
                        break;
                    case QueryDirection.LeftToRight:
                        centerTime = queryInterval.BeginTime;
                        maxTimeBefore = TimeSpan.FromMilliseconds(0);
                        maxTimeAfter = queryInterval.TimeSpan;

                        countLimitBefore = 0;
                        countLimitAfter = _maxResultCount;
                        break;
                    case QueryDirection.RightToLeft:
                        centerTime = queryInterval.EndTime;
                        maxTimeBefore = queryInterval.TimeSpan;
                        maxTimeAfter = TimeSpan.FromMilliseconds(0);

                        countLimitBefore = _maxResultCount;
                        countLimitAfter = 0;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(queryDirection));
                }

                // Blocks until the server answers, using the operation's cancellation token.
                var result = _controllerManager.ServerCommandController.SequencesGetAroundWithSpan(source.SourceId, source.InformationId, centerTime, maxTimeBefore, countLimitBefore, maxTimeAfter, countLimitAfter, false, CancellationToken);

                // For this sequence type the server's entries are inverted into the gaps between
                // them before counting and posting, so the rest of the method handles gaps as
                // segments.
                if (source.InformationId == Integration::VideoOS.Common.Integration.CommandApiIDs.SequenceTypeGuids.CompletedRetrieval)
                {
                    result = InvertEntries(result, centerTime, maxTimeBefore, maxTimeAfter);
                }

                bool allRecordingCompleted;
                int countLeft = 0, countRight = 0;

                // The completeness test depends on direction: an outward result is judged per side
                // of the middle, and a one-directional result is judged by its total count.
                switch (queryDirection)
                {
                    case QueryDirection.OutwardFromCenter:
                        allRecordingCompleted = IsCenterCompleted(result, queryInterval, out countLeft, out countRight);
                        break;
                    case QueryDirection.LeftToRight:
                    case QueryDirection.RightToLeft:
                        allRecordingCompleted = IsLeftOrRightCompleted(result);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(queryDirection));
                }

                // Each batch is posted before any follow-up query runs. The completeness flag is
                // passed through to FlushSequences.
                PostRetrievedEntries(result, allRecordingCompleted);

                // Each branch may call RetrieveEntries again on the part of the interval not yet
                // covered. This recursion is bounded only by a non-full result or the iteration
                // counter.
                switch (queryDirection)
                {
                    case QueryDirection.LeftToRight:
                        EnsureCompletedToRight(source, queryInterval, result);
                        break;
                    case QueryDirection.RightToLeft:
                        EnsureCompletedToLeft(source, queryInterval, result);
                        break;
                    case QueryDirection.OutwardFromCenter:
                        EnsureCompletedFromCenter(source, queryInterval, result, countLeft, countRight);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(queryDirection));
                }
            }

            /// <summary>
            /// A result below the cap means the server had no more entries in range. A result
            /// exactly at the cap counts as possibly truncated.
            /// </summary>
            private bool IsLeftOrRightCompleted(ISequenceEntry[] retrievedEntries)
            {
                return retrievedEntries.Length < _maxResultCount;
            }

            /// <summary>
            /// Finds, by halving the unresolved index range, how many entries begin at or before
            /// the middle (countLeft) and how many end at or after it (countRight). An entry
            /// spanning the middle counts on both sides. Each pass raises countLeft or countRight,
            /// because an entry that begins after the middle also ends after it, so the loop ends.
            /// An empty array leaves both counts at 0.
            /// </summary>
            private bool IsCenterCompleted(ISequenceEntry[] retrievedEntries, TimeInterval queryInterval, out int countLeft, out int countRight)
            {
                countLeft = 0;
                countRight = 0;

                while (countLeft + countRight < retrievedEntries.Length)
                {
                    // For example, with entries [0,1], [2,4], [5,6], [7,8] and middle 3: mid 2
                    // begins after 3, so countRight becomes 2. Then mid 1 spans 3, so countLeft
                    // becomes 2 and countRight becomes 3, and the loop stops.
                    int mid = (countLeft + retrievedEntries.Length - countRight) / 2;

                    if (retrievedEntries[mid].TimeBegin <= queryInterval.MiddleTime)
                    {
                        countLeft = mid + 1;
                    }

                    if (retrievedEntries[mid].TimeEnd >= queryInterval.MiddleTime)
                    {
                        countRight = retrievedEntries.Length - mid;
                    }
                }

                // The result is complete only when both sides stay strictly under half the cap.
                // With a cap of 1000, 499 entries on a side passes and 500 does not.
                var maxResultCountHalfCount = _maxResultCount / 2;
                return countLeft < maxResultCountHalfCount && countRight < maxResultCountHalfCount;
            }

            private enum QueryDirection
            {
                LeftToRight,
                RightToLeft,
                OutwardFromCenter
            }

            /// <summary>
            /// Continues rightward from one minute after the last entry's end to the interval's
            /// end, but only when the last batch filled the cap.
            /// </summary>
            private void EnsureCompletedToRight(ISequenceSource source, TimeInterval queryInterval, ISequenceEntry[] retrievedEntries)
            {
                if (!IsLeftOrRightCompleted(retrievedEntries))
                {
                    TimeInterval leftToRight = new TimeInterval(retrievedEntries.Last().TimeEnd.AddMinutes(1.0), queryInterval.EndTime);
                    RetrieveEntries(source, leftToRight, QueryDirection.LeftToRight);
                }
            }

            /// <summary>
            /// Mirror of the rightward case: it continues leftward from the interval's begin to one
            /// minute before the first entry's begin.
            /// </summary>
            private void EnsureCompletedToLeft(ISequenceSource source, TimeInterval queryInterval, ISequenceEntry[] retrievedEntries)
            {
                if (!IsLeftOrRightCompleted(retrievedEntries))
                {
                    TimeInterval rightToLeft = new TimeInterval(queryInterval.BeginTime, retrievedEntries.First().TimeBegin.AddMinutes(-1.0));
                    RetrieveEntries(source, rightToLeft, QueryDirection.RightToLeft);
                }
            }

            /// <summary>
            /// Each side of the middle that reached half the cap gets its own follow-up query, so
            /// both sides may be expanded. These intervals stop exactly at the outer entry's edge,
            /// with no one-minute offset.
            /// </summary>
            private void EnsureCompletedFromCenter(ISequenceSource source, TimeInterval queryInterval, ISequenceEntry[] retrievedEntries, int countLeft, int countRight)
            {
                if (countLeft >= _maxResultCount / 2)
                {
                    TimeInterval interval = new TimeInterval(queryInterval.BeginTime, retrievedEntries.First().TimeBegin);
                    RetrieveEntries(source, interval, QueryDirection.RightToLeft);
                }

                if (countRight >= _maxResultCount / 2)
                {
                    TimeInterval interval = new TimeInterval(retrievedEntries.Last().TimeEnd, queryInterval.EndTime);
                    RetrieveEntries(source, interval, QueryDirection.LeftToRight);
                }
            }

            /// <summary>
            /// Times are converted to UTC before they are added, to match the UTC query interval.
            /// </summary>
            private void PostRetrievedEntries(ISequenceEntry[] retrievedEntries, bool clearCache)
            {
                foreach (var sequenceEntry in retrievedEntries)
                {
                    AddSequence(new Sequence() { BeginTime = sequenceEntry.TimeBegin.ToUniversalTime(), EndTime = sequenceEntry.TimeEnd.ToUniversalTime() });
                }

                FlushSequences(clearCache);
            }

            /// <summary>
            /// Returns null for a null input. For an empty result it returns one gap covering the
            /// whole queried span. For example, with center 12:00, one hour before and one hour
            /// after, the entries [11:10–11:20] and [11:40–12:30] become the gaps [11:00–11:10],
            /// [11:20–11:40] and [12:30–13:00].
            /// </summary>
            private static ISequenceEntry[] InvertEntries(ISequenceEntry[] retrievedEntries, DateTime centerTime, TimeSpan maxTimeBefore, TimeSpan maxTimeAfter)
            {
                // Convert the N retrieved entries to a set of N+1 entries describing the gaps between them instead of describing presence of content.
                // The set includes one "fringe" entry each to cover a time span up till <maxTimeBefore> before the "center" time and up till <maxTimeAfter> after the center time.

                // It is expected that the set of <retrievedEntries> are ordered from earliest to latest time, and that there is no overlap between two entries.
                ISequenceEntry[] inverted = null;
                if (retrievedEntries != null && retrievedEntries.Length != 0)
                {
                    if (retrievedEntries.Length == 1)
                    {
                        var first = retrievedEntries[0];
                        // A single null entry leaves the result null.
                        if (first != null)
                        {
                            var leftGap = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry
                            {
                                TimeBegin = centerTime - maxTimeBefore,
                                TimeEnd = first.TimeBegin
                            };
                            var rightGap = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry
                            {
                                TimeBegin = first.TimeEnd,
                                TimeEnd = centerTime + maxTimeAfter
                            };

                            inverted = new ISequenceEntry[] { leftGap, rightGap };
                        }
                    }
                    else
                    {
                        ISequenceEntry[] invertedList = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry[retrievedEntries.Length + 1];

                        for (int i = 0; i < retrievedEntries.Length; i++)
                        {
                            ISequenceEntry before = null;
                            if (i > 0)
                            {
                                before = retrievedEntries[i - 1];
                            }

                            ISequenceEntry current = retrievedEntries[i];
                            ISequenceEntry sequenceEntry = null;
                            // A null entry leaves its slot null. The next entry's gap then starts
                            // at the left fringe, because its predecessor is null.
                            if (current != null)
                            {
                                sequenceEntry = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry();
                                if (before != null)
                                {
                                    sequenceEntry.TimeBegin = before.TimeEnd;
                                }
                                else
                                {
                                    sequenceEntry.TimeBegin = centerTime - maxTimeBefore;
                                }

                                sequenceEntry.TimeEnd = current.TimeBegin;
                            }

                            invertedList[i] = sequenceEntry;
                        }

                        // Add fringe toward the end of the span after the center time
                        var gapRightEntry = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry();
                        // The trailing fringe is always appended. Its times are set only when the
                        // last entry is non-null.
                        ISequenceEntry last = retrievedEntries[retrievedEntries.Length - 1];
                        if (last != null)
                        {
                            gapRightEntry.TimeBegin = last.TimeEnd;
                            gapRightEntry.TimeEnd = centerTime + maxTimeAfter;
                        }
                        invertedList[invertedList.Length - 1] = gapRightEntry;

                        inverted = invertedList;
                    }
                }
                else if (retrievedEntries != null && retrievedEntries.Length == 0)
                {
                    var gap = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry
                    {
                        TimeBegin = centerTime - maxTimeBefore,
                        TimeEnd = centerTime + maxTimeAfter
                    };
                    inverted = new ISequenceEntry[] { gap };
                }
                return inverted;
            }
        }
    }
}
