using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Invitation
    /// </summary>
    public interface ISyncInvitaion
    {
        /// <summary>
        /// Initialize an invitation process for a specified user
        /// </summary>
        bool SendInvitation(VideoOS.Mobile.Portable.VideoChannel.Params.InvitationParams invitationParams, System.TimeSpan timeout);

        /// <summary>
        /// Initialize an invitation process for generating link for a specified server
        /// </summary>
        GetInvitationLinksResponse GetInvitationLinks(System.TimeSpan timeout);
    }
}
