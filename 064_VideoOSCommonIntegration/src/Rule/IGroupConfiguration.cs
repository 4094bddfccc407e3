/*
 * Group membership contract: it is loaded or updated from an IGroupConfigurationHelper, reports
 * member additions and deletions through two events, and answers queries as Guid arrays.
 */
using System;

namespace VideoOS.Common.Integration.Rule
{
    public interface IGroupConfiguration
    {
        /// <summary>
        /// firstUpdate separates the first load from later updates made from the same helper type.
        /// </summary>
        void SetOrUpdateConfiguration(IGroupConfigurationHelper groupHelper, bool firstUpdate);

        event EventHandler<GroupMemberChangeEventArgs> GroupMemberAdded;

        event EventHandler<GroupMemberChangeEventArgs> GroupMemberDeleted;

        bool GroupExists(Guid groupId);

        int GroupMembersCount(Guid groupId);

        Guid[] FindAllDescendantMembersByGroup(Guid groupId);

        Guid[] FindAllDescendantGroupsByGroup(Guid groupId);

        Guid[] FindAncestorGroupsByMember(Guid memberId);

        Guid[] FindAncestorGroupsByGroup(Guid groupId);

        Guid[] FindChildMembersByGroup(Guid groupId);
    }
}
