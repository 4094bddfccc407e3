/*
 * Declares user-scoped snapshot access: the same paged read and single attach by Guid, each also
 * taking the users array and the admin and service-user flags.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmSnapshotsRepository
    {
        Task<SnapshotList> GetSnapshotsAsync(Guid id, int startIndex, int maxCount, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task AttachSnapshotAsync(Guid id, Snapshot snapshot, IUser[] users, bool isVmsAdmin, bool isServiceUser);
    }
}
