using System;
using System.Globalization;
using System.Security;
using VideoOS.SCH.Base;
using VideoOS.Utilities.Security;
using VideoOS.WebService.Common;

namespace VideoOS.SCH.Clients.Generic
{
	/// <summary>
	/// Handles the Proxy creation
	/// </summary>
	internal class ProxyUtil
	{
		/// <summary>
		/// The {0} placeholder takes "OAuth" for token sign-in and nothing otherwise, so one
		/// constant gives two paths: "SCHMessageWatchManagerOAuth.1.svc" or
		/// "SCHMessageWatchManager.1.svc".
		/// </summary>
		private const string SCHMessageWatchManagerPath = "SCHMessageWatchManager{0}.1.svc";
		private const string SCHMessageCreatorManagerPath = "SCHMessageCreatorManager{0}.1.svc";
		private const string SCHOperationInfoManagerPath = "SCHOperationInfoManager{0}.1.svc";
		/// <summary>
		/// Inserted into the path templates only for the two OAuth authentication types; see
		/// CreateEndpointUri.
		/// </summary>
		private const string OAuthPath = "OAuth";

		/// <summary>
		/// Creates the MessageWatchManagerProxy based on the CommunicationSettings
		/// </summary>
		/// <returns>The created proxy</returns>
		public static SCHMessageWatchManagerProxy GetMessageWatchManagerProxy(GenericClient genericClient)
		{
			// Fails early with ServiceChannelException when no base URL is set, before any
			// credentials are read or a proxy is built.
			var communicationSettings = GetCommunicationSettings(genericClient);

			// The address comes from the authentication type as well as the base URL, so one
			// server can expose both OAuth and plain endpoints for the same service.
			var url = CreateEndpointUri(genericClient.ServerAuthenticationType, communicationSettings.ServiceChannelBaseUrl, SCHMessageWatchManagerPath);
			
			return SCHMessageWatchManagerProxy.CreateSchMessageWatchManagerProxy(genericClient, url);
		}

		/// <summary>
		/// Creates the MessageCreatorManagerProxy based on the CommunicationSettings
		/// </summary>
		/// <returns>The created proxy</returns>
		public static SCHMessageCreatorManagerProxy GetMessageCreatorManagerProxy(GenericClient genericClient)
		{
			var communicationSettings = GetCommunicationSettings(genericClient);

			var url = CreateEndpointUri(genericClient.ServerAuthenticationType, communicationSettings.ServiceChannelBaseUrl, SCHMessageCreatorManagerPath);

			return SCHMessageCreatorManagerProxy.CreateSchMessageCreatorManagerProxy(genericClient, url);
		}

		/// <summary>
		/// Creates the OperationInfoManagerProxy based on the CommunicationSettings
		/// </summary>
		/// <returns>The created proxy</returns>
		public static SCHOperationInfoManagerProxy GetOpInfoManagerProxy(GenericClient genericClient)
		{
			var communicationSettings = GetCommunicationSettings(genericClient);

			var url = CreateEndpointUri(genericClient.ServerAuthenticationType, communicationSettings.ServiceChannelBaseUrl, SCHOperationInfoManagerPath);

			return SCHOperationInfoManagerProxy.CreateSchOperationInfoManagerProxy(genericClient, url);
		}

		/// <summary>
		/// Checks that username and password is not null
		/// </summary>
		public static void VerifyUserNameAndPasswordNotNull(string userName, SecureString password)
		{
			// Empty and whitespace-only names are rejected too, but they are still reported as
			// ArgumentNullException.
			if (string.IsNullOrWhiteSpace(userName))
			{
				throw new ArgumentNullException(nameof(userName));
			}
			// Only null is rejected here; an empty SecureString passes.
			if (password == null)
			{
				throw new ArgumentNullException(nameof(password));
			}
		}

		/// <summary>
		/// Retrives the domain part from a username. If the username does not contain a domain, the machinename is
		/// returned
		/// </summary>
		public static string GetDomainFromUserName(string userName)
		{
			// Splits on backslash: "DOM\bob" gives "DOM". A name without a backslash, such as
			// "bob" or "bob@dom", counts as local and gets the machine name. A null name throws,
			// so callers verify it first.
			string[] parts = userName.Split('\\');
			if (parts.Length == 1)
			{
				return System.Environment.MachineName;
			}

			// With more than one backslash, only the text before the first one is returned.
			return parts[0];
		}

		/// <summary>
		/// Retrives the username part from a username. If the username does not contain a domain the full name is returned
		/// </summary>
		public static string GetNameFromUserName(string userName)
		{
			// "DOM\bob" gives "bob" and "bob" stays "bob". With more than one backslash, only the
			// second segment is returned.
			string[] parts = userName.Split('\\');
			if (parts.Length == 1)
			{
				return userName;
			}

			return parts[1];
		}

		/// <summary>
		/// Settings are read on every proxy creation, so a changed base URL applies to the next
		/// proxy built.
		/// </summary>
		private static CommunicationSettings GetCommunicationSettings(GenericClient genericClient)
		{
			var communicationSettings = genericClient.CommSettings;
			if (string.IsNullOrEmpty(communicationSettings.ServiceChannelBaseUrl))
			{
				throw new ServiceChannelException("ServiceChannelBaseUrl cannot be null or empty when calling the service.");
			}

			return communicationSettings;
		}

		/// <summary>
		/// Creates a <see cref="Uri"/> that will be used to setup the channels.
		/// Will return a <see cref="Uri"/> to the OAuth service path if <see cref="ServerAuthentication"/> is set to OAuth.
		/// Will return a <see cref="Uri"/> to the plain service path if <see cref="ServerAuthentication"/> is set to Windows, Anonymous or IdentityServer.
		/// </summary>
		/// <param name="authenticationType">Which authentication is used.</param>
		/// <param name="serverUri">The <see cref="Uri"/> to the server.</param>
		/// <param name="path">The path of the service.</param>
		/// <exception cref="InvalidOperationException">Thrown if <paramref name="authenticationType"/> has an invalid value.</exception>
		private static Uri CreateEndpointUri(ServerAuthentication authenticationType, string serverUri, string path)
		{
			var uriBuilder = new UriBuilder(new Uri(serverUri));
			// Only the scheme is forced here; host, port and query are kept from the base URL.
			// OAuth and IdentityServer always get HTTPS, while Windows, Anonymous and the debug
			// OAuth type get HTTP.
			switch (authenticationType)
			{
				case ServerAuthentication.OAuthSecure:

					uriBuilder.Path += string.Format(CultureInfo.InvariantCulture, path, OAuthPath);
					uriBuilder.Scheme = Uri.UriSchemeHttps;
					break;
				case ServerAuthentication.OAuthUnsecure:

					uriBuilder.Path += string.Format(CultureInfo.InvariantCulture, path, OAuthPath);
					uriBuilder.Scheme = Uri.UriSchemeHttp;
					break;
				case ServerAuthentication.LegacyWindows:
				case ServerAuthentication.LegacyWindowsCurrentUser:
					
					uriBuilder.Path += string.Format(CultureInfo.InvariantCulture, path, string.Empty);
					uriBuilder.Scheme = Uri.UriSchemeHttp;
					break;
				case ServerAuthentication.LegacyBasic:

					uriBuilder.Path += string.Format(CultureInfo.InvariantCulture, path, string.Empty);
					uriBuilder.Scheme = Uri.UriSchemeHttps;
					break;
				// New ServerAuthentication values must be added both here and in each proxy
				// factory, or creation throws.
				default:
					throw new InvalidOperationException("Authentication type not supported.");
			}

			return uriBuilder.Uri;
		}
	}
}
