/*
 * Holds one server's alarm changes from a fetch: ids of deleted alarms plus lists of inserted and
 * updated alarms, stored in base class fields alongside the server id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class AlarmFetchUpdateData : FetchUpdateData<ObservableAlarm>
    {
        public AlarmFetchUpdateData(Guid[] deleted, List<ObservableAlarm> inserted, List<ObservableAlarm> updated, ServerId serverId) : base(serverId)
        {
            _deleted = deleted;
            _inserted = inserted;
            _updated = updated;
        }
    }
}
