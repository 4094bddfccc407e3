using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface used for configuration of groups for event types in Management Client and configured in rules.
    /// The group manager calls this interface to configure the source groups.
    /// </summary>
    public interface IGroupConfiguration
    {
        /// <summary>
        /// This is called to set or update the configuration of groups.
        /// If it's called with firstUpdate == true, then the configuration should be loaded.
        /// </summary>
        /// <param name="groupHelper">If configuration should be stored then use this interface to store the configuration. </param>
        /// <param name="firstUpdate">True if this configuration is the first update since the RuleEngine was created. </param>
        void SetOrUpdateConfiguration(IGroupConfigurationHelper groupHelper, bool firstUpdate);

        /// <summary>
        /// Event is fired if configuration is changed to add a new member in a group.
        /// </summary>
        event EventHandler<GroupMemberChangeEventArgs> GroupMemberAdded;

        /// <summary>
        /// Event is fired if configuration is changed to delete a member in a group.
        /// </summary>
        event EventHandler<GroupMemberChangeEventArgs> GroupMemberDeleted;

        /// <summary>
        /// Check if a group exists in configuration.
        /// </summary>
        /// <param name="groupId">Group id</param>
        /// <returns>True if the group is already in configuration.</returns>
        bool GroupExists(Guid groupId);

        /// <summary>
        /// Count the number of members in a group.
        /// </summary>
        /// <param name="groupId">Group id</param>
        /// <returns>Number of members in a group.</returns>
        int GroupMembersCount(Guid groupId);

        /// <summary>
        /// Return all descendant members from a given group.
        /// If the member id match a group id, then the group will not be included, but if the group is nested inside another group then all members of the nested group will be included.
        /// The search should be recursive from the <paramref name="groupId"/> and down in the hierarchy.
        /// </summary>
        /// <param name="groupId">Group id</param>
        /// <returns>All member id's for the group that match the members id directly on from a group in the group hierarchy.</returns>
        Guid[] FindAllDescendantMembersByGroup(Guid groupId);

        /// <summary>
        /// Return all descendant groups from a given group.
        /// The search should be recursive from the <paramref name="groupId"/> and down in the hierarchy, so descendant groups are not only children, but nested sub-groups of the children.
        /// </summary>
        /// <param name="groupId">Group id</param>
        /// <returns>Group id's for all groups</returns>
        Guid[] FindAllDescendantGroupsByGroup(Guid groupId);

        /// <summary>
        /// Find all ancestor groups by a given member.
        /// The search is done recursively from the <paramref name="memberId"/> and up in the group hierarchy.
        /// </summary>
        /// <param name="memberId">Member id</param>
        /// <returns>Group id's for all groups</returns>
        Guid[] FindAncestorGroupsByMember(Guid memberId);

        /// <summary>
        /// Find all ancestor groups by a given group.
        /// The search is done recursive from the <paramref name="groupId"/> and up in the group hierarchy.
        /// </summary>
        /// <param name="groupId">Group id</param>
        /// <returns>Group id's for all ancestor groups off the given group.</returns>
        Guid[] FindAncestorGroupsByGroup(Guid groupId);

        /// <summary>
        /// Find child members by a given group.
        /// The search is not done recursive, so only direct child members will be returned. In this way it's different from <see cref="FindAllDescendantMembersByGroup"/> because that method is recursive.
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <returns>Member id's for the members directly under the given group.</returns>
        Guid[] FindChildMembersByGroup(Guid groupId);
    }
}
