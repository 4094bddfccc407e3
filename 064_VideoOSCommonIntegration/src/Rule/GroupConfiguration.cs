using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Configuration class for managing all relationships between event and user groups
    /// and members such as devices and domain accounts (users and user groups).
    /// Intended for internal use by the external integration system in the VideoOS platform.
    /// </summary>
    public sealed class GroupConfiguration : IGroupConfiguration
    {
        /// <summary>
        /// Implements a group by its id, the group's parent group id, all child groups and group's the members
        /// </summary>
        private class Group
        {
            /// <summary>
            /// Gets the group id
            /// </summary>
            public Guid GroupId { get; private set; }

            /// <summary>
            /// Gets the parent group id
            /// </summary>
            public Guid ParentGroupId { get; private set; }

            /// <summary>
            /// Gets the child groups 
            /// </summary>
            public HashSet<Guid> ChildGroups { get; private set; }

            /// <summary>
            /// Gets he group members
            /// </summary>
            public HashSet<Guid> Members { get; private set; }

            /// <summary>
            /// Gets a value indicating whether the group is empty (no child groups and no members)
            /// </summary>
            public bool IsEmpty
            {
                // A group can be deleted only when this is true, so children and members must be
                // removed first.
                get { return (ChildGroups.Count == 0 && Members.Count == 0); }
            }

            /// <summary>
            /// Initializes a new instance of the Group class
            /// </summary>
            /// <param name="groupId">group id</param>
            /// <param name="parentGroupId">parent group id</param>
            public Group(Guid groupId, Guid parentGroupId)
            {
                GroupId = groupId;
                ParentGroupId = parentGroupId;
                ChildGroups = new HashSet<Guid>();
                Members = new HashSet<Guid>();
            }
        }

        /// <summary>
        /// All groups by their id
        /// </summary>
        private Dictionary<Guid, Group> groups;

        /// <summary>
        /// Gets the number of groups in the configuration
        /// </summary>
        public int GroupCount
        {
            // LINQ Count() on a Dictionary returns its Count property directly.
            get { return groups.Count(); }
        }

        /// <summary>
        /// Initializes a new instance of the GroupConfiguration class
        /// </summary>
        public GroupConfiguration()
        {
            groups = new Dictionary<Guid, Group>();
        }

        /// <summary>
        /// Raised when the configuration is updated, and a group member has been added to a group.
        /// </summary>
        public event EventHandler<GroupMemberChangeEventArgs> GroupMemberAdded;
        /// <summary>
        /// Raised when the configuration is updated, and a group member has been deleted from a group.
        /// </summary>
        public event EventHandler<GroupMemberChangeEventArgs> GroupMemberDeleted;

        /// <summary>
        /// Access function for the GroupMemberAdded event
        /// </summary>
        /// <param name="e">event arguments</param>
        void OnGroupMemberAdded(GroupMemberChangeEventArgs e)
        {
            // The handler runs synchronously inside the lock(this) held by
            // SetOrUpdateConfiguration.
            if (GroupMemberAdded != null) {
                GroupMemberAdded(this, e);
            }
        }

        /// <summary>
        /// Access function for the GroupMemberDeleted event
        /// </summary>
        /// <param name="e">event arguments</param>
        void OnGroupMemberDeleted(GroupMemberChangeEventArgs e)
        {
            if (GroupMemberDeleted != null) {
                GroupMemberDeleted(this, e);
            }
        }

        /// <summary>
        /// Implementation of the IGroupConfiguration.SetOrUpdateConfiguration method
        /// </summary>
        public void SetOrUpdateConfiguration(IGroupConfigurationHelper groupHelper, bool firstUpdate)
        {
            if (groupHelper == null) {
                throw new ArgumentNullException("groupHelper");
            }

            // The four phases run in a fixed order: add groups, add members, delete members,
            // delete groups. This lets one batch add a group and fill it, or empty a group and
            // then delete it. A failure partway through leaves the changes already applied in
            // place.
            lock (this)
            {
                IEnumerable<GroupChange> changes;
                List<GroupChange> changesWorkingList = new List<GroupChange>();
                List<GroupChange> postponeList = new List<GroupChange>();
               
                // adding groups
                changes = groupHelper.GetChangesOfType(GroupChangeType.GroupAdd);
                changesWorkingList.AddRange(changes);
                // Each pass adds the groups whose parent already exists and retries the rest.
                // Example: adding child C before parent P takes two passes.
                while (changesWorkingList.Count > 0)
                {
                    int changesWorkingListCount = changesWorkingList.Count;
                    foreach (GroupChange change in changesWorkingList)
                    {
                        Group newGroupParent = null;
                        if (change.ParentGroupOrMemberId == Guid.Empty || groups.TryGetValue(change.ParentGroupOrMemberId, out newGroupParent))
                        {
                            Group newGroup = new Group(change.GroupId, change.ParentGroupOrMemberId);
                            // Adding a group id that already exists throws ArgumentException from
                            // the dictionary.
                            groups.Add(newGroup.GroupId, newGroup);
                            if (newGroupParent != null) 
                                newGroupParent.ChildGroups.Add(newGroup.GroupId);
                        }
                        else
                            postponeList.Add(change);
                    }
                    changesWorkingList.Clear();
                    changesWorkingList.AddRange(postponeList);
                    postponeList.Clear();
                    // A pass that adds nothing means some parent never appears, so this throws
                    // instead of looping forever.
                    if (changesWorkingList.Count == changesWorkingListCount)
                    {
                        throw new InvalidOperationException("Rule Group Configuration, add group: Unknown parent group");
                    }
                }
                
                // adding members
                changes = groupHelper.GetChangesOfType(GroupChangeType.GroupMemberAdd);
                foreach (GroupChange change in changes)
                {
                    // The group must exist by now, or the indexer throws. Adding a member that is
                    // already present still raises the event.
                    Group group = groups[change.GroupId];
                    
                    group.Members.Add(change.ParentGroupOrMemberId);
                    // During the first load no member events are raised.
                    if (!firstUpdate)
                        OnGroupMemberAdded(new GroupMemberChangeEventArgs(group.GroupId, change.ParentGroupOrMemberId));
                }
                
                // deleting members
                changes = groupHelper.GetChangesOfType(GroupChangeType.GroupMemberDelete);
                foreach (GroupChange change in changes)
                {                    
                    Group group = groups[change.GroupId];
                    // The event is raised even when the member was not in the group.
                    group.Members.Remove(change.ParentGroupOrMemberId);
                    if (!firstUpdate)
                        OnGroupMemberDeleted(new GroupMemberChangeEventArgs(group.GroupId, change.ParentGroupOrMemberId));
                }

                // deleting groups
                changes = groupHelper.GetChangesOfType(GroupChangeType.GroupDelete);
                changesWorkingList.Clear();
                changesWorkingList.AddRange(changes);
                postponeList.Clear();
                while (changesWorkingList.Count > 0)
                {
                    int changesWorkingListCount = changesWorkingList.Count;
                    foreach (GroupChange change in changesWorkingList)
                    {
                        // Deleting a group that does not exist throws KeyNotFoundException.
                        Group group = groups[change.GroupId];
                        // Only empty groups are deleted, so children go in earlier passes, and
                        // their parents in later passes, whatever order the deletes were given in.
                        if (group.IsEmpty)
                        {
                            groups.Remove(group.GroupId);
                            if (group.ParentGroupId != Guid.Empty)
                            {
                                groups[group.ParentGroupId].ChildGroups.Remove(group.GroupId);
                            }
                        }
                        else
                            postponeList.Add(change);
                    }
                    changesWorkingList.Clear();
                    changesWorkingList.AddRange(postponeList);
                    postponeList.Clear();
                    // A pass that deletes nothing means some group keeps children or members, so
                    // this throws.
                    if (changesWorkingList.Count == changesWorkingListCount)
                    {
                        throw new InvalidOperationException("Rule Group Configuration, delete group: No empty groups to delete");
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if a group by an id exists in the configuration
        /// </summary>
        /// <param name="groupId">The id of the group to check for</param>
        /// <returns>True if a group with the specified id exists in the configuration</returns>
        public bool GroupExists(Guid groupId)
        {
            lock (this)
            {
                return (groups.Keys.Contains(groupId));
            }
        }

        /// <summary>
        /// Gets the number of members in a given group
        /// </summary>
        /// <param name="groupId">The id of the group</param>
        /// <returns>The number of members in the group</returns>
        /// <remarks>It is assumed that the specified group exists</remarks>
        public int GroupMembersCount(Guid groupId)
        {
            lock (this)
            {
                return groups[groupId].Members.Count;
            }
        }

        /// <summary>
        /// Gets all descendant members by group.
        /// </summary>
        /// <param name="groupId">Group id.</param>
        /// <returns>
        /// An array of member ids if the group has descendant members; otherwise an empty array.
        /// </returns>
        public Guid[] FindAllDescendantMembersByGroup(Guid groupId)
        {
            lock (this)
            {
                HashSet<Guid> result = new HashSet<Guid>();
                FindDescendantMembersByGroup(groupId, result);
                return result.ToArray();
            }
        }

        /// <summary>
        /// The caller must hold the lock. An unknown group id adds nothing. The HashSet drops
        /// members that appear in more than one descendant group.
        /// </summary>
        private void FindDescendantMembersByGroup(Guid groupId, HashSet<Guid> result)
        {
            Group group = null;
            if (groups.TryGetValue(groupId, out group))
            {
                foreach (Guid member in group.Members)
                {
                    result.Add(member);
                }

                foreach (Guid childGroupId in group.ChildGroups)
                {
                    FindDescendantMembersByGroup(childGroupId, result);
                }
            }
        }

        /// <summary>
        /// Gets descendant groups by group (recursively).
        /// </summary>
        /// <param name="groupId">Group id.</param>
        /// <returns>
        /// An array of group ids if the group has child groups; otherwise an empty array.
        /// </returns>
        public Guid[] FindAllDescendantGroupsByGroup(Guid groupId)
        {
            lock (this)
            {
                HashSet<Guid> result = new HashSet<Guid>();
                FindDescendantGroupsByGroup(groupId, result);
                return result.ToArray();
            }
        }

        private void FindDescendantGroupsByGroup(Guid groupId, HashSet<Guid> result)
        {
            Group group = null;

            if (groups.TryGetValue(groupId, out group))
            {
                foreach (Guid childGroupId in group.ChildGroups)
                {
                    result.Add(childGroupId);
                    FindDescendantGroupsByGroup(childGroupId, result);
                }
            }
        }

        /// <summary>
        /// Gets ancestor groups by a member's id
        /// </summary>
        /// <param name="memberId">Member id.</param>
        /// <returns>
        /// An array of ancestor groups; otherwise empty array.
        /// </returns>
        public Guid[] FindAncestorGroupsByMember(Guid memberId)
        {
            lock (this)
            {
                // Find groups with the member and all the ancestor groups
                HashSet<Guid> result = new HashSet<Guid>();
                // This scans every group, so the cost grows with the total number of groups.
                var groupsWithMember = groups.Values.Where(g => g.Members.Contains(memberId));
                foreach (var group in groupsWithMember)
                {
                    result.Add(group.GroupId);                 
                    Guid[] ancestorGroups = FindAncestorGroupsByGroup(group.GroupId);
                    foreach (Guid ancestorGroupId in ancestorGroups)
                    {
                        result.Add(ancestorGroupId);
                    }                    
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Gets ancestor groups by group
        /// </summary>
        /// <param name="groupId">Group id.</param>
        /// <returns>
        /// An array of ancestor groups; otherwise empty array.
        /// </returns>
        public Guid[] FindAncestorGroupsByGroup(Guid groupId)
        {
            lock (this)
            {
                HashSet<Guid> result = new HashSet<Guid>();
                Group group = null;
                if (groups.TryGetValue(groupId, out group))
                {
                    // The walk stops when ParentGroupId is Guid.Empty or is not found. The
                    // starting group itself is not included.
                    while (groups.TryGetValue(group.ParentGroupId, out group))
                    {
                        result.Add(group.GroupId);
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Gets the child members by group.
        /// </summary>
        /// <param name="groupId">Group id.</param>
        /// <returns>
        /// An array of child members; otherwise empty array.
        /// </returns>
        public Guid[] FindChildMembersByGroup(Guid groupId)
        {
            lock (this)
            {
                Group group = null;
                if (groups.TryGetValue(groupId, out group))
                {
                    return group.Members.ToArray();
                }
                return new Guid[] { };
            }
        }
    }
}
