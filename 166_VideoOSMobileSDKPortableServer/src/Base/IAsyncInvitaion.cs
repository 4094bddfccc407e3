using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Invitation operations; the same calls also appear on IAsyncAddressBookService.
    /// </summary>
    public interface IAsyncInvitaion
    {
        /// <summary>
        /// Method to add a link to a invitation that can be sent to a user where on clicking the link the user will get connected to the server corresponging the ip address in the link.
        /// </summary>
        /// <param name="invitationParams"> Invitation message Parameters </param>
        /// <param name="onResponse">Method to be called when the result has been received.</param>
        /// <returns>IAsyncResult that can be used to wait for the result.</returns>
        IAsyncResult SendInvitation(InvitationParams invitationParams, OnResponse onResponse = null);

        /// <summary>
        /// To get links required to connect to server.
        /// </summary>
        /// <param name="onResponse">Method to be called when the result has been received.</param>
        /// <returns>IAsyncResult that can be used to wait for the result.</returns>
        IAsyncResult GetInvitationLinks(OnResponse onResponse = null);
    }
}
