using System;
using System.Collections.Generic;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Callback interface used to configure groups.
    /// </summary>
    public interface IGroupConfigurationHelper
    {
        /// <summary>
        /// Check the helpers instance changes have been done.
        /// </summary>
        bool HasChanges { get; }

        /// <summary>
        /// Store the configuration of a new group.
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <param name="parentGroupId">The parents group id or Guid.empty if this is the root group</param>
        void GroupAdd(Guid groupId, Guid parentGroupId);

        /// <summary>
        /// Delete the configuration for a group.
        /// </summary>
        /// <param name="groupId">The group id</param>
        void GroupDelete(Guid groupId);

        /// <summary>
        /// Add a new group member
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <param name="memberId">The member id to add</param>
        void GroupMemberAdd(Guid groupId, Guid memberId);

        /// <summary>
        /// Delete a group member
        /// </summary>
        /// <param name="groupId">The group id</param>
        /// <param name="memberId">The member id to delete</param>
        void GroupMemberDelete(Guid groupId, Guid memberId);

        /// <summary>
        /// Get the changes to the configuration from last configuration update of the given type of change.
        /// </summary>
        /// <param name="changeType">Type of change to get.</param>
        /// <returns>IEnumerable for changes.</returns>
        IEnumerable<GroupChange> GetChangesOfType(GroupChangeType changeType);
    }

    /// <summary>
    /// The different group change types.
    /// </summary>
    public enum GroupChangeType
    {
        /// <summary>
        /// A group was added.
        /// </summary>
        GroupAdd = 0,

        /// <summary>
        /// A group was deleted.
        /// </summary>
        GroupDelete = 1,

        /// <summary>
        /// A member was added to a group.
        /// </summary>
        GroupMemberAdd = 2,

        /// <summary>
        /// A member was removed from a group.
        /// </summary>
        GroupMemberDelete = 3
    }
}
