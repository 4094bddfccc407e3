using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// AddressBook Service integration allows users to easily introduce MeltaLio mobile servers onto new MeltaLio VMS systems.
    /// 
    /// It is an optional service that is available if the integrator wants to enable a smoother user experience when cameras are added to organizations.
    /// </summary>
    public interface IAddressBookServiceSync
    {
        /// <summary>
        /// Integrator can change the endpoint url or it is also possible to remove task by setting Url to null or empty string.
        /// </summary>
        /// <param name="serverConfigurationParams">Parameters containing address book service url</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing address book service response</returns>
        AddressBookServiceResponse CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout);

        /// <summary>
        /// Sets new server information.
        /// 
        /// Task will start or stop depending on if new address is provided or not.
        /// 
        /// If new url is different from the old url or if certificate is updated, the mobile server certificate is automatically renewed. 
        /// </summary>
        /// <param name="serverConfigurationParams">Parameters containing address book service url</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing address book service response</returns>
        AddressBookServiceResponse SetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout);

        /// <summary>
        /// Integrator can check which url is setup and when the last successful sync was made.
        /// </summary>
        /// <param name="serverConfigurationParams">Parameters containing address book service url</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing address book service response</returns>
        AddressBookServiceResponse GetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout);

        /// <summary>
        /// Initiates the process by sending an email to the customer with a url that points to a site where the customer register a new user (or use an existing user) and connect the new user to an organization. 
        /// The url is registered on the backend server.
        /// 
        /// It is possible to provide a complete custom email template (subject and body), or use a default template that comes with AddressBook Service. 
        /// If custom templates, extra body content, or web invitation url is provided subject may be omitted. In these cases a remote web page will be used to create the invitation email. 
        /// </summary>
        /// <param name="invitationParams">Parameters containing information for invitation</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for send invitation request</returns>
        BaseCommandResponse SendInvitation(InvitationParams invitationParams, TimeSpan timeout);

        /// <summary>
        /// Get all invitation links created for this system
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing address book service response</returns>
        GetInvitationLinksResponse GetInvitationLinks(TimeSpan timeout);
    }
}
