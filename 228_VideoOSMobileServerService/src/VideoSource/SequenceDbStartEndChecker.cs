/*
 * Asks a camera's sequence data source whether a time lies before its first or after its last
 * recording sequence, and fetches the sequences around a time. Init must be called before any
 * query and Close afterwards; Close drops the data source. CheckDbStartEnd compares the time a
 * playback asked for with the time it got, and only queries the database when the two differ by
 * more than a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SequenceDbStartEndChecker
    {
        private SequenceDataSource _dataSource;
        /// <summary>
        /// Lower bound for queries that reach back to the start of recorded time.
        /// </summary>
        private readonly DateTime _sequencesStart = new DateTime(1970, 1, 1);
        private readonly TimeSpan _minDiference = new TimeSpan(0, 0, 1);

        public SequenceDbStartEndChecker(Item item)
        {
            _dataSource = new SequenceDataSource(item);
        }

        public void Init()
        {
            _dataSource?.Init();
        }

        public void Close()
        {
            _dataSource?.Close();
            _dataSource = null;
        }

        public bool IsBeforeDb(DateTime utcTime)
        {
            bool result = false;
            // Searching forward from 1970 up to now for a single recording sequence returns the
            // oldest one.
            List<object> list = _dataSource.GetData(_sequencesStart, default(TimeSpan), 0, DateTime.UtcNow - _sequencesStart, 1,
                DataType.SequenceTypeGuids.RecordingSequence);
            if (list != null && list.Count > 0)
            {
                var seq = list[0] as SequenceData;
                if (seq != null)
                {
                    if (utcTime < seq.EventSequence.StartDateTime.ToUniversalTime())
                        result = true;
                }
            }

            return result;
        }

        public bool IsAfterDb(DateTime utcTime)
        {
            bool result = false;
            // Centred a year in the future and looking back as far as 1970 for a single recording
            // sequence, this query returns the newest one.
            List<object> list = _dataSource.GetData(DateTime.UtcNow.AddYears(1), DateTime.UtcNow - _sequencesStart, 1, default(TimeSpan), 0,
                DataType.SequenceTypeGuids.RecordingSequence);
            if (list != null && list.Count > 0)
            {
                var seq = list[0] as SequenceData;
                if (seq != null)
                {
                    if (utcTime > seq.EventSequence.EndDateTime.ToUniversalTime())
                        result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Example: requested 10:00:00 and received 10:00:05 gives a diff of 5 s, so only the start
        /// is checked; received 09:59:55 gives -5 s, so only the end is checked; a diff of exactly
        /// 1 s checks neither.
        /// </summary>
        public void CheckDbStartEnd(DateTime requestedTime, DateTime receivedTime, out bool dbStart, out bool dbEnd)
        {
            dbStart = dbEnd = false;
            TimeSpan diff = receivedTime - requestedTime;
            if (diff > _minDiference)
            {
                CheckDbStart(requestedTime, out dbStart);
                return;
            }
            if (diff < -_minDiference)
            {
                CheckDbEnd(requestedTime, out dbEnd);
            }
        }

        public void CheckDbStart(DateTime requestedTime, out bool dbStart)
        {
            dbStart = IsBeforeDb(requestedTime);
        }
        public void CheckDbEnd(DateTime requestedTime, out bool dbEnd)
        {
            dbEnd = IsAfterDb(requestedTime);
        }

        public IEnumerable<SequenceData> GetSequence(DateTime requestedTime, PlaybackParamsHelper.SeekType seekType)
        {
            IEnumerable<object> data = null;
            // Nearest looks back as far as 1970 for up to two sequences before the time, and
            // Forward looks ahead to an hour past now for up to two; any other seek type returns
            // null.
            switch (seekType)
            {
                case PlaybackParamsHelper.SeekType.Nearest:
                    data = _dataSource.GetData(requestedTime, requestedTime.Subtract(_sequencesStart), 2, TimeSpan.FromSeconds(0), 0);
                    break;
                case PlaybackParamsHelper.SeekType.Forward:
                    data = _dataSource.GetData(requestedTime, TimeSpan.FromSeconds(0), 0,
                        DateTime.UtcNow.Subtract(requestedTime).Add(TimeSpan.FromHours(1)), 2);
                    break;
            }

            return data?.Cast<SequenceData>();
        }

        public IEnumerable<SequenceData> GetPrevSequence(DateTime requestedTime)
        {
            return _dataSource.GetData(requestedTime, requestedTime.Subtract(_sequencesStart), 2, TimeSpan.FromSeconds(0), 0)
                .Cast<SequenceData>();
        }
    }
}
