using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Contains information about a group member change
    /// </summary>
    [DebuggerDisplay("GroupMemberChangeEventArgs: Group: {GroupId}; Member: {MemberId}")]
    public sealed class GroupMemberChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the group id
        /// </summary>
        public Guid GroupId { get; private set; }
        /// <summary>
        /// Gets the member id
        /// </summary>
        public Guid MemberId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GroupMemberChangeEventArgs class
        /// </summary>
        public GroupMemberChangeEventArgs(Guid groupId, Guid memberId)
        {
            // Both ids are fixed at construction, so handlers cannot change an event after it is
            // raised.
            GroupId = groupId;
            MemberId = memberId;
        }
    }
}
