/*
 * Declares asynchronous server address-book calls: checking that a server is reachable, setting
 * and reading its endpoints from ServerConfigurationParams, and sending invitations or fetching
 * invitation links. Every method returns an IAsyncResult and takes an optional OnResponse
 * callback.
 */
#region using statements

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncAddressBookService
    {
        IAsyncResult CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams, OnResponse onResponse = null);

        IAsyncResult SetServerEndpoints(ServerConfigurationParams serverConfigurationParams, OnResponse onResponse = null);

        IAsyncResult GetServerEndpoints(ServerConfigurationParams serverConfigurationParams, OnResponse onResponse = null);

        IAsyncResult SendInvitation(InvitationParams invitationParams, OnResponse onResponse = null);

        IAsyncResult GetInvitationLinks(OnResponse onResponse = null);
    }
}
