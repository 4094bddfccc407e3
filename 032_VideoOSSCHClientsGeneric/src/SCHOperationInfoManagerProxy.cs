/*
 * Creates the client-side proxy for the operation-info service, which reports connected clients
 * and the available match operators. The static factory receives a URL built by ProxyUtil and
 * chooses a base constructor by authentication mode: a token cache for OAuth, no credentials for
 * the current Windows user, or a split and decrypted username and password for the other legacy
 * modes. Each service method passes a lambda to the base class's CallWithRetry, and
 * CreateClientObject supplies the typed SCHOperationInfoManagerClient that the lambda runs
 * against.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.SCH.Base;
using VideoOS.Utilities.Security;
using VideoOS.WebService.Common;

namespace VideoOS.SCH.Clients.Generic
{
	internal class SCHOperationInfoManagerProxy : WebServiceManagerBase<SCHOperationInfoManagerClient, ISCHOperationInfoManager>, ISCHOperationInfoManager, ISCHProxyClientBase
	{
		/// <summary>
		/// This value is passed as the namespace argument to every base constructor below.
		/// </summary>
		private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1";

		private SCHOperationInfoManagerProxy(Uri serverUrl) : base(serverUrl, Namespace)
		{
		}

		private SCHOperationInfoManagerProxy(Uri serverUrl, ITokenCache tokenCache) : base(serverUrl, Namespace, tokenCache)
		{
		}

		private SCHOperationInfoManagerProxy(Uri serverUrl, string userName, string password) : base(serverUrl, Namespace, userName, password)
		{
		}

		private SCHOperationInfoManagerProxy(Uri serverUrl, string userName, string password, string domain) : base(serverUrl, Namespace, userName, password, domain)
		{
		}

		/// <summary>
		/// Service method GetAllMatchOperators, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public GetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken)
		{
			// Only identityToken reaches the service; the base class provides the client the
			// lambda runs on.
			return CallWithRetry(client => client.GetAllMatchOperators(identityToken));
		}

		/// <summary>
		/// Service method GetConnectedClients, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public GetConnectedClientsMsgOut GetConnectedClients(string identityToken)
		{
			// This works the same way as GetAllMatchOperators, differing only in the operation
			// called.
			return CallWithRetry(client => client.GetConnectedClients(identityToken));
		}

		/// <summary>
		/// Overriden to create client objects for our service
		/// </summary>
		/// <returns>SCHOperationInfoManagerClient object.</returns>
		protected override SCHOperationInfoManagerClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
		{
			// Returning the typed client here is what gives the lambdas access to
			// GetAllMatchOperators and GetConnectedClients.
			return new SCHOperationInfoManagerClient(binding, remoteAddress);
		}

		/// <summary>
		/// Creates new Web Service proxy
		/// </summary>
		public static SCHOperationInfoManagerProxy CreateSchOperationInfoManagerProxy(GenericClient genericClient, Uri serverUrl)
		{
			// These checks must come before the switch, which dereferences
			// genericClient.CommSettings and genericClient.TokenCache.
			if (genericClient == null)
			{
				throw new ArgumentNullException(nameof(genericClient));
			}

			if (serverUrl == null)
			{
				throw new ArgumentNullException(nameof(serverUrl));
			}

			var userName = genericClient.CommSettings.ConnectAsUserName;
			string domain;
			string password;
			switch (genericClient.ServerAuthenticationType)
			{
				case ServerAuthentication.OAuthSecure:
				case ServerAuthentication.OAuthUnsecure:
					// No username or password is used here; authentication relies on the client's
					// token cache.
					return new SCHOperationInfoManagerProxy(serverUrl, genericClient.TokenCache);
				case ServerAuthentication.LegacyWindowsCurrentUser: // No authentication
					return new SCHOperationInfoManagerProxy(serverUrl);

				case ServerAuthentication.LegacyWindows:
					// Validation comes before the split because Split on a null name would throw
					// NullReferenceException. A blank name or a null password raises
					// ArgumentNullException instead. Example: "A\B\C" gives domain "A" and name
					// "B".
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					domain = ProxyUtil.GetDomainFromUserName(userName);
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					return new SCHOperationInfoManagerProxy(serverUrl, userName, password, domain);
				case ServerAuthentication.LegacyBasic:
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					// The domain is discarded here, so "SITE\operator" is sent as "operator".
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					return new SCHOperationInfoManagerProxy(serverUrl, userName, password);
				default:
					// Any enum value not listed above, including one added later, fails here with
					// its name in the message.
					throw new InvalidOperationException($"Authentication type '{genericClient.ServerAuthenticationType}' not supported.");
			}
		}
	}
}
