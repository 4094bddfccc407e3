/*
 * Reports changed recordings for the item with the given id over a start and end time; Action is
 * always Updated and the times are stored as given, without checks.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RecordingsChangedData : BaseChangedData
    {
        private DateTime _startTime;
        public DateTime StartTime
        {
            get { return _startTime; }
        }

        private DateTime _endTime;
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
