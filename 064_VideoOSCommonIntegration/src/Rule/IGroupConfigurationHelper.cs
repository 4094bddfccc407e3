/*
 * Records group and member adds and deletes, with the parent id on group adds, and returns them
 * filtered by GroupChangeType; HasChanges tells whether any edit exists.
 */
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Rule
{
    public interface IGroupConfigurationHelper
    {
        bool HasChanges { get; }

        void GroupAdd(System.Guid groupId, System.Guid parentGroupId);

        void GroupDelete(System.Guid groupId);

        void GroupMemberAdd(System.Guid groupId, System.Guid memberId);

        void GroupMemberDelete(System.Guid groupId, System.Guid memberId);

        IEnumerable<GroupChange> GetChangesOfType(GroupChangeType changeType);
    }
}
