using System;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Service C# Client for SCHMessageWatchManager
    /// </summary>
    internal sealed class SCHMessageWatchManagerProxy : AsyncWebServiceManager<SCHMessageWatchManagerClient, ISCHMessageWatchManager>, IMessageWatchManagerConnection, ISCHMessageWatchManager
    {
        /// <summary>
        /// SOAP namespace of the message watch contract; it must match what the service declares.
        /// </summary>
        private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1";

        /// <summary>
        /// No-credential form, used only for NoAuthentication.
        /// </summary>
        private SCHMessageWatchManagerProxy(Uri serverUrl)
            : base(serverUrl, Namespace, null)
        {
        }

        /// <summary>
        /// Token form used for both token authentication types; the cache stays owned by the
        /// GenericClient.
        /// </summary>
        private SCHMessageWatchManagerProxy(Uri serverUrl, ITokenCache tokenCache)
            : base(serverUrl, Namespace, tokenCache, null)
        {
        }

        /// <summary>
        /// Basic form with the domain already removed from the user name.
        /// </summary>
        private SCHMessageWatchManagerProxy(Uri serverUrl, string userName, string password)
         : base(serverUrl, Namespace, userName, password, null)
        {
        }

        /// <summary>
        /// Windows form with user and domain passed separately.
        /// </summary>
        private SCHMessageWatchManagerProxy(Uri serverUrl, string userName, string password, string domain)
         : base(serverUrl, Namespace, userName, password, domain, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the associated client, given the binding and the remote address.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">The remote address</param>
        /// <returns>A new client instance.</returns>
        protected override SCHMessageWatchManagerClient CreateClientObject(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        {
            // The base calls this to build each client, so the client type here must match the
            // generic argument.
            return new SCHMessageWatchManagerClient(binding, remoteAddress);
        }

        /// <summary>
        /// Create a message watch manager proxy depending on authentication type
        /// </summary>
        /// <param name="genericClient">The client</param>
        /// <param name="serverUrl">The server which the client connects to</param>
        /// <returns>An instance of SCHMessageWatchManagerProxy</returns>
        public static SCHMessageWatchManagerProxy CreateSchMessageWatchManagerProxy(GenericClient genericClient, Uri serverUrl)
        {
            // Guards run before CommSettings is touched so null input gives ArgumentNullException.
            if (genericClient == null)
            {
                throw new ArgumentNullException("genericClient");
            }

            if (serverUrl == null)
            {
                throw new ArgumentNullException("serverUrl");
            }

            // Used only by the Windows and Basic branches.
            var userName = genericClient.CommSettings.ConnectAsUserName;
            switch (genericClient.ServerAuthenticationType)
            {
                case VideoOS.WebService.Common.ServerAuthentication.OAuthSecure:
                case VideoOS.WebService.Common.ServerAuthentication.OAuthUnsecure:
                    return new SCHMessageWatchManagerProxy(serverUrl, genericClient.TokenCache);
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser:
                    return new SCHMessageWatchManagerProxy(serverUrl);
                // Same credential handling as the other proxies: verify, split, decrypt,
                // construct.
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindows:
                    {
                        // Fails before any split or decrypt when the name or password is null.
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        var domain = ProxyUtil.GetDomainFromUserName(userName);
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        // From here the password exists as a plain string.
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHMessageWatchManagerProxy(serverUrl, user, password, domain);
                    }
                // Basic keeps only the name part of the account; no domain is sent.
                case VideoOS.WebService.Common.ServerAuthentication.LegacyBasic:
                    {
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHMessageWatchManagerProxy(serverUrl, user, password);
                    }
            }

            // Reached for every enum value not handled above.
            throw new InvalidOperationException(string.Format("Authentication type '{0}' not supported.", genericClient.ServerAuthenticationType));
        }

        /// <summary>
        /// SCHMessageWatchManager - Add message watch expressions for a specified session
        /// </summary>
        /// <param name="watchItems">The list of match operators</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>AddMatchExpressionsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.AddMatchExpressionsMsgOut> AddMatchExpressionsAsync(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem[] watchItems, string identityToken)
        {
            // All calls go through CallWithRetryAsync, so each may run on a new client object; no
            // per-client state should be relied on between calls.
            return CallWithRetryAsync(client => client.AddMatchExpressionsAsync(watchItems, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Adds a message watch for a specified session
        /// </summary>
        /// <param name="sessionID">The session Id</param>
        /// <param name="messageTypeName">The message type name</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> AddMessageWatchAsync(string sessionID, string messageTypeName, string identityToken)
        {
            return CallWithRetryAsync(client => client.AddMessageWatchAsync(sessionID, messageTypeName, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Begin a new message watch session
        /// </summary>
        /// <param name="clientName">The name of the client</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>BeginSessionMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.BeginSessionMsgOut> BeginSessionAsync(string clientName, string identityToken)
        {
            // Returns the session id the other session calls need; EndSessionAsync should be
            // called when done.
            return CallWithRetryAsync(client => client.BeginSessionAsync(clientName, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Checks for new messages on a specified message watch session.  Method will block until either messages arrive or timeout period expires.
        /// </summary>
        /// <param name="sessionID">The session Id</param>
        /// <param name="millisecsToWaitForMsgs">The amount of milliseconds to wait for messages.  Use 0 for the server default timeout.</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>CheckForMessagesMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.CheckForMessagesMsgOut> CheckForMessagesAsync(string sessionID, int millisecsToWaitForMsgs, string identityToken)
        {
            // 0 asks for the server default wait; the task may stay pending until messages arrive
            // or that wait ends, e.g. 30000 waits up to 30 seconds.
            return CallWithRetryAsync(client => client.CheckForMessagesAsync(sessionID, millisecsToWaitForMsgs, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Clears all message watch expressions on a specified message watch session
        /// </summary>
        /// <param name="sessionID">The session Id</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> ClearMessageWatchersAsync(string sessionID, string identityToken)
        {
            // Removes every watch and expression on the session in one call, so there is no need
            // to list them.
            return CallWithRetryAsync(client => client.ClearMessageWatchersAsync(sessionID, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - End a message watch session
        /// </summary>
        /// <param name="sessionID">The session Id</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> EndSessionAsync(string sessionID, string identityToken)
        {
            // After this the session id should not be reused by the other calls.
            return CallWithRetryAsync(client => client.EndSessionAsync(sessionID, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Removes message watch expressions for a specified session
        /// </summary>
        /// <param name="watchItems">The list of match expressions</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> RemoveMatchExpressionsAsync(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem[] watchItems, string identityToken)
        {
            // The items should match ones added through AddMatchExpressionsAsync.
            return CallWithRetryAsync(client => client.RemoveMatchExpressionsAsync(watchItems, identityToken));
        }

        /// <summary>
        /// SCHMessageWatchManager - Remove a message watch for a specified session
        /// </summary>
        /// <param name="sessionID">The session Id</param>
        /// <param name="messageTypeName">The message type name</param>
        /// <param name="identityToken">The IdP token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> RemoveMessageWatchAsync(string sessionID, string messageTypeName, string identityToken)
        {
            return CallWithRetryAsync(client => client.RemoveMessageWatchAsync(sessionID, messageTypeName, identityToken));
        }
    }
}
