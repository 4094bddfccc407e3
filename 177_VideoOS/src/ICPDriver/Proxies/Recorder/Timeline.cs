/*
 * Finds recorded sequences around a point in time, using per-minute timeline data fetched from a
 * recorder service. GetSequenceAtTimeMinutes clears the cache, then extends it backward and
 * forward in four-hour blocks through GetTimeLineInformation until GetCacheBefore and
 * GetCacheAfter report enough coverage. MergeInfo turns each block's minute flags into Sequence
 * ranges, and AddSequence joins touching or overlapping ranges in a dictionary keyed by begin
 * time. GetList then picks the sequences in the windows before and after the centre. _cacheBegin
 * and _cacheEnd mark the span fetched so far and are shared by all these steps.
 */
namespace VideoOS.ICPDriver.Proxies.Recorder {
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Timers;

    internal class TimelineUtil
    {
        #region Private fields

        private Guid _deviceGuid;
        private Guid[] _timeLineTypes;

        /// <summary>
        /// Keyed by each sequence's BeginTime; AddSequence re-keys an entry whenever it moves that
        /// entry's begin time earlier.
        /// </summary>
        private Dictionary<DateTime, Sequence> _cacheSequences = new Dictionary<DateTime, Sequence>();
        /// <summary>
        /// Start and end of the span fetched so far; these MaxValue/MinValue starting values are
        /// replaced at the start of every lookup.
        /// </summary>
        private DateTime _cacheBegin = DateTime.MaxValue;
        private DateTime _cacheEnd = DateTime.MinValue;

        /// <summary>
        /// Applied to a timeline character's digit value, so odd digits mean recording and even
        /// digits mean not recording.
        /// </summary>
        private const int _mask = 0x01; // equal status for Record on/off

        #endregion

        #region Constructor

        internal TimelineUtil(Guid deviceId, Guid type)
        {
            _deviceGuid = deviceId;
            _timeLineTypes = new Guid[] {type};
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns a list of [Sequence] at a point in time
        /// </summary>
        internal List<Sequence> GetSequenceAtTimeMinutes(RecorderCommandServiceWrapper recorderCommandService, DateTime timeReq, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter)
        {
            List<Sequence> sequenceList = new List<Sequence>();
            bool reran = false;
            
            // Seconds are removed but milliseconds are kept, and the kind is set to Utc without
            // converting the value: 10:15:42.300 becomes 10:15:00.300.
            DateTime timeCenter = new DateTime(timeReq.Ticks, DateTimeKind.Utc) - TimeSpan.FromSeconds(timeReq.Second);

            //clear cache
            _cacheSequences.Clear();
            // Every call starts from an empty cache centred on the request, so results never
            // depend on an earlier call.
            _cacheBegin = timeCenter;
            _cacheEnd = timeCenter;

            // Loops again only while the last pass fetched something; a side whose fetch returns
            // null stops driving further passes.
            while (!reran)
            {
                reran = true;

                //make sure the cache is filled
                if (GetCacheBefore(timeCenter, minutesBefore, maxCountBefore) || timeCenter < _cacheBegin)
                {
                    //get more before
                    DateTime targetTime = _cacheBegin - TimeSpan.FromHours(4);
                    // 240 one-minute entries cover exactly the four hours from targetTime up to
                    // the old _cacheBegin. Example: with centre 10:15 and 30 minutes before, 06:15
                    // to 10:15 is fetched. On the next pass 09:45 is after 06:15, so
                    // GetCacheBefore returns false.
                    TimeLineInformationData[] timelines = GetTimeLineInformation(recorderCommandService, _deviceGuid, _timeLineTypes, targetTime, 60, 240);

                    if (timelines != null)
                    {
                        MergeInfo(timelines, targetTime, true);
                        _cacheBegin = targetTime;
                        reran = false;
                    }
                }
                if (GetCacheAfter(timeCenter - TimeSpan.FromMinutes(1), minutesAfter, maxCountAfter) || timeCenter > _cacheEnd)
                {
                    //get more after
                    DateTime targetTime = _cacheEnd + TimeSpan.FromHours(4);
                    // Fetches forward from the current _cacheEnd, and MergeInfo then moves
                    // _cacheEnd to the block's computed end. Another pass follows only if the
                    // first returned timeline has data, so an empty reply ends the forward search.
                    TimeLineInformationData[] timelines = GetTimeLineInformation(recorderCommandService, _deviceGuid, _timeLineTypes, _cacheEnd, 60, 240);

                    if (timelines != null)
                    {
                        MergeInfo(timelines, targetTime, false);
                        if (timelines.Length != 0 && !string.IsNullOrEmpty(timelines[0].Data))
                        {
                            reran = false;
                        }
                    }
                }
            }

            //return sequence list
            sequenceList.AddRange(GetList(timeCenter, minutesBefore, maxCountBefore, false));
            // A sequence that spans the centre matches both windows, so it can appear twice in the
            // result.
            sequenceList.AddRange(GetList(timeCenter, minutesAfter, maxCountAfter, true));

            return sequenceList;
        }

        #endregion

        #region Cache methods

        private static TimeLineInformationData[] GetTimeLineInformation(RecorderCommandServiceWrapper recorderCommandService, Guid deviceGuid, Guid[] types, DateTime beginTime, int interval, int maxCount)
        {
            // The interval is given in seconds and sent in microseconds, so 60 becomes 60,000,000.
            TimeDuration recInterval = new TimeDuration
                                           {
                                               MicroSeconds = interval*1000000
                                           };
            return recorderCommandService.TimeLineInformationGet(deviceGuid, types, beginTime, recInterval, maxCount);
        }

        /// <summary>
        /// Merges the time lines into the list
        /// </summary>        
        private void MergeInfo(TimeLineInformationData[] timelines, DateTime targetTime, bool before)
        {
            foreach (TimeLineInformationData timeline in timelines)
            {
                if (timeline.DeviceId != _deviceGuid && timeline.Type != _timeLineTypes[0])
                    continue;

                DateTime time = timeline.BeginTime;
                Sequence sequence = null;
                // Each character counts as one minute, matching the 60-second interval requested.
                // Example: from 10:00 with data 0110, a run opens at 10:01 and extends at 10:02,
                // and the 0 at 10:03 closes it with end 10:02:59.
                for(int i = 0; i < timeline.Count; i++)
                {
                    if (((timeline.Data[i] - '0') & _mask) != 0)
                    {
                        // enabled
                        if (sequence == null)
                            sequence = new Sequence(time, time);
                        else
                            sequence.EndTime = time;
                    }
                    else
                    {
                        // disabled
                        if (sequence != null)
                        {
                            // The end is set to the last second of the previous minute, since the
                            // current minute isn't recorded.
                            sequence.EndTime = time - TimeSpan.FromSeconds(1);
                            AddSequence(sequence);
                            sequence = null;
                        }
                    }

                    time += TimeSpan.FromMinutes(1);
                }

                // A run still open at the end of the data closes on the last second of its final
                // minute.
                if (sequence != null)
                {
                    sequence.EndTime = time - TimeSpan.FromSeconds(1);
                    AddSequence(sequence);
                }

                // assume all dates are filled in in returned array
                if (before)
                    _cacheBegin = targetTime;

                if (!before)
                {
                    // The block end is its begin plus count times the interval in seconds, so 240
                    // entries of 60 s end 14,400 s (four hours) after BeginTime.
                    DateTime endTime = timeline.BeginTime + TimeSpan.FromSeconds(timeline.Count*(timeline.Interval.MicroSeconds / 1000000));
                    _cacheEnd = endTime;
                }
            }
        }

        /// <summary>
        /// Merges the new sequence into at most one existing one and then stops. Widening by one
        /// second lets touching ranges merge, so an existing 10:00:00-10:02:59 and a new range
        /// starting at 10:03:00 become one. Because the method returns right after any change, the
        /// dictionary is never modified while its values are still being enumerated.
        /// </summary>
        private void AddSequence(Sequence sequence)
        {
            DateTime begin = sequence.BeginTime - TimeSpan.FromSeconds(1);
            DateTime end = sequence.EndTime + TimeSpan.FromSeconds(1);
            // check adjacent or overlap

            foreach (Sequence existing in _cacheSequences.Values)
            {
                // The existing range starts no later than the new one and reaches at least to one
                // second before the new start, so its end is extended if the new range ends later.
                if (existing.BeginTime <= sequence.BeginTime && begin <= existing.EndTime)
                {
                    // found sequence start before or same time as sequence
                    if (existing.EndTime < sequence.EndTime)
                    {
                        existing.EndTime = sequence.EndTime;
                    }
                    // else: existing contains sequence
                    return;  // done
                }

                // The existing range ends no earlier than the new one and starts at most one
                // second after the new end. Its begin is pulled earlier, and it is removed and
                // re-added so its key keeps matching BeginTime.
                if (existing.BeginTime <= end && sequence.EndTime <= existing.EndTime)
                {
                    // found sequence starting after
                    if (sequence.BeginTime < existing.BeginTime)
                    {
                        _cacheSequences.Remove(existing.BeginTime);
                        existing.BeginTime = sequence.BeginTime;
                        _cacheSequences.Add(existing.BeginTime, existing);
                    }
                    // else: existing contains sequence
                    return;  // done
                }
            }

            // Reached only when no existing sequence overlaps or touches the new one.
            if (!_cacheSequences.ContainsKey(sequence.BeginTime))
            {
                _cacheSequences.Add(sequence.BeginTime, sequence);
            }
        }

        /// <summary>
        /// Returns false when the cache already begins before time minus minutes, or when at least
        /// count cached sequences overlap that window; otherwise it returns true. A count of zero
        /// or less always yields false.
        /// </summary>
        private bool GetCacheBefore(DateTime time, TimeSpan minutes, int count)
        {
            // First check if cache can deliver all requested
            DateTime fromTime = time - minutes;
            if (fromTime > _cacheBegin)
                return false;

            int checkCount = 0;
            foreach (Sequence sequence in _cacheSequences.Values)
            {
                if (sequence.BeginTime <= time && sequence.EndTime >= fromTime)
                {
                    checkCount++;
                }

                if (checkCount >= count)
                    break;
            }

            return checkCount < count;
        }

        /// <summary>
        /// Mirror of GetCacheBefore for the window from time to time plus minutes, judged against
        /// _cacheEnd instead of _cacheBegin.
        /// </summary>
        private bool GetCacheAfter(DateTime time, TimeSpan minutes, int count)
        {
            // First check if cache can deliver all requested
            DateTime toTime = time + minutes;
            if (toTime < _cacheEnd)
                return false;

            int checkCount = 0;
            foreach (Sequence sequence in _cacheSequences.Values)
            {
                if (sequence.BeginTime <= toTime && sequence.EndTime >= time)
                {
                    checkCount++;
                }

                if (checkCount >= count)
                    break;
            }

            return checkCount < count;
        }

        /// <summary>
        /// With takeFirst true, the window runs from time to time plus minutes and the earliest
        /// count matches are kept. With false, it runs from time minus minutes to time and the
        /// latest are kept. Example: five matches with count 2 and takeFirst false gives start 3,
        /// returning sorted positions 3 and 4.
        /// </summary>
        private List<Sequence> GetList(DateTime time, TimeSpan minutes, int count, bool takeFirst)
        {
            DateTime fromTime = takeFirst ? time : time - minutes;
            DateTime toTime = fromTime + minutes;

            // Sorted by begin time so the earliest or latest cut below is chronological. Cache
            // keys are begin times, so no two sequences added here share a key.
            SortedList<DateTime, Sequence> requestedList = new SortedList<DateTime, Sequence>();
            foreach (Sequence sequence in _cacheSequences.Values)
            {
                if (sequence.BeginTime <= toTime && sequence.EndTime >= fromTime)
                {
                    requestedList.Add(sequence.BeginTime, sequence);
                }
            }

            if (requestedList.Count > count)
            {
                Sequence[] sequences = new Sequence[count];
                int start = takeFirst ? 0 : requestedList.Count - count;
                int cnt = 0;

                for (int i = start; i < start + count; i++)
                {
                    sequences[cnt++] = requestedList.Values[i];
                }

                return new List<Sequence>(sequences);    
            }

            return new List<Sequence>(requestedList.Values);
        }
        #endregion
    }

    /// <summary>
    /// Begin and end time for a sequence.
    /// </summary>
    public sealed class Sequence
    {
        #region Constructor

        /// <summary>
        /// Both bounds are inclusive; MergeInfo ends a run one second before the first unrecorded
        /// minute.
        /// </summary>
        internal Sequence(DateTime begin, DateTime end)
        {
            BeginTime = begin;
            EndTime = end;
        }
        #endregion

        #region Public calculated properties

        /// <summary>
        /// Start time (inclusive)
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// End time (inclusive).
        /// </summary> 
        public DateTime EndTime { get; set; }
        #endregion
    }
}
