/*
 * Answers group hierarchy queries by Guid: the descendants and direct child members of a group,
 * and the ancestor groups of a member or a group.
 */
using System;

namespace VideoOS.Shared.Rule
{
    public interface IGroupConfiguration
    {
        Guid[] FindAllDescendantMembersByGroup(Guid groupId);
        Guid[] FindAllDescendantGroupsByGroup(Guid groupId);
        Guid[] FindAncestorGroupsByMember(Guid memberId);
        Guid[] FindAncestorGroupsByGroup(Guid groupId);
        Guid[] FindChildMembersByGroup(Guid groupId);
    }
}
