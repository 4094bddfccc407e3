/*
 * Builds the service client that sends messages to the message-creator endpoint, picking the
 * credential style from the GenericClient's authentication type. The static factory checks its
 * arguments, reads the connection settings, and calls one of four private constructors; each
 * passes the server URL and the fixed namespace to the inherited AsyncWebServiceManager.
 * CreateClientObject supplies the concrete SCHMessageCreatorManagerClient for a binding and
 * address. CreateMessagesAsync forwards its arguments through the inherited CallWithRetryAsync.
 */
using System;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Serivce C# Client for SCHMessageCreatorManager
    /// </summary>
    internal sealed class SCHMessageCreatorManagerProxy : AsyncWebServiceManager<SCHMessageCreatorManagerClient, ISCHMessageCreatorManager>, ISCHMessageCreatorManager
    {
        /// <summary>
        /// Passed unchanged to every base constructor, so all four credential variants use the same
        /// contract namespace.
        /// </summary>
        private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1";

        /// <summary>
        /// Takes no credentials; the factory uses it for LegacyWindowsCurrentUser. All constructors
        /// are private, so instances come only from CreateSchMessageCreatorManagerProxy.
        /// </summary>
        private SCHMessageCreatorManagerProxy(Uri serverUrl)
            : base(serverUrl, Namespace, null)
        {
        }

        /// <summary>
        /// Used for both OAuth modes, with the token cache held by the GenericClient.
        /// </summary>
        private SCHMessageCreatorManagerProxy(Uri serverUrl, ITokenCache tokenCache)
            : base(serverUrl, Namespace, tokenCache, null)
        {
        }

        /// <summary>
        /// Used for LegacyBasic: the user name here has already had any domain part removed by the
        /// factory.
        /// </summary>
        private SCHMessageCreatorManagerProxy(Uri serverUrl, string userName, string password)
         : base(serverUrl, Namespace, userName, password, null)
        {
        }

        /// <summary>
        /// Used for LegacyWindows, where the factory passes the name and the domain as separate
        /// values.
        /// </summary>
        private SCHMessageCreatorManagerProxy(Uri serverUrl, string userName, string password, string domain)
         : base(serverUrl, Namespace, userName, password, domain, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the associated client, given the binding and the remote address.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">The remote address</param>
        /// <returns>A new client instance.</returns>
        protected override SCHMessageCreatorManagerClient CreateClientObject(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        {
            // Builds the concrete client from the binding and address given as arguments, with no
            // further setup.
            return new SCHMessageCreatorManagerClient(binding, remoteAddress);
        }

        /// <summary>
        /// Creates a message creator proxy depending on authentication type
        /// </summary>
        /// <param name="genericClient">The client</param>
        /// <param name="serverUrl">The server which the client connects to</param>
        public static SCHMessageCreatorManagerProxy CreateSchMessageCreatorManagerProxy(GenericClient genericClient, Uri serverUrl)
        {
            // Both null checks run before CommSettings is read, so a missing argument is reported
            // by name.
            if (genericClient == null)
            {
                throw new ArgumentNullException("genericClient");
            }

            if (serverUrl == null)
            {
                throw new ArgumentNullException("serverUrl");
            }

            // Read for every authentication type, but only the two legacy credential branches use
            // it.
            var userName = genericClient.CommSettings.ConnectAsUserName;
            switch (genericClient.ServerAuthenticationType)
            {
                // OAuthSecure has no statements of its own and falls through, so both OAuth modes
                // build the same token-cache proxy.
                case VideoOS.WebService.Common.ServerAuthentication.OAuthSecure:
                case VideoOS.WebService.Common.ServerAuthentication.OAuthUnsecure:
                    return new SCHMessageCreatorManagerProxy(serverUrl, genericClient.TokenCache);
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser:
                    return new SCHMessageCreatorManagerProxy(serverUrl);
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindows:
                    {
                        // Runs before the name is split or the password decrypted, so missing
                        // credentials stop the call at this point.
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        var domain = ProxyUtil.GetDomainFromUserName(userName);
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        // Turns the SecureString password into a plain string, because the base
                        // constructor takes a string.
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHMessageCreatorManagerProxy(serverUrl, user, password, domain);
                    }
                case VideoOS.WebService.Common.ServerAuthentication.LegacyBasic:
                    {
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        // Only the name part is kept; unlike the LegacyWindows branch, no domain
                        // is extracted or passed on.
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHMessageCreatorManagerProxy(serverUrl, user, password);
                    }
            }

            // Reached by any authentication value not matched above; the message includes that
            // value.
            throw new InvalidOperationException(string.Format("Authentication type '{0}' not supported.", genericClient.ServerAuthenticationType));
        }

        /// <summary>
        /// SCHMessageCreatorManager - Creates a SCH message
        /// </summary>
        /// <param name="messages">The messages to create</param>
        /// <param name="identityToken">The IdP token associated with the user</param>
        /// <returns>CreateMessagesMsgOut</returns>
        public System.Threading.Tasks.Task<CreateMessagesMsgOut> CreateMessagesAsync(SCHmessage[] messages, string identityToken)
        {
            // The lambda captures the messages and token unchanged and invokes them on whichever
            // client instance CallWithRetryAsync passes in.
            return CallWithRetryAsync(client => client.CreateMessagesAsync(messages, identityToken));
        }
    }
}
