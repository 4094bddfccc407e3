/*
 * Declares lookups of stored access control alarm records by a set of alarm ids, by system and
 * external event id, or by system, source Guid and event type Guid.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlAlarmRepository
    {
        IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(IEnumerable<Guid> alarmIds);

        IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, string externalEventId, bool includeClosedAlarms);

        IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, Guid sourceId, Guid eventTypeId, bool includeClosedAlarms);
    }
}
