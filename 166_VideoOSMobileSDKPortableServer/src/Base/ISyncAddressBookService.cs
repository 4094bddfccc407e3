using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync AddressBookService
    /// </summary>
    public interface ISyncAddressBookService
    {
        /// <summary>
        /// Check a list of IP address on a port to see if they are servers
        /// </summary>
        AddressBookServiceResponse CheckServerAccessibility(VideoOS.Mobile.Portable.VideoChannel.Params.ServerConfigurationParams serverConfigurationParams, System.TimeSpan timeout);

        /// <summary>
        /// Sets the Registered Servers
        /// </summary>
        AddressBookServiceResponse SetServerEndpoints(VideoOS.Mobile.Portable.VideoChannel.Params.ServerConfigurationParams serverConfigurationParams, System.TimeSpan timeout);

        /// <summary>
        /// Gets the Registered Servers
        /// </summary>
        AddressBookServiceResponse GetServerEndpoints(VideoOS.Mobile.Portable.VideoChannel.Params.ServerConfigurationParams serverConfigurationParams, System.TimeSpan timeout);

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
