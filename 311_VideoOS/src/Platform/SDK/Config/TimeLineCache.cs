/*
 * Turns per-minute timeline strings from a recorder into merged sequences around a requested time.
 * GetSequenceAtTimeMinutes empties the cache and then loops, asking the recorder for blocks
 * starting four hours before _cacheBegin and blocks starting at _cacheEnd while GetCacheBefore or
 * GetCacheAfter report too few sequences. The loop stops once neither side grows. MergeInfo
 * decodes each block and moves the bounds, AddSequence joins overlapping runs, and GetList picks
 * the final sequences from the windows before and after the time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.SDK.Config
{
    class TimeLineCache
    {
        /// <summary>
        /// Keyed by BeginTime. AddSequence keeps keys unique, which GetList needs when it copies
        /// them into a SortedList.
        /// </summary>
        private Dictionary<DateTime, Sequence> _cacheSequences = new Dictionary<DateTime, Sequence>();
        /// <summary>
        /// MaxValue and MinValue mark an empty cache. After fetching, these two fields hold the
        /// span the merged blocks cover.
        /// </summary>
        private DateTime _cacheBegin = DateTime.MaxValue;
        private DateTime _cacheEnd = DateTime.MinValue;
        private IRecorder _recorder;
        private Guid _deviceGuid;
        private Guid[] _timeLineTypes;
        /// <summary>
        /// Bit tested in each timeline character. It stays 0 for types other than the two below,
        /// and then MergeInfo never opens a sequence.
        /// </summary>
        private int _mask;

        internal TimeLineCache(IRecorder recorder, Guid deviceId, Guid type)
        {
            _recorder = recorder;
            _deviceGuid = deviceId;
            _timeLineTypes = new Guid[] { type };
            if (type == DataType.TimeLineInformationTypeGuids.ActivitiesDetected)
                _mask = 1;
            if (type == DataType.TimeLineInformationTypeGuids.RecordedDataAvailable)
                _mask = 1;
        }

        internal SequenceCollection GetSequenceAtTimeMinutes(DateTime timeReq, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter,
                                                            int maxCountAfter)
        {
            SequenceCollection result = new SequenceCollection();
            bool needsGap = false;
            DateTime time = new DateTime(timeReq.Ticks, DateTimeKind.Utc) - TimeSpan.FromSeconds(timeReq.Second); // Round down to first second of minute

            // Each call rebuilds from the recorder. With both bounds at the requested minute, the
            // first pass of each test below asks for data whenever the count is positive.
            _cacheSequences.Clear();

            _cacheBegin = time; // For now only way to get data is to refresh cache
            _cacheEnd = time;

            if (_cacheBegin == DateTime.MaxValue)
            {
                _cacheBegin = time;
                _cacheEnd = time;
            }

            // needsGap is cleared only when a merge moved _cacheBegin, or moved _cacheEnd with
            // non-empty data. A pass where the recorder returns null on both sides therefore ends
            // the loop.
            while (!needsGap)
            {
                needsGap = true;
                if (GetCacheBefore(time, minutesBefore, maxCountBefore) || time < _cacheBegin)
                {
                    // Example: with _cacheBegin at 12:00 this requests from 08:00, and MergeInfo
                    // then sets _cacheBegin to 08:00, so the next pass reaches further back.
                    DateTime fromReqBefore = _cacheBegin - TimeSpan.FromHours(4);
                    
                    TimeLineInformationCollection timelines = _recorder.GetTimeLineInformation(_deviceGuid, _timeLineTypes, fromReqBefore, 1*60, 4*60);
                    if (timelines != null)
                    {
                        DateTime previousBegin = _cacheBegin;
                        MergeInfo(timelines, fromReqBefore, true);
                        if (_cacheBegin != previousBegin)
                            needsGap = false;
                    }
                }
                // The after test starts one minute before the request, so a sequence ending in the
                // preceding minute still counts toward maxCountAfter.
                if (GetCacheAfter(time - TimeSpan.FromMinutes(1), minutesAfter, maxCountAfter) || time > _cacheEnd)
                {
                    DateTime fromReqAfter = _cacheEnd + TimeSpan.FromHours(4);
                    TimeLineInformationCollection timelines = _recorder.GetTimeLineInformation(_deviceGuid, _timeLineTypes, _cacheEnd, 1 * 60, 4 * 60);
                    if (timelines != null)
                    {
                        DateTime previousEnd = _cacheEnd;
                        MergeInfo(timelines, fromReqAfter, false);
                        // An empty first Data string counts as no progress even if _cacheEnd
                        // moved, so the after side stops keeping the loop alive once the recorder
                        // has nothing more.
                        if (timelines.Count > 0 && timelines[0].Data != "" && _cacheEnd != previousEnd)
                            needsGap = false;
                    }
                }
            }
            // The before window comes first, then the after window, each sorted by begin time.
            result.AddRange(GetList(time, minutesBefore, maxCountBefore, false));
            result.AddRange(GetList(time, minutesAfter, maxCountAfter, true));

            return result;
        }

        /// <summary>
        /// Reads each character of Data as one minute, starting at BeginTime. A set _mask bit opens
        /// or extends a sequence, and a clear bit closes it one second before that minute. A run
        /// still open at the end is closed the same way. Example: BeginTime 10:00 and Data "0110"
        /// give one sequence from 10:01:00 to 10:02:59.
        /// </summary>
        private void MergeInfo(TimeLineInformationCollection timelines, DateTime targetTime, bool before)
        {
            foreach (TimeLineInformation t in timelines)
            {
                // Entries for another device or type are logged and skipped and do not move either
                // bound.
                if (t.DeviceId != _deviceGuid || t.Type != _timeLineTypes[0])
                {
                    EnvironmentManager.Instance.Log(true, "GetTimeLine", "Server returned data from another source!");
                    continue;
                }
                DateTime time = t.BeginTime;
                Sequence sequence = null;
                for (int i = 0; i < t.Count; i++)
                {
                    // Evaluated as (character - '0') & _mask, because subtraction binds tighter
                    // than &.
                    if ((t.Data[i] - '0' & _mask) != 0)
                    {
                        if (sequence == null)
                            sequence = new Sequence(time, time, time);
                        else
                            sequence.EndTime = time;
                    }
                    else
                    {
                        if (sequence != null)
                        {
                            sequence.EndTime = time - TimeSpan.FromSeconds(1);
                            AddSequence(sequence);
                            sequence = null;
                        }
                    }
                    time += TimeSpan.FromMinutes(1);
                }
                if (sequence != null)
                {
                    sequence.EndTime = time - TimeSpan.FromSeconds(1);
                    AddSequence(sequence);
                }
                // The before side moves _cacheBegin to the requested start, not to the entry's
                // BeginTime.
                if (before)
                    _cacheBegin = targetTime;

                if (!before)
                {
                    // Interval is in microseconds (the collection fills it from
                    // Interval.MicroSeconds) and is cut to whole seconds before multiplying.
                    // Example: Count 240 with Interval 60,000,000 gives 240 × 60 s, so _cacheEnd
                    // is BeginTime plus four hours.
                    DateTime cacheEnd = t.BeginTime + TimeSpan.FromSeconds(t.Count * (t.Interval / 1000000));
                    _cacheEnd = cacheEnd;
                }
            }
        }

        /// <summary>
        /// Joins the new sequence to the first cached one it touches, treating gaps of up to one
        /// second as touching. A cached one that starts no later and reaches the new start gets its
        /// end extended. One that starts by the new end and ends no later gets its start moved
        /// back. Otherwise the sequence is stored under its BeginTime, and a repeated key is
        /// dropped with a trace.
        /// </summary>
        private void AddSequence(Sequence sequence)
        {
            DateTime maxBefore = sequence.BeginTime - TimeSpan.FromSeconds(1);
            DateTime maxAfter = sequence.EndTime + TimeSpan.FromSeconds(1);
            foreach (Sequence seq in _cacheSequences.Values)
            {
                if (seq.BeginTime <= sequence.BeginTime && maxBefore <= seq.EndTime)
                {
                    if (seq.EndTime < sequence.EndTime)
                        seq.EndTime = sequence.EndTime;
                    return;
                }
                if (seq.BeginTime <= maxAfter && sequence.EndTime <= seq.EndTime)
                {
                    if (sequence.BeginTime < seq.BeginTime)
                    {
                        // Re-keyed because the key is BeginTime. The enumeration over the changed
                        // dictionary is not resumed, since the method returns straight after.
                        _cacheSequences.Remove(seq.BeginTime);
                        seq.BeginTime = sequence.BeginTime;
                        _cacheSequences.Add(seq.BeginTime, seq);
                    }
                    return;
                }
            }
            if (_cacheSequences.ContainsKey(sequence.BeginTime))
            {
                Trace.WriteLine("Dup begin time:" + sequence.BeginTime.ToString());
                return;
            }
            _cacheSequences.Add(sequence.BeginTime, sequence);
        }

        /// <summary>
        /// Returns false as soon as the cache already starts before time - minutes. Otherwise
        /// returns true while fewer than count sequences overlap the window from time - minutes to
        /// time.
        /// </summary>
        private bool GetCacheBefore(DateTime time, TimeSpan minutes, int count)
        {
            DateTime beforeTime = time - minutes;
            if (beforeTime > _cacheBegin)
                return false;

            int countFound = 0;
            foreach (Sequence seq in _cacheSequences.Values)
            {
                if (seq.BeginTime <= time && seq.EndTime >= beforeTime)
                    countFound++;

                if (countFound >= count)
                    break;
            }

            return countFound < count;
        }

        /// <summary>
        /// Mirror of GetCacheBefore. Returns false once _cacheEnd lies past time + minutes;
        /// otherwise returns true while fewer than count sequences overlap time to time + minutes.
        /// </summary>
        private bool GetCacheAfter(DateTime time, TimeSpan minutes, int count)
        {
            DateTime afterTime = time + minutes;
            if (afterTime < _cacheEnd)
                return false;

            int countFound = 0;
            foreach (Sequence seq in _cacheSequences.Values)
            {
                if (seq.BeginTime <= afterTime && seq.EndTime >= time)
                    countFound++;

                if (countFound >= count)
                    break;
            }

            return countFound < count;
        }

        /// <summary>
        /// The window is time - minutes to time for the before side, or time to time + minutes for
        /// the after side. When more than count sequences overlap, the before side keeps the last
        /// count by begin time and the after side the first count. Example: five matches and count
        /// 2 keep indexes 3 and 4 before, or 0 and 1 after.
        /// </summary>
        private List<Sequence> GetList(DateTime time, TimeSpan minutes, int count, bool takeFirst)
        {
            DateTime minTime = takeFirst ? time : time - minutes;
            DateTime maxTime = minTime + minutes;
            SortedList<DateTime, Sequence> list = new SortedList<DateTime, Sequence>();
            foreach (Sequence seq in _cacheSequences.Values)
            {
                if (seq.BeginTime <= maxTime && seq.EndTime >= minTime)
                    list.Add(seq.BeginTime, seq);
            }

            if (list.Count > count)
            {
                Sequence[] seqArray = new Sequence[count];
                int i = takeFirst ? 0 : list.Count - count;
                int j = 0;
                for (; i < (takeFirst ? 0 : list.Count - count) + count; i++)
                {
                    seqArray[j++] = list.Values[i];
                }

                return new List<Sequence>(seqArray);
            }
            else
                return new List<Sequence>(list.Values);
        }
    }
}
