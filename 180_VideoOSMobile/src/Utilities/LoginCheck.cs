/*
 * Decides whether a server URL and user can log in, and returns a LoginCheckResult instead of
 * throwing. Each public check runs three steps in order: parse the URL and probe its host and port
 * over TCP, turn the name and password into a NetworkCredential, then log in with a token-based
 * client. A step runs only while the result is still LoginSuccess. CheckLogin maps exceptions to
 * outcomes, and certain failures are retried with the matching legacy client.
 */
namespace VideoOS.Mobile.Utilities
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.ServiceModel;
	using System.Web.Services.Protocols;
	using VideoOS.WebService.Common.ServerCommandService;

	public static class LoginCheck
	{
		/// <summary>
		/// LoginSuccess also stands for "step passed" between the stages of a check.
		/// </summary>
		public enum LoginCheckResult
		{
			InvalidServerUriFormat,
			InvalidusernameFormat,
			InvalidPasswordFormat,
			LoginFailedServerNotFound,
			LoginFailedInvalidUser,
			LoginSuccess,
			RequireAdministrativeRights
		}

		/// <summary>
		/// Fault codes that CheckLogin treats as a rejected user rather than an unreachable server.
		/// </summary>
		private const string UnauthorisedAccessExceptionString = "51000";
		private const string UnauthorisedAccessExceptionDueToTimeProfileString = "50000";

		public static LoginCheckResult CheckADLogin(string serverUri, string username, string password)
		{
			var result = ValidateServerUrl(serverUri, out Uri uri);

			NetworkCredential credentials = null;

			if (result == LoginCheckResult.LoginSuccess)
			{
				result = PrepareCredentials(username, password, out credentials);
			}

			if (result == LoginCheckResult.LoginSuccess)
			{
				result = CheckLogin(new ADLoginClient(), uri, credentials);
			}

			// fall back to the legacy login client
			if (result == LoginCheckResult.LoginFailedServerNotFound || result == LoginCheckResult.LoginFailedInvalidUser)
			{
				result = CheckLogin(new ADLoginClientLegacy(), uri, credentials);
			}

			return result;
		}

		public static LoginCheckResult CheckBasicLogin(string serverUri, string username, string password)
		{
			var result = ValidateServerUrl(serverUri, out Uri uri);

			NetworkCredential credentials = null;

			if (result == LoginCheckResult.LoginSuccess)
			{
				result = PrepareCredentials(username, password, out credentials);
			}

			if (result == LoginCheckResult.LoginSuccess)
			{
				result = CheckLogin(new BasicUserLoginClient(), uri, credentials);
			}

			// fall back to the legacy login client
			if (result == LoginCheckResult.LoginFailedServerNotFound)
			{
				result = CheckLogin(new BasicUserLoginClientLegacy(), uri, credentials);
			}

			return result;
		}

		private static LoginCheckResult ValidateServerUrl(string serverUri, out  Uri uri)
		{
			uri = null;
			try
			{
				uri = new Uri(serverUri);
			}
			catch (Exception)
			{
				return LoginCheckResult.InvalidServerUriFormat;
			}

			try
			{
				// The connect is waited on for at most 5 seconds. A timeout gives false, and a
				// refused or unresolvable host surfaces as an AggregateException wrapping a
				// SocketException.
				var status = new TcpClient().ConnectAsync(uri.Host, uri.Port).Wait(TimeSpan.FromSeconds(5));
				if (!status)
				{
					return LoginCheckResult.LoginFailedServerNotFound;
				}
			}
			catch (AggregateException ex) when (ex.InnerException is SocketException)
			{
				return LoginCheckResult.LoginFailedServerNotFound;
			}
			catch (ArgumentException)
			{
				return LoginCheckResult.InvalidServerUriFormat;
			}

			return LoginCheckResult.LoginSuccess;
		}

		private static LoginCheckResult PrepareCredentials(string username, string password, out NetworkCredential credentials)
		{
			credentials = null;
			if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
			{
				// An empty name or password selects the credentials of the current security
				// context.
				credentials = CredentialCache.DefaultNetworkCredentials;
			}
			else
			{
				var tokens = username.Split('\\');
				if (tokens.Length > 2)
				{
					return LoginCheckResult.InvalidusernameFormat;
				}
				credentials = tokens.Length == 1 ? new NetworkCredential(tokens[0], password) : new NetworkCredential(tokens[1], password, tokens[0]);
			}
			return LoginCheckResult.LoginSuccess;
		}

		private static LoginCheckResult CheckLogin(ILoginClient loginClient, Uri serverUrl, NetworkCredential credentials)
		{
			try
			{
				loginClient.Credentials = credentials;
				loginClient.Url = serverUrl;
				// A fresh instance id and an empty token are passed; the token-based clients
				// ignore both.
				loginClient.Login(Guid.NewGuid(), "");
				return LoginCheckResult.LoginSuccess;
			}
			catch (Exception exception)
			{
				// A 401 reply, thrown directly or wrapped one level deep, means the server
				// rejected the user.
				var exp = (exception as WebException) ?? exception.InnerException as WebException;
				if (exp != null && (exp.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
				{
					return LoginCheckResult.LoginFailedInvalidUser;
				}

				var soapException = exception as SoapException;
				if ((soapException?.Detail.InnerText.Equals(UnauthorisedAccessExceptionString, StringComparison.OrdinalIgnoreCase) == true) ||
					(soapException?.Detail.InnerText.Equals(UnauthorisedAccessExceptionDueToTimeProfileString, StringComparison.OrdinalIgnoreCase) == true))
				{
					return LoginCheckResult.LoginFailedInvalidUser;
				}

				// SOAP and WCF faults are matched against the two unauthorised codes: in the
				// detail text for SOAP faults and in the fault code name for WCF faults.
				var serviceModelFaultExceptionException = exception as FaultException<System.ServiceModel.ExceptionDetail>;
				if ((serviceModelFaultExceptionException?.Code.Name.Equals(UnauthorisedAccessExceptionString, StringComparison.OrdinalIgnoreCase) == true) ||
					(serviceModelFaultExceptionException?.Code.Name.Equals(UnauthorisedAccessExceptionDueToTimeProfileString, StringComparison.OrdinalIgnoreCase) == true))
				{
					return LoginCheckResult.LoginFailedInvalidUser;
				}
			}

			// Success returns inside the try, so this line is reached only for an exception that
			// none of the checks matched.
			return LoginCheckResult.LoginFailedServerNotFound;
		}
	}
}
