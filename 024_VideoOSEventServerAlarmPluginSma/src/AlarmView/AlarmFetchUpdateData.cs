/*
 * Holds one server's fetch result: the ids of deleted alarms plus the lists of inserted and
 * updated alarms, kept in base-class fields. The updated list may be null.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class AlarmFetchUpdateData : FetchUpdateData<ObservableAlarm>
    {
        public AlarmFetchUpdateData(Guid[] deleted, List<ObservableAlarm> inserted, List<ObservableAlarm> updated, VideoOS.Platform.ServerId serverId) : base(serverId)
        {
            _deleted = deleted;
            _inserted = inserted;
            _updated = updated;
        }
    }
}
