using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IInvitaionSync
    {
        /// <summary>
        /// Command for sending invitation.
        /// </summary>
        /// <param name="invitationParams">Invitation parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse SendInvitation(InvitationParams invitationParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting invitation links.
        /// Invitation is actually email.
        /// </summary> 
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetInvitationLinksResponse.</returns>
        GetInvitationLinksResponse GetInvitationLinks(TimeSpan timeout);
    }
}
