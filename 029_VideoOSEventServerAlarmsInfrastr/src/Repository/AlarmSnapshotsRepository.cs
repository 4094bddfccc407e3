/*
 * Gates snapshot reads and writes. Each call first increments the request counter. The rights
 * check is skipped for VMS administrators and service users. Everyone else must pass
 * ThrowIfCannotRead for reading or ThrowIfCannotTrigger for attaching. The check runs before the
 * handler is called, so a check that throws stops the call before any database work.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.Platform.Data;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    [SuppressMessage("Microsoft.Naming", "CA1711", Justification = "Changing the class name will change contract namespaces.")]
    public class AlarmSnapshotsRepository : IAlarmSnapshotsRepository
    {
        readonly IAlarmAuthorization _alarmAuthorization;
        readonly IAlarmSnapshotsHandler _alarmSnapshotsHandler;
        readonly IPerformanceCounter _alarmRequestsPerSecond;

        public AlarmSnapshotsRepository(IAlarmAuthorization alarmAuthorization, IAlarmSnapshotsHandler alarmSnapshotsHandler, IPerformanceCounter alarmRequestsPerSecond)
        {
            _alarmAuthorization = alarmAuthorization;
            _alarmSnapshotsHandler = alarmSnapshotsHandler;
            _alarmRequestsPerSecond = alarmRequestsPerSecond;
        }

        public async Task<SnapshotList> GetSnapshotsAsync(Guid id, int startIndex, int maxCount, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            _alarmRequestsPerSecond.Increment();
            if (!isVmsAdmin && !isServiceUser) { _alarmAuthorization.ThrowIfCannotRead(users); }
            return await _alarmSnapshotsHandler.ReadAsync(id, startIndex, maxCount);
        }

        public async Task AttachSnapshotAsync(Guid id, Snapshot snapshot, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            _alarmRequestsPerSecond.Increment();
            // Attaching a snapshot is checked against trigger rights, not read rights.
            if (!isVmsAdmin && !isServiceUser) { _alarmAuthorization.ThrowIfCannotTrigger(users); }
            await _alarmSnapshotsHandler.WriteAsync(id, snapshot);
        }
    }
}
