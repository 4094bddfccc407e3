using System;
using System.Diagnostics;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information about a change to a group.
    /// </summary>
    [DebuggerDisplay("GroupMemberChangeEventArgs: Group: {GroupId}; Member: {MemberId}")]
    public sealed class GroupMemberChangeEventArgs: EventArgs
    {
        /// <summary>
        /// Unique id for the group being changed.
        /// </summary>
        public Guid GroupId { get; private set; }

        /// <summary>
        /// Unique member id for the group being changed.
        /// </summary>
        public Guid MemberId { get; private set; }

        /// <summary>
        /// Consructor.
        /// </summary>
        /// <param name="groupId">Unique key for the group hierarchy.</param>
        /// <param name="memberId">Unique key for the group member.</param>
        public GroupMemberChangeEventArgs(Guid groupId, Guid memberId)
        {
            // Both ids are fixed at construction.
            GroupId = groupId;
            MemberId = memberId;
        }
    }
}
