/*
 * Wraps an alarm update snapshot as the result type that a fetch session returns from GetLines.
 */
using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    public class AlarmFetchUpdateData : FetchUpdateData
    {
        public AlarmFetchUpdateData(AlarmUpdateData data)
        {
            Data = data;
        }

        public AlarmUpdateData Data { get; }
    }
}
