/*
 * Creates the client-side proxy for the message-creator service. The static factory receives a URL
 * already built by ProxyUtil and picks one of four private base constructors according to the
 * client's authentication type. CreateMessages then hands a lambda to the base class's
 * CallWithRetry, which calls it on a SCHMessageCreatorManagerClient that the base obtains through
 * CreateClientObject.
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
	/// <summary>
	/// This proxy handles the SCHMessageCreatorManager service
	/// </summary>
	internal class SCHMessageCreatorManagerProxy : WebServiceManagerBase<SCHMessageCreatorManagerClient, ISCHMessageCreatorManager>, ISCHMessageCreatorManager, ISCHProxyClientBase
	{
		private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1";

		private SCHMessageCreatorManagerProxy(Uri serverUrl) : base(serverUrl, Namespace)
		{
		}

		private SCHMessageCreatorManagerProxy(Uri serverUrl, ITokenCache tokenCache) : base(serverUrl, Namespace, tokenCache)
		{
		}

		private SCHMessageCreatorManagerProxy(Uri serverUrl, string userName, string password) : base(serverUrl, Namespace, userName, password)
		{
		}

		private SCHMessageCreatorManagerProxy(Uri serverUrl, string userName, string password, string domain) : base(serverUrl, Namespace, userName, password, domain)
		{
		}

		/// <summary>
		/// Service method CreateMessages, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public CreateMessagesMsgOut CreateMessages(SCHmessage[] messages, string identityToken)
		{
			// The base class supplies the client instance, so this method keeps no channel of its
			// own; messages and identityToken are passed through unchanged.
			return CallWithRetry(client => client.CreateMessages(messages, identityToken));
		}


		/// <summary>
		/// Overriden to create client objects for our service
		/// </summary>
		/// <returns>SCHMessageCreatorManagerClient object.</returns>
		protected override SCHMessageCreatorManagerClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
		{
			// The base class calls this with a binding and address; returning the typed client is
			// what lets the lambda in CreateMessages call the service operation.
			return new SCHMessageCreatorManagerClient(binding, remoteAddress);
		}

		/// <summary>
		/// Creates new Web Service proxy
		/// </summary>
		public static SCHMessageCreatorManagerProxy CreateSchMessageCreatorManagerProxy(GenericClient genericClient, Uri serverUrl)
		{
			// These checks come first because the switch reads genericClient.CommSettings, which
			// would fail with a NullReferenceException instead of naming the argument.
			if (genericClient == null)
			{
				throw new ArgumentNullException(nameof(genericClient));
			}

			if (serverUrl == null)
			{
				throw new ArgumentNullException(nameof(serverUrl));
			}

			// This is read once before the switch; the legacy branches replace it with only the
			// name part.
			var userName = genericClient.CommSettings.ConnectAsUserName;
			string domain;
			string password;
			switch (genericClient.ServerAuthenticationType)
			{
				case ServerAuthentication.OAuthSecure:
				case ServerAuthentication.OAuthUnsecure:
					// Both OAuth modes pass only the token cache, and username and password are
					// ignored. ProxyUtil has already added the OAuth path and set the scheme on
					// serverUrl.
					return new SCHMessageCreatorManagerProxy(serverUrl, genericClient.TokenCache);
				case ServerAuthentication.LegacyWindowsCurrentUser: // No authentication
					return new SCHMessageCreatorManagerProxy(serverUrl);

				case ServerAuthentication.LegacyWindows:
					// Validation must come before the split helpers, which call Split on userName
					// and would throw on null. Example: "SITE\operator" gives domain "SITE" and
					// name "operator"; a name without a backslash gets the machine name as its
					// domain.
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					domain = ProxyUtil.GetDomainFromUserName(userName);
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					return new SCHMessageCreatorManagerProxy(serverUrl, userName, password, domain);
				case ServerAuthentication.LegacyBasic:
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					// The same checks apply, but the domain part is dropped: "SITE\operator" sends
					// only "operator".
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					return new SCHMessageCreatorManagerProxy(serverUrl, userName, password);
				default:
					throw new InvalidOperationException($"Authentication type '{genericClient.ServerAuthenticationType}' not supported.");
			}
		}
	}
}
