/*
 * Declares the audit-log calls for each kind of map element operation: inserting, deleting,
 * updating, relation changes, renaming and reading. Each call takes the acting users and the
 * stored element it concerns, and the rename call also takes the new name.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.AuditLog
{
    public interface IMapAuditLogger
    {
        void LogInsertElement(IUser[] userIds, IVisualElementStorage visualElementStorage);

        void LogDeleteElement(IUser[] userIds, IVisualElementStorage visualElementStorage);

        void LogUpdateElement(IUser[] userIds, IVisualElementStorage visualElementStorage);

        void LogUpdateElementCreateRelation(IUser[] userIds, IVisualElementStorage visualElementStorage);

        void LogUpdateElementDeleteRelation(IUser[] userIds, IVisualElementStorage visualElementStorage);

        void LogUpdateElementName(IUser[] userIds, IVisualElementStorage visualElementStorage, string newName);

        void LogGetElement(IUser[] userIds, IVisualElementStorage visualElementStorage);
    }
}
