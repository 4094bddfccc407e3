/*
 * Turns a server address, user name and password into a LoginCheckResult and, through Validate,
 * into a message from LoginCheckStrings. The three-argument CheckLogin validates the address and
 * host, builds a credential cache and picks a SOAP or Basic login client from LoginClientFactory.
 * It tries the newer service path before falling back to the older one. The two-argument
 * CheckLogin makes one login attempt and sorts the exception into invalid user or server not
 * found.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Web.Services.Protocols;

using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.InstallerWizard
{
    public static class LoginCheck
    {
        /// <summary>
        /// Indexed by the numeric value of LoginCheckResult, so the order here must match the enum
        /// values; LoginSuccess (5) maps to the empty string.
        /// </summary>
        public static string[] LoginCheckStrings = new string[]
        {
            Strings.INVALIDURI,
            Strings.INVALIDUSERNAME,
            Strings.CHECKUSERPASSWORD,
            Strings.SERVERNOTFOUND,
            Strings.COULDNOTLOGIN,
            ""
        };

        public enum LoginCheckResult
        {
            InvalidServerUriFormat = 0,
            InvalidusernameFormat = 1,
            InvalidPasswordFormat = 2,
            LoginFailedServerNotFound = 3,
            LoginFailedInvalidUser = 4,
            LoginSuccess = 5,
            RequireAdminRights = 6
        }

        private const string UnauthorisedAccessExceptionString = "51000";
        private const string UnauthorisedAccessExceptionDueToTimeProfileString = "50000";

        public static LoginCheckResult CheckLogin(string serverUri, string username, string password)
        {
            Uri uri;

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
                // This resolution is only a pre-check and its result is discarded; a socket error
                // here ends the check early as server not found.
                Dns.GetHostEntry(uri.Host);
            }
            catch (System.Net.Sockets.SocketException)
            {
                return LoginCheckResult.LoginFailedServerNotFound;
            }
            catch (System.ArgumentException)
            {
                return LoginCheckResult.InvalidServerUriFormat;
            }
            catch (Exception)
            {
                // Need to be able to connect through a proxy, so we continue on to login.
            }

            CredentialCache loginCredentials = new CredentialCache();
            bool isBasicUserLogin = false;
            // Without both a user name and a password, the current Windows identity is offered
            // through Negotiate.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                loginCredentials.Add(uri, "Negotiate", CredentialCache.DefaultNetworkCredentials);
            }
            else
            {
                // For example, "alice" gives one part and a Basic login, "dom\alice" gives two
                // parts and Negotiate with domain "dom", and "a\b\c" gives three parts and is
                // rejected.
                string[] parts = username.Split(new char[] { '\\' });
                if (parts.Length > 2)
                {
                    return LoginCheckResult.InvalidusernameFormat;
                }
                else if (parts.Length == 1)
                {
                    loginCredentials.Add(uri, "Basic", new NetworkCredential(parts[0], password));
                    isBasicUserLogin = true;
                }
                else
                {
                    loginCredentials.Add(uri, "Negotiate", new NetworkCredential(parts[1], password, parts[0]));
                }
            }

            // Try new location first.
            ILoginClient client = LoginClientFactory.CreateLoginClient(false, SurveillanceType.MeltaLioCorporate);
            client.Credentials = loginCredentials;
            LoginCheckResult loginResult;
            if (isBasicUserLogin == false)
            {
                // Negotiate logins go to the SOAP endpoint; only Basic logins use the WCF service
                // path on the Basic client.
                loginResult = CheckLogin(client, string.Format("{0}/ServerAPI/ServerCommandService.asmx", serverUri));
            }
            else
            {
                ILoginClient basicClient =
                    LoginClientFactory.CreateLoginClient(true, SurveillanceType.MeltaLioCorporate);
                basicClient.Credentials = loginCredentials;
                loginResult = CheckLogin(basicClient, string.Format("{0}/ManagementServer/ServerCommandService.svc", serverUri));
            }

            // Unclassified failures also come back as server not found, so this retry runs after
            // those too. It uses the SOAP client even for a Basic login, with the same credential
            // cache.
            if (loginResult == LoginCheckResult.LoginFailedServerNotFound)
            {
                // If the new location didn't work, try the old location.
                loginResult = CheckLogin(client,
                    string.Format("{0}/servercommandservice/servercommandservice.asmx", serverUri));
            }
            return loginResult;
        }

        public static LoginCheckResult CheckLogin(ILoginClient loginClient, string serverUrl)
        {
            try
            {
                loginClient.Url = serverUrl;
                // A fresh instance id and an empty token are sent. Getting past this call without
                // an exception is the only success signal, and the returned object is ignored.
                loginClient.Login(Guid.NewGuid(), "");
                return LoginCheckResult.LoginSuccess;
            }
            catch (Exception ex)
            {
                WebException webException = null;
                // Looks one level deep for a WebException because it may arrive wrapped. A
                // WebException without a 401 response skips the SOAP and WCF checks below.
                if (ex is WebException)
                {
                    webException = ex as WebException;
                }
                else if (ex.InnerException is WebException)
                {
                    webException = ex.InnerException as WebException;
                }
                if (webException != null)
                {
                    HttpWebResponse response = webException.Response as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return LoginCheckResult.LoginFailedInvalidUser;
                    }
                }
                else if (ex is SoapException)
                {
                    SoapException soapException = ex as SoapException;
                    // The fault detail text is compared, ignoring case, with the two
                    // unauthorised-access codes; any other SOAP fault falls through.
                    if (soapException.Detail.InnerText.Equals(UnauthorisedAccessExceptionString, StringComparison.OrdinalIgnoreCase)
                        || soapException.Detail.InnerText.Equals(UnauthorisedAccessExceptionDueToTimeProfileString, StringComparison.OrdinalIgnoreCase))
                    {
                        return LoginCheckResult.LoginFailedInvalidUser;
                    }
                }
                else if (ex is FaultException<ExceptionDetail>)
                {
                    FaultException<ExceptionDetail> faultException = ex as FaultException<ExceptionDetail>;
                    // For WCF faults the same codes are matched against the fault code name rather
                    // than a detail text.
                    if (faultException.Code.Name.Equals(UnauthorisedAccessExceptionString, StringComparison.OrdinalIgnoreCase)
                        || faultException.Code.Name.Equals(UnauthorisedAccessExceptionDueToTimeProfileString, StringComparison.OrdinalIgnoreCase))
                    {
                        return LoginCheckResult.LoginFailedInvalidUser;
                    }
                }

            }
            // Any failure not recognised above is reported as an unreachable server, which also
            // triggers the fallback path in the caller.
            return LoginCheckResult.LoginFailedServerNotFound;
        }

        /// <summary>
        /// Validates provided user credentional with given hostname.
        /// </summary>
        /// <param name="hostname"></param>
        /// <param name="username">maybe null</param>
        /// <param name="password">maybe null</param>
        /// <returns>Empty string if validation is successful, otherwise error message string.</returns>
        public static string Validate(string hostname, string username, string password)
        {
            // The result's enum value is the array index, so LoginFailedInvalidUser (4) yields the
            // COULDNOTLOGIN text.
            return LoginCheckStrings[(int)CheckLogin(hostname, username, password)];
        }
    }
}
