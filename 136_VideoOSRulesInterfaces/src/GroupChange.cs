using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Description of how the group was changed.
    /// </summary>
    public class GroupChange
    {
        /// <summary>
        /// Group Id.
        /// </summary>
        public Guid GroupId { get; private set; }

        /// <summary>
        /// Parent group or member id.
        /// If a member change, the parent id of the group
        /// If a group is changed the parent id of the parent group.
        /// </summary>
        public Guid ParentGroupOrMemberId { get; private set; }

        /// <summary>
        /// How the group was changed.
        /// </summary>
        public GroupChangeType ChangeType { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="groupId">Group Id.</param>
        /// <param name="parentGroupOrMemberId">
        /// Parent group or member id.
        /// If a member change, the parent id of the group
        /// If a group is changed the parent id of the parent group.
        /// </param>
        /// <param name="changeType">How the group was changed.</param>
        public GroupChange(Guid groupId, Guid parentGroupOrMemberId, GroupChangeType changeType)
        {
            // Values are fixed at construction; the setters are private.
            GroupId = groupId;
            ParentGroupOrMemberId = parentGroupOrMemberId;
            ChangeType = changeType;
        }
    }
}
