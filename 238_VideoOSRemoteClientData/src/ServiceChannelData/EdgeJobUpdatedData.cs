/*
 * Change record for an edge job that is always tagged Action.Updated and carries a start and end
 * time; the constructor does not check their order.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class EdgeJobUpdatedData : BaseChangedData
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

        public EdgeJobUpdatedData(Guid id, DateTime startTime, DateTime endTime)
            : base(id, Action.Updated)
        {
            _startTime = startTime;
            _endTime = endTime;
        }
    }
}
