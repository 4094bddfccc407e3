/*
 * Loads recording sequences from the server around, from, or next to a point in time. All three
 * public queries go through one around-with-span call. That call clamps the center time into the
 * filter's UTC window and limits each side's span to 365 days and to the distance from the center
 * to the window edge. It then asks the server for recording-with-trigger sequences. A one-sided
 * query gives the other side a zero span and a zero count, and each returned sequence is wrapped
 * with UTC times.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.API;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.UI.Common.Data.SequenceRetriever;
using CommandApiIDs = Integration::VideoOS.Common.Integration.CommandApiIDs;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class RecordingSequenceLoader : ISequenceLoader
    {
        private ISequenceEntry[] SequencesGetAroundWithSpan(Guid endPointId, ISequenceLoaderFilter filter, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Throws InvalidCastException for any filter other than RecordingLoaderFilter.
            RecordingLoaderFilter loaderFilter = (RecordingLoaderFilter)filter;

            centerTime = AdjustCenterTime(centerTime, loaderFilter.MinTime.ToUniversalTime(), loaderFilter.MaxTime.ToUniversalTime());
            // Both limits are measured from the clamped center, so a center pulled up to MinTime
            // gets a zero backward span.
            maxTimeBefore = AdjustMinTimeLimit(maxTimeBefore, loaderFilter.MinTime.ToUniversalTime(), centerTime);
            maxTimeAfter = AdjustMaxTimeLimit(maxTimeAfter, loaderFilter.MaxTime.ToUniversalTime(), centerTime);

            VideoOS.Shared.ServerAPI.Interface.ISequenceEntry[] entries = Application.ControllerManager.ServerCommandController.SequencesGetAroundWithSpan(endPointId, CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence,
                                                        centerTime.ToUniversalTime(), maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, false, CancellationToken.None);

            List<ISequenceEntry> sequenceEntryList = new List<ISequenceEntry>();
            foreach (VideoOS.Shared.ServerAPI.Interface.ISequenceEntry entry in entries)
            {
                RecordingEntry recordingEntry = new RecordingEntry(entry, endPointId);
                DateTime timeBegin = entry.TimeBegin.ToUniversalTime();
                DateTime timeTrigged = entry.TimeTrigged.ToUniversalTime();
                DateTime timeEnd = entry.TimeEnd.ToUniversalTime();
                // A trigger time outside begin..end is replaced by the begin time, so the trigger
                // always lies within the entry's span.
                if (timeTrigged < timeBegin || timeTrigged > timeEnd)
                {
                    timeTrigged = timeBegin;
                }
                VideoOS.UI.Common.Data.SequenceRetriever.SequenceEntry sequenceEntry = new VideoOS.UI.Common.Data.SequenceRetriever.SequenceEntry(endPointId, timeBegin, timeTrigged, timeEnd, recordingEntry);
                sequenceEntryList.Add(sequenceEntry);
            }
            return sequenceEntryList.ToArray();
        }

        public ISequenceEntry[] SequencesGetAroundTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime centerTime, TimeSpan timeLimit, int countLimit)
        {
            // Uses the same span and count on both sides of the center.
            return SequencesGetAroundWithSpan(endPointId, filter, centerTime, timeLimit, countLimit, timeLimit, countLimit);
        }

        public ISequenceEntry[] SequencesGetFromTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime time, TimeSpan timeLimit, int countLimit)
        {
            // Only a strictly positive limit searches forward; a zero or negative limit searches
            // backward with the negated span.
            if (timeLimit.Ticks > 0)
            {
                return SequencesGetAroundWithSpan(endPointId, filter, time, TimeSpan.Zero, 0, timeLimit, countLimit);
            }
            //timeLimit negative
            return SequencesGetAroundWithSpan(endPointId, filter, time, timeLimit.Negate(), countLimit, TimeSpan.Zero, 0);
        }

        public ISequenceEntry[] SequencesGetFromSequence(Guid endPointId, ISequenceLoaderFilter filter, ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit)
        {
            if (timeLimit.Ticks > 0)
            {
                // Starts one tick past the entry's end when going forward, or one tick before its
                // begin when going backward, so the search starts outside fromEntry's span.
                return SequencesGetAroundWithSpan(endPointId, filter, fromEntry.TimeEnd.AddTicks(1), TimeSpan.Zero, 0, timeLimit, countLimit);
            }
            // timeLimit negative
            return SequencesGetAroundWithSpan(endPointId, filter, fromEntry.TimeBegin.AddTicks(-1), timeLimit.Negate(), countLimit, TimeSpan.Zero, 0);
        }

        /// <summary>
        /// Caps the backward span at 365 days, then at the distance from minTime to centerTime.
        /// Example: center 12:00, minTime 11:30 and a requested 2h give 30 minutes; a center at or
        /// before minTime gives zero.
        /// </summary>
        private static TimeSpan AdjustMinTimeLimit(TimeSpan maxTimeBefore, DateTime minTime, DateTime centerTime)
        {
            if (maxTimeBefore > TimeSpan.FromDays(365))
            {
                maxTimeBefore = TimeSpan.FromDays(365);
            }
            if (centerTime == minTime || minTime > centerTime)
            {
                return TimeSpan.Zero;
            }
            TimeSpan timeBefore = centerTime - minTime;
            timeBefore = timeBefore > maxTimeBefore ? maxTimeBefore : timeBefore;
            return timeBefore;
        }

        /// <summary>
        /// Mirrors AdjustMinTimeLimit for the forward side: a 365-day cap, then the distance from
        /// centerTime to maxTime, or zero when the center is at or past maxTime.
        /// </summary>
        private static TimeSpan AdjustMaxTimeLimit(TimeSpan maxTimeAfter, DateTime maxTime, DateTime centerTime)
        {
            if (maxTimeAfter > TimeSpan.FromDays(365))
            {
                maxTimeAfter = TimeSpan.FromDays(365);
            }
            if (centerTime == maxTime || maxTime < centerTime)
            {
                return TimeSpan.Zero;
            }
            TimeSpan timeAfter = maxTime - centerTime;
            timeAfter = timeAfter > maxTimeAfter ? maxTimeAfter : timeAfter;
            return timeAfter;
        }

        private static DateTime AdjustCenterTime(DateTime centerTime, DateTime minTime, DateTime maxTime)
        {
            if (centerTime < minTime)
            {
                return minTime;
            }
            if (centerTime > maxTime)
            {
                return maxTime;
            }
            return centerTime;
        }
    }
}
