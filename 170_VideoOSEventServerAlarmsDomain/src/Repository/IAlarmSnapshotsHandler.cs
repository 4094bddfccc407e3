/*
 * Declares asynchronous snapshot access keyed by Guid: a read of up to maxCount items from
 * startIndex, and a write of one snapshot, with no user parameters.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmSnapshotsHandler
    {
        Task<SnapshotList> ReadAsync(Guid id, int startIndex, int maxCount);
        Task WriteAsync(Guid id, Snapshot snapshot);
    }
}
