using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Helper class for collecting change details for monitored groups.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The class defines a set of configuration changes for monitored groups.
    /// You may add the changes in the form of calls to GroupAdd, GroupDelete,
    /// GroupMemberAdd, and GroupMemberDelete. The order in which these calls are
    /// performed is important: only attempts which valid in itselves are allowed.
    /// E.g. if you want to call GroupMemberAdd, the group you specify must already
    /// exist and if you call GroupAdd, the parent group you specify must already
    /// exist.
    /// </para>
    /// </remarks>
    public class GroupConfigurationHelper : IGroupConfigurationHelper
    {
        /// <summary>
        /// Information about changes to store
        /// </summary>
        private readonly List<GroupChange> changes = new List<GroupChange>();

        /// <summary>
        /// Determines if there are any changes to perform
        /// </summary>
        public bool HasChanges
        {
            get { return changes.Count > 0; }
        }

        /// <summary>
        /// Registers a new group to be added (during the next call to SetConfiguration)
        /// </summary>
        /// <param name="groupId">The id for the group to add</param>
        /// <param name="parentGroupId">The id for the parent group to the new group. Use Guid.Empty 
        /// for the root group.</param>
        public void GroupAdd(Guid groupId, Guid parentGroupId)
        {
            // Nothing is checked here. Missing parents or groups only show up when
            // SetOrUpdateConfiguration applies the changes.
            changes.Add(new GroupChange(groupId, parentGroupId, GroupChangeType.GroupAdd));
        }

        /// <summary>
        /// Registers an existing group to be deleted (during the next call to SetConfiguration)
        /// </summary>
        /// <param name="groupId">The id for the group to delete</param>
        public void GroupDelete(Guid groupId)
        {
            changes.Add(new GroupChange(groupId, Guid.Empty, GroupChangeType.GroupDelete));
        }

        /// <summary>
        /// Registers a group member to be added (during the next call to UpdateConfiguration)
        /// </summary>
        /// <param name="groupId">The id for the group</param>
        /// <param name="memberId">The id for the member to add</param>
        public void GroupMemberAdd(Guid groupId, Guid memberId)
        {
            changes.Add(new GroupChange(groupId, memberId, GroupChangeType.GroupMemberAdd));
        }

        /// <summary>
        /// Registers a group member to be deleted (during the next call to UpdateConfiguration)
        /// </summary>
        /// <param name="groupId">The id for the group</param>
        /// <param name="memberId">The id for the member to delete</param>
        public void GroupMemberDelete(Guid groupId, Guid memberId)
        {
            changes.Add(new GroupChange(groupId, memberId, GroupChangeType.GroupMemberDelete));
        }

        /// <summary>
        /// Get changes of a given type
        /// </summary>
        /// <param name="changeType">The type to filter on</param>
        /// <returns>A list of changes</returns>
        public IEnumerable<GroupChange> GetChangesOfType(GroupChangeType changeType)
        {
            // The query is lazy and keeps the order in which changes were added, so changes
            // registered before it is enumerated are included.
            return from c in changes
                   where c.ChangeType == changeType
                   select c;
        }
    }
}
