/*
 * Turns server timeline bitmaps into recorded-time sequences for the timeline control.
 * CreateRetrieverOperation bundles the selected query with compatible queued ones and hands the
 * bundle to a TimelineApiOperation. When that operation runs, it merges the bundle into one time
 * span and a set of distinct InformationIds, and asks the server for one-minute slots over that
 * whole span in a single call. Each returned row of '1'/'0' characters is converted into begin/end
 * sequences in UTC. The sequences are then added and flushed per DeviceId and Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Proxy;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.TimelineControl
{
    internal class TimelineApiRetriever : SequenceRetrieverBase, IConfigReader
    {
        private IControllerManager _controllerManager;

        public TimelineApiRetriever(IControllerManager controllerManager, Guid serverId)
            : base(serverId, "Timeline API retriever background thread")
        {
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// The sorted bundle is both handed back through selectedQueries and given to the
        /// operation, so the caller sees exactly the queries the operation will answer; the
        /// sequenceSourcesToUse output is not used here.
        /// </summary>
        protected override RetrieverOperation CreateRetrieverOperation(SourceQuery selectedQuery, IEnumerable<SourceQuery> availableQueryList, out IEnumerable<SourceQuery> selectedQueries)
        {
            List<ISequenceSource> sequenceSourcesToUse;
            var sortedQueries = BundleQueriesMultipleSources(selectedQuery, availableQueryList, TimeSpanOptimizationHint, includeSameGuid: true, sequenceSourcesToUse: out sequenceSourcesToUse);
            selectedQueries = sortedQueries;
            return new TimelineApiOperation(_controllerManager, sortedQueries);
        }

        /// <summary>
        /// Returns a two-hour span for the key "TimeSpanOptimizationHint" and null for any other
        /// key.
        /// </summary>
        object IConfigReader.GetConfig(string configKey)
        {
            switch (configKey)
            {
                case "TimeSpanOptimizationHint":
                    return TimeSpan.FromHours(2);
                default: return null;
            }
        }

        #region Inner Classes

        protected class TimelineApiOperation : RetrieverOperation
        {
            private IControllerManager _controllerManager;
            /// <summary>
            /// The slot length sent to the server; the parsing in OnExecute adds whole minutes per
            /// slot, so the two must stay in step.
            /// </summary>
            private readonly TimeSpan _oneMinute = TimeSpan.FromMinutes(1);

            public TimelineApiOperation(IControllerManager controllerManager, ISortedEnumerable<SourceQuery> queries)
                : base(queries)
            {
                _controllerManager = controllerManager;
            }

            /// <summary>
            /// Starts from MaxValue/MinValue so the first query always replaces both bounds, and
            /// collects each InformationId once. With no queries the bounds stay inverted;
            /// OnExecute never reaches that case because its First() call throws first.
            /// </summary>
            protected static void GetSourceInformation(ISortedEnumerable<SourceQuery> queries, out DateTime firstBeginTime, out DateTime lastEndTime, out Guid[] informationIds)
            {
                var informationIdsList = new List<Guid>();
                firstBeginTime = DateTime.MaxValue;
                lastEndTime = DateTime.MinValue;
                foreach (var query in queries)
                {
                    if (query.BeginTime < firstBeginTime)
                        firstBeginTime = query.BeginTime;
                    if (query.EndTime > lastEndTime)
                        lastEndTime = query.EndTime;
                    if (!informationIdsList.Contains(query.Source.InformationId))
                        informationIdsList.Add(query.Source.InformationId);
                }

                informationIds = informationIdsList.ToArray();
            }

            protected override void OnExecute()
            {
                // Only the first query's SourceId is sent, so the request is keyed on that one
                // source together with every distinct InformationId in the bundle.
                var firstQuery = Queries.First();
                DateTime firstBeginTime;
                DateTime lastEndTime;
                Guid[] informationIds;
                GetSourceInformation(Queries, out firstBeginTime, out lastEndTime, out informationIds);
                var totalTimeInterval = new TimeInterval(firstBeginTime, lastEndTime);

                // The slot count is the span in minutes rounded up. For example, queries covering
                // 10:00–11:30 and 10:30–12:15 give the span 10:00–12:15 and 135 one-minute slots.
                // Exceptions are not handled by the call and reach the caller.
                var response = _controllerManager.ServerCommandController.TimeLineInformationGet(firstQuery.Source.SourceId, informationIds, totalTimeInterval.BeginTime.ToUniversalTime(), _oneMinute, (int)Math.Ceiling(totalTimeInterval.TimeSpan.TotalMinutes), handleExceptions: false, resultInLocalTime: true);

                foreach (var timeLineInformationData in response)
                {
                    SortedList<DateTime, Sequence> localSortedSequences = new SortedList<DateTime, Sequence>();
                    Sequence currentSequence = null;
                    // Each character is one minute from the row's BeginTime. For Data "0110"
                    // starting at 10:00, a sequence opens at i=1 (10:01) and closes at the '0' at
                    // i=3 (10:03).
                    for (int i = 0; i < timeLineInformationData.Count; i++)
                    {
                        if ((timeLineInformationData.Data[i] == '1') && (currentSequence == null))
                            currentSequence = new Sequence { BeginTime = timeLineInformationData.BeginTime.ToUniversalTime() + new TimeSpan(0, i, 0) };
                        if ((timeLineInformationData.Data[i] == '0') && (currentSequence != null))
                        {
                            currentSequence.EndTime = timeLineInformationData.BeginTime.ToUniversalTime() + new TimeSpan(0, i, 0);
                            // Begin times strictly increase within one row, so the SortedList
                            // never receives a duplicate key.
                            localSortedSequences.Add(currentSequence.BeginTime.ToUniversalTime(), currentSequence);
                            currentSequence = null;
                        }
                    }

                    // A run still open at the end of the row is closed at Count minutes plus one
                    // second after the row start. For example, "0011" from 10:00 yields
                    // 10:02–10:04:01.
                    if (currentSequence != null)
                    {
                        currentSequence.EndTime = timeLineInformationData.BeginTime.ToUniversalTime() + new TimeSpan(0, timeLineInformationData.Count, 1);
                        localSortedSequences.Add(currentSequence.BeginTime.ToUniversalTime(), currentSequence);
                    }

                    AddSortedSequences(localSortedSequences.ToSortedEnumerable());
                    // Each response row is flushed on its own, so sequences from different devices
                    // or types never mix in one flush.
                    FlushSequences(timeLineInformationData.DeviceId, timeLineInformationData.Type, true);
                }
            }
        }

        #endregion
    }
}
