/*
 * Wraps an alarm line as a fetch cache entry keyed by the line's id and modification time. A null
 * line gets an empty id and the minimum time, and the deleted flag marks the entry as a deletion.
 */
using System;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmCacheData : FetchCacheData<AlarmLine>
    {
        public AlarmCacheData(AlarmLine line, bool deleted)
            : base(line != null ? line.Id : Guid.Empty, line != null ? line.Modified : DateTime.MinValue, line)
        {
            if (deleted)
            {
                this.UpdateType = LineFetchUpdateType.Deleted;
            }
        }
    }
}
