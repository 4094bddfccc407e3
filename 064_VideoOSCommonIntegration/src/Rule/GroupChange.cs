using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a group configuration change.
    /// </summary>
    public class GroupChange
    {
        /// <summary>
        /// Gets the group id
        /// </summary>
        public Guid GroupId { get; private set; }
        /// <summary>
        /// Gets the parent group or the member id
        /// </summary>
        public Guid ParentGroupOrMemberId { get; private set; }
        /// <summary>
        /// Gets the change type
        /// </summary>
        public GroupChangeType ChangeType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GroupChange class
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="parentGroupOrMemberId">parent group id or member id</param>
        /// <param name="changeType">change type</param>
        public GroupChange(Guid groupId, Guid parentGroupOrMemberId, GroupChangeType changeType)
        {
            // For GroupAdd the second id is the parent group, where Guid.Empty means root. For
            // GroupDelete it is Guid.Empty. For member changes it is the member id.
            GroupId = groupId;
            ParentGroupOrMemberId = parentGroupOrMemberId;
            ChangeType = changeType;
        }
    }
}
