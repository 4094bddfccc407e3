/*
 * Declares recording of downtime start and end for an access control item, and retrieval of
 * downtimes for several items within a time range, either synchronously or asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IDowntimesRepository
    {
        /// <summary>
        /// Both registration calls take a deleteTime in addition to the timestamp of the downtime
        /// event.
        /// </summary>
        void RegisterDowntimeStart(Guid accessControlItemId, DateTime timestamp, DateTime deleteTime);
        void RegisterDowntimeEnd(Guid accessControlItemId, DateTime timestamp, DateTime deleteTime);
        ReadOnlyCollection<AccessControlDowntimeData> GetDowntimes(IEnumerable<Guid> accessControlItemIds, DateTime startTime,
            DateTime endTime);
        Task<AccessControlDowntimeData[]> GetDowntimesAsync(IEnumerable<Guid> accessControlItemIds, DateTime startTime,
            DateTime endTime);
    }
}
