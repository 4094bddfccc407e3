/*
 * Declares getting a map id from alarm actions, and creating alarm actions from a map id and
 * server id.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    public interface IAlarmActionMapExtractor
    {
        Guid GetMapId(IList<AlarmAction> actions);

        List<AlarmAction> Create(Guid mapId, Guid serverId);
    }
}
