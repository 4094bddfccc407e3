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
	/// This proxy handles the SCHMessageWatchManager service
	/// </summary>
	internal class SCHMessageWatchManagerProxy : WebServiceManagerBase<SCHMessageWatchManagerClient, ISCHMessageWatchManager>, ISCHMessageWatchManager, ISCHProxyClientBase
	{
		/// <summary>
		/// This namespace is used for every sign-in mode of the watch service.
		/// </summary>
		private const string Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1";
		private SCHMessageWatchManagerProxy(Uri serverUrl) : base(serverUrl, Namespace)
		{
		}

		private SCHMessageWatchManagerProxy(Uri serverUrl, ITokenCache tokenCache) : base(serverUrl, Namespace, tokenCache)
		{
		}

		private SCHMessageWatchManagerProxy(Uri serverUrl, string userName, string password) : base(serverUrl, Namespace, userName, password)
		{
		}

		private SCHMessageWatchManagerProxy(Uri serverUrl, string userName, string password, string domain) : base(serverUrl, Namespace, userName, password, domain)
		{
		}

		/// <summary>
		/// Service method AddMatchExpressions, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public AddMatchExpressionsMsgOut AddMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
		{
			// Each call goes through CallWithRetry, so a failed attempt may be sent again; faults,
			// timeouts and communication errors surface only after that.
			return CallWithRetry(client => client.AddMatchExpressions(watchItems, identityToken));
		}

		/// <summary>
		/// Service method AddMessageWatch, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public Contracts.schMain.OperationStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken)
		{
			return CallWithRetry(client => client.AddMessageWatch(sessionID, messageTypeName, identityToken));
		}

		/// <summary>
		/// Service method BeginSession, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public BeginSessionMsgOut BeginSession(string clientName, string identityToken)
		{
			// Starts a session; its ID is the handle for the other session calls.
			return CallWithRetry(client => client.BeginSession(clientName, identityToken));
		}

		/// <summary>
		/// Service method CheckForMessages, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public CheckForMessagesMsgOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs, string identityToken)
		{
			// The call may block for up to millisecsToWaitForMsgs on the server side, so the
			// binding timeout must allow for that wait.
			return CallWithRetry(client => client.CheckForMessages(sessionID, millisecsToWaitForMsgs, identityToken));
		}

		/// <summary>
		/// Service method ClearMessageWatchers, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public Contracts.schMain.OperationStatus ClearMessageWatchers(string sessionID, string identityToken)
		{
			return CallWithRetry(client => client.ClearMessageWatchers(sessionID, identityToken));
		}

		/// <summary>
		/// Service method EndSession, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public Contracts.schMain.OperationStatus EndSession(string sessionID, string identityToken)
		{
			return CallWithRetry(client => client.EndSession(sessionID, identityToken));
		}

		/// <summary>
		/// Service method RemoveMatchExpressions, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public Contracts.schMain.OperationStatus RemoveMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
		{
			return CallWithRetry(client => client.RemoveMatchExpressions(watchItems, identityToken));
		}

		/// <summary>
		/// Service method RemoveMessageWatch, can throw FaultException, TimeoutException or CommunicationException
		/// </summary>
		public Contracts.schMain.OperationStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken)
		{
			return CallWithRetry(client => client.RemoveMessageWatch(sessionID, messageTypeName, identityToken));
		}

		/// <summary>
		/// Overriden to create client objects for our service
		/// </summary>
		/// <returns>SCHMessageWatchManagerClient object.</returns>
		protected override SCHMessageWatchManagerClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
		{
			// The base class calls this for each new channel client, using its own binding and
			// address.
			return new SCHMessageWatchManagerClient(binding, remoteAddress);
		}

		/// <summary>
		/// Creates a new Web Service proxy
		/// </summary>
		public static SCHMessageWatchManagerProxy CreateSchMessageWatchManagerProxy(GenericClient genericClient, Uri serverUrl)
		{
			// Both arguments are checked before the settings are read.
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
					// OAuth sign-in relies on the token cache alone; user name and password are
					// not used.
					return new SCHMessageWatchManagerProxy(serverUrl, genericClient.TokenCache);
				case ServerAuthentication.LegacyWindowsCurrentUser: // No authentication
					return new SCHMessageWatchManagerProxy(serverUrl);

				case ServerAuthentication.LegacyWindows:
					// Verify before splitting, since the split methods cannot take a null name.
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					domain = ProxyUtil.GetDomainFromUserName(userName);
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					// Windows sign-in passes the domain separately. A name without a backslash
					// uses the local machine name as its domain.
					return new SCHMessageWatchManagerProxy(serverUrl, userName, password, domain);
				case ServerAuthentication.LegacyBasic:
					ProxyUtil.VerifyUserNameAndPasswordNotNull(userName, genericClient.CommSettings.ConnectAsPassword);
					// IdentityServer receives only the part after the backslash.
					userName = ProxyUtil.GetNameFromUserName(userName);
					password = SecureStringUtil.DecryptSecureString(genericClient.CommSettings.ConnectAsPassword);
					return new SCHMessageWatchManagerProxy(serverUrl, userName, password);
				default:
					throw new InvalidOperationException($"Authentication type '{genericClient.ServerAuthenticationType}' not supported.");
			}
		}
	}
}
