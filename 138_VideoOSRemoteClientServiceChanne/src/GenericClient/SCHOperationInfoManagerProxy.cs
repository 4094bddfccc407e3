/*
 * Builds the service client for the operation-info endpoint, which returns the connected clients
 * and the available match operators. A static factory checks the GenericClient and the URL, then
 * chooses a private constructor by authentication type. Each constructor hands the URL, the
 * namespace constant and the credentials to the inherited AsyncWebServiceManager. The two query
 * methods wrap calls on the generated client in the inherited CallWithRetryAsync.
 */
using System;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Serice C# Client for SCHOperationInfoManager
    /// </summary>
    internal sealed class SCHOperationInfoManagerProxy : AsyncWebServiceManager<SCHOperationInfoManagerClient, ISCHOperationInfoManager>, ISCHOperationInfoManager
    {
        /// <summary>
        /// Shared by all four constructors as the contract namespace argument to the base class.
        /// </summary>
        private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1";

        /// <summary>
        /// Credential-free variant, chosen by the factory for LegacyWindowsCurrentUser.
        /// </summary>
        private SCHOperationInfoManagerProxy(Uri serverUrl)
            : base(serverUrl, Namespace, null)
        {
        }

        /// <summary>
        /// Chosen for OAuthSecure and OAuthUnsecure; it receives the GenericClient's token cache,
        /// not a user name or password.
        /// </summary>
        private SCHOperationInfoManagerProxy(Uri serverUrl, ITokenCache tokenCache)
            : base(serverUrl, Namespace, tokenCache, null)
        {
        }

        /// <summary>
        /// LegacyBasic variant: user name and password with no domain.
        /// </summary>
        private SCHOperationInfoManagerProxy(Uri serverUrl, string userName, string password)
         : base(serverUrl, Namespace, userName, password, null)
        {
        }

        /// <summary>
        /// LegacyWindows variant: the domain is taken from the configured user name and passed
        /// separately.
        /// </summary>
        private SCHOperationInfoManagerProxy(Uri serverUrl, string userName, string password, string domain)
         : base(serverUrl, Namespace, userName, password, domain, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the associated client, given the binding and the remote address.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">The remote address</param>
        /// <returns>A new client instance.</returns>
        protected override SCHOperationInfoManagerClient CreateClientObject(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        {
            // Returns a new SCHOperationInfoManagerClient for the binding and address passed in;
            // no other state is set.
            return new SCHOperationInfoManagerClient(binding, remoteAddress);
        }

        /// <summary>
        /// Creates a operation info manager proxy depending on authentication type
        /// </summary>
        /// <param name="genericClient">The client</param>
        /// <param name="serverUrl">The server which the client connects to</param>
        public static SCHOperationInfoManagerProxy CreateSchOperationInfoManagerProxy(GenericClient genericClient, Uri serverUrl)
        {
            // The argument checks come first, because the later steps read
            // genericClient.CommSettings and pass serverUrl to a constructor.
            if (genericClient == null)
            {
                throw new ArgumentNullException("genericClient");
            }

            if (serverUrl == null)
            {
                throw new ArgumentNullException("serverUrl");
            }

            // Fetched before the switch; the OAuth and current-user branches ignore it.
            var userName = genericClient.CommSettings.ConnectAsUserName;
            switch (genericClient.ServerAuthenticationType)
            {
                // OAuthSecure has no statements of its own and falls through to share the
                // OAuthUnsecure return.
                case VideoOS.WebService.Common.ServerAuthentication.OAuthSecure:
                case VideoOS.WebService.Common.ServerAuthentication.OAuthUnsecure:
                    return new SCHOperationInfoManagerProxy(serverUrl, genericClient.TokenCache);
                // Uses the credential-free constructor; CommSettings credentials are not checked
                // or used here.
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindowsCurrentUser:
                    return new SCHOperationInfoManagerProxy(serverUrl);
                case VideoOS.WebService.Common.ServerAuthentication.LegacyWindows:
                    {
                        // Both user name and password are checked before either is parsed or
                        // decrypted.
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        // Domain and name are read separately from the same configured user name.
                        var domain = ProxyUtil.GetDomainFromUserName(userName);
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        // The stored SecureString is decrypted into a plain string for the base
                        // constructor.
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHOperationInfoManagerProxy(serverUrl, user, password, domain);
                    }
                case VideoOS.WebService.Common.ServerAuthentication.LegacyBasic:
                    {
                        // Same check as the LegacyWindows branch, so a missing user name or
                        // password fails in the same way.
                        ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
                        // Only the name part is passed; the domain is dropped for LegacyBasic.
                        var user = ProxyUtil.GetNameFromUserName(userName);
                        var password = VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
                        return new SCHOperationInfoManagerProxy(serverUrl, user, password);
                    }
            }

            // Any authentication type not handled by the switch ends here, and the message names
            // the value that was not supported.
            throw new InvalidOperationException(string.Format("Authentication type '{0}' not supported.", genericClient.ServerAuthenticationType));
        }

        /// <summary>
        /// SCHOperationInfoManager - Get all match operators
        /// </summary>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>GetAllMatchOperatorsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetAllMatchOperatorsMsgOut> GetAllMatchOperatorsAsync(string identityToken)
        {
            // Forwards only the identity token; the inherited CallWithRetryAsync supplies the
            // client instance the lambda runs on.
            return CallWithRetryAsync(client => client.GetAllMatchOperatorsAsync(identityToken));
        }

        /// <summary>
        /// SCHOperationInfoManager - Gets the connected clients on this service gateway.
        /// </summary>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>GetConnectedClientsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetConnectedClientsMsgOut> GetConnectedClientsAsync(string identityToken)
        {
            // Built the same way as GetAllMatchOperatorsAsync, passing the identity token
            // unchanged to the client call.
            return CallWithRetryAsync(client => client.GetConnectedClientsAsync(identityToken));
        }
    }
}
