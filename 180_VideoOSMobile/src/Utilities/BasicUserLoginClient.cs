/*
 * Two ILoginClient implementations for user-name and password logins. BasicUserLoginClient uses a
 * resource-owner password grant against the identity provider under Url, then logs in and straight
 * out through a token-backed proxy. It ignores the Domain and both Login arguments.
 * BasicUserLoginClientLegacy calls the server command service over HTTPS with HTTP Basic
 * authentication, sending the user under the "[BASIC]" domain with the given instance id and
 * token.
 */
namespace VideoOS.Mobile.Utilities
{
	using System;
	using System.Diagnostics;
	using System.Net;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.Text;
	using System.Xml;
	using VideoOS.IdentityServer.Common;
	using VideoOS.IdentityServer.Common.Handlers;
	using IdentityServerToken = VideoOS.IdentityServer.Common.Handlers.IdentityServerToken;
	using VideoOS.Mobile.CorporateBasicLogin;
	using VideoOS.WebService.Common.ServerCommandService;

	public class BasicUserLoginClient : ILoginClient
	{
		public Uri Url { get; set; }

		public NetworkCredential Credentials { get; set; }

		public void Login(Guid instanceId, String currentToken)
		{
			// Same identity-provider URL and client id as ADLoginClient, but with the "password"
			// grant and a ResourceOwnerTokenHandler fed by name and password.
			var identityServerSettings = new IdentityServerClientSettings(new Uri(Url, "IDP"), "GrantValidatorClient", "password");

			using (var identityTokenHandler = new ResourceOwnerTokenHandler(Credentials.UserName, Credentials.Password, identityServerSettings))
			using (var tokenCache = new IdentityServerToken.SimpleTokenCache(identityTokenHandler))
			using (IServerCommandServiceProxy proxy = ServerCommandServiceProxy.CreateNew(Url.Host, Url.Port, Url.Scheme.Equals(Uri.UriSchemeHttps), tokenCache))
			{
				var correlationId = Guid.NewGuid();
				proxy.Login(correlationId, null);
				proxy.Logout(correlationId, null);
			}
		}
	}

	public class BasicUserLoginClientLegacy : ILoginClient
	{
		public NetworkCredential Credentials { get; set; }

		public Uri Url { get; set; }

		/// <summary>
		/// Only the host is filled in, so the service is reached over https on the default port
		/// whatever scheme or port Url has.
		/// </summary>
		private const string BASIC_USER_CORPORATE_SERVICE_FORMAT = "https://{0}/ManagementServer/ServerCommandService.svc";

		public void Login(Guid instanceId, String currentToken)
		{
			var url = new UriBuilder(Url).Uri;

			var credential = Credentials.GetCredential(url, "Basic");
			if (credential == null)
			{
				Trace.WriteLine("Unable to find basic credentials for XPCO");
			}

			// The domain is always replaced with "[BASIC]", so the user-name check below always
			// takes the prefixed form: user "operator" is sent as "[BASIC]\operator".
			NetworkCredential basicUserCredential = new NetworkCredential(credential.UserName, credential.Password, "[BASIC]");

			var basicUserServiceUrl = new Uri(string.Format(BASIC_USER_CORPORATE_SERVICE_FORMAT, url.Host));

			// The endpoint identity is the SPN "host/localhost" whatever the target host is.
			var client = new ServerCommandServiceClient(GetBasicBinding(), new EndpointAddress(basicUserServiceUrl, EndpointIdentity.CreateSpnIdentity("host/localhost")));
			var userName = string.IsNullOrEmpty(basicUserCredential.Domain) ? basicUserCredential.UserName : basicUserCredential.Domain + "\\" + basicUserCredential.UserName;

			client.ClientCredentials.UserName.UserName = userName;
			client.ClientCredentials.UserName.Password = basicUserCredential.Password;

			try
			{
				client.Open();
				client.Login(instanceId, currentToken);
			}
			finally
			{
				// Runs even when Open or Login fails; a faulted channel is aborted, so the first
				// exception still reaches CheckLogin.
				if (client.State == CommunicationState.Faulted)
				{
					client.Abort();
				}
				else
				{
					client.Close();
				}
			}
		}

		/// <summary>
		/// Plain SOAP over HTTPS, where the transport sends HTTP Basic credentials taken from
		/// ClientCredentials.UserName. Message sizes and reader quotas are set to their maxima, and
		/// the system web proxy is used.
		/// </summary>
		private static Binding GetBasicBinding()
		{
			return new BasicHttpBinding
			{
				Security =
					{
						Mode = BasicHttpSecurityMode.Transport,
						Transport =
							{
								ClientCredentialType = HttpClientCredentialType.Basic
							}
					},
				MaxBufferPoolSize = int.MaxValue,
				MaxReceivedMessageSize = int.MaxValue,
				BypassProxyOnLocal = false,
				HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
				MessageEncoding = WSMessageEncoding.Text,
				TextEncoding = Encoding.UTF8,
				UseDefaultWebProxy = true,
				AllowCookies = false,
				ReaderQuotas = XmlDictionaryReaderQuotas.Max
			};
		}
	}
}
