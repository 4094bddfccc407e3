/*
 * Reports an update to an edge job for the item with the given id, with the job's start and end
 * time; Action is always Updated, ParentId is Guid.Empty, and the times are stored unchecked.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class EdgeJobUpdatedData : BaseChangedData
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

        public EdgeJobUpdatedData(Guid id, DateTime startTime, DateTime endTime)
            : base(id, Action.Updated)
        {
            _startTime = startTime;
            _endTime = endTime;
        }
    }
}
