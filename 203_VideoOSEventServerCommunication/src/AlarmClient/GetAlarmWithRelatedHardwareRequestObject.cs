/*
 * Request that carries an alarm search: a request id for the base class, a maximum result count
 * and an array of search criteria.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    public class GetAlarmWithRelatedHardwareRequestObject : RequestObject
    {
        public int MaxCount { get; }

        public AlarmSearchCriteria[] Filter { get; }

        public GetAlarmWithRelatedHardwareRequestObject(int requestId, int maxCount, AlarmSearchCriteria[] filter) : base(requestId)
        {
            MaxCount = maxCount;
            Filter = filter;
        }
    }
}
