using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IInvitaionAsync
    {
        /// <summary>
        /// Command for sending invitation.
        /// </summary>
        /// <param name="invitationParams">Invitation parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns> 
        IAsyncResult SendInvitation(InvitationParams invitationParams, 
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
        
        /// <summary>
        /// Command for getting invitation links. Invitation is actually email.  
        /// </summary>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns> 
        IAsyncResult GetInvitationLinks(OnResponse<GetInvitationLinksResponse> onSuccess = null,
            OnResponse<GetInvitationLinksResponse> onFail = null);
    }
}
