/*
 * Two ILoginClient implementations that check a server login using the Url and Credentials set
 * beforehand. ADLoginClient gets a token from the identity provider under the server URL with the
 * Windows credentials, then logs in and out through a token-backed server command proxy. It
 * ignores both Login arguments. ADLoginClientLegacy instead passes the given instance id and token
 * straight to the proxy's Login.
 */
namespace VideoOS.Mobile.Utilities
{
	using System;
	using System.Net;
	using VideoOS.WebService.Common.ServerCommandService;
	using VideoOS.IdentityServer.Common;
	using VideoOS.IdentityServer.Common.Handlers;
	using IdentityServerToken = VideoOS.IdentityServer.Common.Handlers.IdentityServerToken;

	public class ADLoginClientLegacy : ILoginClient
	{
		public Uri Url { get; set; }

		public NetworkCredential Credentials { get; set; }

		public void Login(Guid instanceId, String currentToken)
		{
			// An empty user name creates the proxy without explicit credentials; otherwise the
			// name, password and domain are passed to it.
			if (String.IsNullOrEmpty(Credentials.UserName))
			{
				using (IServerCommandServiceProxy proxy = ServerCommandServiceProxy.CreateNew(Url.Host, Url.Port))
				{
					proxy.Login(instanceId, currentToken);
				}
			}
			else
			{
				using (IServerCommandServiceProxy proxy = ServerCommandServiceProxy.CreateNew(Url.Host, Url.Port, Credentials.UserName, Credentials.Password, Credentials.Domain))
				{
					proxy.Login(instanceId, currentToken);
				}
			}
		}
	}

	public class ADLoginClient : ILoginClient
	{
		public Uri Url { get; set; }

		public NetworkCredential Credentials { get; set; }

		public void Login(Guid instanceId, String currentToken)
		{
			var identityServerSettings = new IdentityServerClientSettings(new Uri(Url, "IDP"), "GrantValidatorClient", "windows_credentials");

			using (var identityTokenHandler = new IdentityServerWindowsTokenHandler(Credentials, identityServerSettings))
			using (var tokenCache = new IdentityServerToken.SimpleTokenCache(identityTokenHandler))
			using (IServerCommandServiceProxy proxy = ServerCommandServiceProxy.CreateNew(Url.Host, Url.Port, Url.Scheme.Equals(Uri.UriSchemeHttps), tokenCache))
			{
				// Login and Logout share one fresh correlation id, so the session opened for the
				// check is ended straight away.
				var correlationId = Guid.NewGuid();
				proxy.Login(correlationId, null);
				proxy.Logout(correlationId, null);
			}
		}
	}
}
