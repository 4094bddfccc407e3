/*
 * Change record saying recordings for an Id changed within a start and end time, always tagged
 * Action.Updated. AllServiceChannelData stores these in its RecordingsChanges list.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RecordingsChangedData : BaseChangedData
    {
        private DateTime _startTime;
        private DateTime _endTime;

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
        }

        public RecordingsChangedData(Guid id, DateTime startTime, DateTime endTime)
            : base(id, Action.Updated)
        {
            _startTime = startTime;
            _endTime = endTime;
        }

    }
}
