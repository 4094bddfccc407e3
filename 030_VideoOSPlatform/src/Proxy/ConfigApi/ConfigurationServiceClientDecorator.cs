/*
 * Runs configuration-service calls through one shared client that opens lazily and reconnects once
 * after a communication or disposal failure. Each public operation passes a lambda to a
 * CallWithRetry overload. That overload reads the client field under _lockOpenCall, calls Connect
 * when the field is null, and then invokes the lambda. Connect builds either an OAuth endpoint,
 * when the login settings carry an identity token cache, or an endpoint using Windows or basic
 * credentials. OpenConfigurationServiceClient then opens the client and stores it. CloseConnection
 * and Dispose null the field, so the next call builds a fresh client.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using System.Net;
using VideoOS.Platform.Util.Svc;
using static VideoOS.Platform.Util.ServiceUtil;
using System.ServiceModel.Security.Tokens;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IdentityModel.Policy;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    /// <summary>
    /// Owns at most one live service client at a time; every path that creates, replaces or clears
    /// it takes _lockOpenCall.
    /// </summary>
    internal class ConfigurationServiceClientDecorator : IDisposable
    {
        /// <summary>
        /// Null means no connection yet or the last one was closed; Connect fills it and
        /// CloseConnection clears it.
        /// </summary>
        private ConfigurationServiceClient _configurationServiceClient;

        /// <summary>
        /// Taken by CallWithRetry, Connect and CloseConnection; C# locks are reentrant, so Connect
        /// and CloseConnection can lock again while CallWithRetry already holds it.
        /// </summary>
        private object _lockOpenCall = new object();

        /// <summary>
        /// Read only when Connect builds a new client, so replacing it affects the next connection,
        /// not the one already open.
        /// </summary>
        private LoginSettings _loginSettings;

        internal ConfigurationServiceClientDecorator(LoginSettings loginSettings)
        {
            if (loginSettings == null)
            {
                throw new ArgumentNullException("loginSettings");
            }

            _loginSettings = loginSettings;
        }

        /// <summary>
        /// The network credentials have been changed, causing a new instance of Environment to be created, 
        /// and a new instance of ServerService to be created.  But the user is already logged in, so
        /// this version of ServerService will use the LoginSettings from the previous instance of ServerService.
        /// If there was no Identity Token, update the LoginSettings with the new version.
        /// </summary>
        /// <param name="loginSettings">The new login settings based on the changed network credentials</param>
        internal void UpdateLoginSettingsIfNoToken(LoginSettings loginSettings)
        {
            // The object casts force a reference comparison, so an equal but distinct instance
            // still counts as new. Settings that already hold a token are never replaced here.
            if (string.IsNullOrEmpty(_loginSettings.Token) && (object)_loginSettings != (object)loginSettings)
            {
                _loginSettings = loginSettings;
            }
        }

        internal ConfigurationItem GetItem(string path)
        {
            // With tracing on, the argument is logged before the call and the result after it; a
            // call that throws skips the after-log.
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetItem", path);

            ConfigurationItem ret =
                CallWithRetry((client) => client.GetItem(path));

            if (Factory.TraceCommunication)
                Factory.LogAfter("GetItem", ret);

            return ret;
        }

        internal ConfigurationItem[] GetItems(string itemType)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetItems", itemType);

            ConfigurationItem[] ret =
                CallWithRetry((client) => client.GetItems(itemType));

            if (Factory.TraceCommunication)
                Factory.LogAfter("GetItems", ret);

            return ret;
        }

        internal ValidateResult SetItem(ConfigurationItem item)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("SetItem", item);

            // Validation problems come back in the returned result; only a communication-level
            // failure goes through the retry handling.
            ValidateResult ret = CallWithRetry((client) => client.SetItem(item));

            return ret;
        }

        internal bool HasChildItems(string path)
        {
            return CallWithRetry((client) => client.HasChildItems(path));
        }

        internal ConfigurationItem[] GetChildItems(string path)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetChildItems", path);

            ConfigurationItem[] ret =
                CallWithRetry((client) => client.GetChildItems(path));

            if (Factory.TraceCommunication)
                Factory.LogAfter("GetChildItems", ret);

            return ret;
        }

        internal ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] filters)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetChildItemsHierarchy", path);

            ConfigurationItem[] ret =
                CallWithRetry((client) => client.GetChildItemsHierarchy(path, itemTypes, filters));

            if (Factory.TraceCommunication)
                Factory.LogAfter("GetChildItemsHierarchy", ret);

            return ret;
        }

        internal ConfigurationItem[] QueryItems(ItemFilter filter, int maxResults)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("QueryItems", "");

            ConfigurationItem[] ret =
                CallWithRetry((client) => client.QueryItems(filter, maxResults));

            if (Factory.TraceCommunication)
                Factory.LogAfter("QueryItems", ret);

            return ret;
        }

        internal ConfigurationItem ConstructItem(string itemType, Property[] properties)
        {
            return CallWithRetry((client) => client.ConstructItem(itemType, properties));
        }
        internal ConfigurationItem ConstructChildItem(string itemType, string parentPath)
        {
            return CallWithRetry((client) => client.ConstructChildItem(itemType, parentPath));
        }

        internal ValidateResult ValidateItem(ConfigurationItem item)
        {
            return CallWithRetry((client) => client.ValidateItem(item));
        }

        internal void DeleteItem(string path)
        {
            // Uses the void overload of CallWithRetry, since the call returns nothing.
            CallWithRetry((client) => client.DeleteItem(path));
        }

        internal ConfigurationItem[] GetDependantItems(string path)
        {
            return CallWithRetry((client) => client.GetDependantItems(path));
        }

        internal MethodInfo[] GetMethodInfos()
        {
            return CallWithRetry((client) => client.GetMethodInfos());
        }
        internal MethodInfo GetMethodInfo(string methodId)
        {
            return CallWithRetry((client) => client.GetMethodInfo(methodId));
        }
        internal ConfigurationItem InvokeMethod(ConfigurationItem item, string method)
        {
            return CallWithRetry((client) => client.InvokeMethod(item, method));
        }

        internal Dictionary<string, string> GetTranslations(string languageId)
        {
            return
                CallWithRetry((client) => client.GetTranslations(languageId));
        }

        /// <summary>
        /// Closes the client if one exists; a later call on this instance finds the field null and
        /// reconnects through CallWithRetry.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && _configurationServiceClient != null)
            {
                // Close is called here without the Abort fallback used in CloseConnection, so an
                // exception from Close propagates and the field is not cleared.
                _configurationServiceClient.Close();
                _configurationServiceClient = null;
            }
        }

        /// <summary>
        /// Void twin of the generic CallWithRetry below; the catch handling is the same, with no
        /// return value.
        /// </summary>
        private void CallWithRetry(Action<ConfigurationServiceClient> call)
        {
            try
            {
                // The client is picked up under the lock, but the first attempt itself runs
                // outside it; Connect checks for null again under the lock.
                ConfigurationServiceClient client;
                // Only the pick-up and lazy connect are locked, so concurrent callers can use the
                // same client at once.
                lock (_lockOpenCall)
                {
                    if (_configurationServiceClient == null)
                    {
                        Connect();
                    }
                    client = _configurationServiceClient;
                }

                // Runs against the local copy, so another thread replacing the field does not
                // change which client this attempt uses.
                call(client);
            }
            catch (FaultException)
            {
                //Succesfully made the call but got back SOAP FaultException.
                //Dont retry and rethrow so the higher layer can catch and 
                //handle approprietly
                throw;
            }
            catch (CommunicationException ex)
            {
                //A WCFException - normaly a communication problem. Retry
                lock (_lockOpenCall)
                {
                    //If the client is no longer logged in, just rethrow the original exception with the client.
                    //This is how login failures are reported.
                    if (IsUnauthorizedLogin(ex))
                    {
                        // Closing before rethrowing means the next call reconnects with whatever
                        // login settings are current by then.
                        CloseConnection();
                        throw;
                    }

                    // A single retry on a fresh client while holding the lock; if the retry
                    // throws, the exception goes to the caller unretried and other callers wait
                    // until it finishes.
                    CloseConnection();
                    Connect();
                    call(_configurationServiceClient);
                }
            }
            catch (ObjectDisposedException)
            {
                //Something else has gone wrong. Retry to recover
                lock (_lockOpenCall)
                {
                    // Reached when the captured client was already disposed, for example after
                    // another thread closed it between pick-up and use; recovery is one reconnect
                    // and retry.
                    CloseConnection();
                    Connect();
                    call(_configurationServiceClient);
                }
            }
        }
        /// <summary>
        /// Expects a WebException two InnerException levels below the CommunicationException,
        /// carrying an HttpWebResponse. A missing level makes the null-conditional chain yield
        /// null, and null compared to Unauthorized is false, so only an actual 401 returns true.
        /// </summary>
        private static bool IsUnauthorizedLogin(CommunicationException ex)
        {
            var innerException = ex?.InnerException?.InnerException;
            var innerWebException = innerException as WebException;

            var response = innerWebException?.Response as HttpWebResponse;
            return response?.StatusCode == HttpStatusCode.Unauthorized;
        }

        /// <summary>
        /// Callers go through here for every operation that returns a value; a FaultException is
        /// caught first because it derives from CommunicationException and would otherwise be
        /// retried.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<ConfigurationServiceClient, TResult> call)
        {
            TResult ret;

            try
            {
                ConfigurationServiceClient client;
                lock (_lockOpenCall)
                {
                    if (_configurationServiceClient == null)
                    {
                        Connect();
                    }
                    client = _configurationServiceClient;
                }
                // The first attempt runs outside the lock on the client captured above.
                ret = call(client);
            }
            catch (FaultException)
            {
                //Succesfully made the call but got back SOAP FaultException.
                //Dont retry and rethrow so the higher layer can catch and 
                //handle approprietly
                throw;
            }
            catch (CommunicationException ex)
            {
                //A WCFException - normaly a communication problem. Retry
                lock (_lockOpenCall)
                {
                    //If the client is no longer logged in, just rethrow the original exception with the client.
                    //This is how login failures are reported.
                    if (IsUnauthorizedLogin(ex))
                    {
                        CloseConnection();
                        throw;
                    }

                    CloseConnection();
                    Connect();
                    // The result of the retried call becomes the return value; the first attempt's
                    // failure is discarded.
                    ret = call(_configurationServiceClient);
                }
            }
            catch (ObjectDisposedException)
            {
                //Something else has gone wrong. Retry to recover
                lock (_lockOpenCall)
                {
                    CloseConnection();
                    Connect();
                    // Same single reconnect-and-retry as the communication branch, without the
                    // unauthorized check.
                    ret = call(_configurationServiceClient);
                }
            }

            return ret;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        private void Connect()
        {
            // Callers already hold this lock, but taking it again keeps Connect correct if it is
            // ever called alone.
            lock (_lockOpenCall)
            {
                // The second null check stops two threads that both saw null from each opening a
                // client.
                if (_configurationServiceClient == null)
                {
                    // A "BasicUser" is an AD user, but they authenticate using HTTPS and specify to use NTLM authentication instead
                    // of relying on Kerberos.
                    // A "WindowsUser" is in most cases an AD user, but will (except in one special case) be using Kerberos either
                    // with a user logged into AD on the machine, or (in the one special case) using a specific username/password on Windows.
                    // Either way, they both use "Windows User" type login.  Neither use claims.

                    //If the identity token cache is set (which means the server is configured for AD or Basic user tokens) use Oauth over HTTP

                    if (_loginSettings.IdentityTokenCache != null)
                    {
                        var tmpUri = new UriBuilder(_loginSettings.Uri.Scheme, _loginSettings.Uri.DnsSafeHost, _loginSettings.Uri.Port, @"/ManagementServer/ConfigurationApiServiceOAuth.svc");
                        Uri oAuthUri = tmpUri.Uri;
                        // The flag passed to the helper is true only when the login Uri uses
                        // https.
                        Binding oAuthWsHttp2lBinding = ServiceApiSvcHelper.GetOAuthBinding(oAuthUri.Scheme == Uri.UriSchemeHttps);

                        // The SPN identity tells WCF which service principal to expect at the
                        // endpoint.
                        var endpoint = new EndpointAddress(
                            oAuthUri, 
                            EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(oAuthUri)));

                        ConfigurationServiceClient configApiServiceOAuth2Client = new ConfigurationServiceClient(oAuthWsHttp2lBinding, endpoint);
                        // WCF endpoint behaviors must be added before the client opens, so the
                        // token behavior is attached here, ahead of configuring and opening.
                        configApiServiceOAuth2Client.Endpoint.EndpointBehaviors.Add(new AddTokenBehavior(_loginSettings));

                        VideoOS.Platform.Util.Svc.ServiceApiSvcHelper.ConfigureEndpoint(configApiServiceOAuth2Client.Endpoint);

                        OpenConfigurationServiceClient(configApiServiceOAuth2Client, oAuthUri.ToString());

                        return; //skip to the end.
                    }
                    else
                    {
                        var isBasicUser = _loginSettings.IsBasicUser;
                        // Authority includes the port unless it is the scheme's default, e.g.
                        // "srv:8080" but just "srv" for http on port 80.
                        var appDomain = _loginSettings.Uri.Authority;

                        string uriString;
                        if (isBasicUser)
                        {
                            // Valid values for Basic Uri are Authority(includes port) or Dns(excludes port) with a port 80.
                            if (_loginSettings.Uri.Port == 80)
                            {
                                // EndpointAddress constructor requires a Uri using HTTPS for the IsBasic Binding, so take the host
                                appDomain = _loginSettings.Uri.Host;
                            }
                            uriString = string.Format("https://{0}/ManagementServer/ConfigurationApiService.svc", appDomain);
                        }
                        else
                        {
                            // Windows logins always use plain http here, whatever the login
                            // scheme; the WSHttpBinding from GetBinding provides message-level
                            // Windows security.
                            uriString = string.Format("http://{0}/ManagementServer/ConfigurationApiService.svc", appDomain);
                        }

                        var tmp = new UriBuilder(uriString);
                        Uri uri = tmp.Uri;
                        // The corporate flag is always true here, so a basic user gets transport
                        // security with HTTP Basic credentials.
                        Binding wsHttpBinding = GetBinding(isBasicUser, true);

                        var spn = SpnFactory.GetSpn(uri);

                        var endpoint = new EndpointAddress(
                            uri,
                            EndpointIdentity.CreateSpnIdentity(spn));

                        ConfigurationServiceClient configurationServiceClient = new ConfigurationServiceClient(wsHttpBinding, endpoint);
                        if (isBasicUser)
                        {
                            // The user name is sent with a "[BASIC]\" prefix ahead of the account
                            // name taken from the network credential.
                            configurationServiceClient.ClientCredentials.UserName.UserName =
                                "[BASIC]\\" + _loginSettings.NetworkCredential.UserName;
                            configurationServiceClient.ClientCredentials.UserName.Password = _loginSettings.NetworkCredential.Password;
                            // ChainTrust accepts the server's SSL certificate only if it chains to
                            // a trusted root.
                            configurationServiceClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                                new X509ServiceCertificateAuthentication
                                {
                                    CertificateValidationMode = X509CertificateValidationMode.ChainTrust
                                };
                        }
                        else
                        {
                            // For Windows logins the whole NetworkCredential is handed over, so
                            // Kerberos or NTLM negotiation uses it directly.
                            configurationServiceClient.ClientCredentials.Windows.ClientCredential = _loginSettings.NetworkCredential;
                        }

                        // The URI string is passed along only for the trace log.
                        OpenConfigurationServiceClient(configurationServiceClient, uriString);
                    }
                }
            }
        }

        private void OpenConfigurationServiceClient(ConfigurationServiceClient configurationServiceClient, string uriString)
        {
            // After Open returns, the state is polled every 5 ms for up to about one second.
            configurationServiceClient.Open();

            Thread.Sleep(10);
            DateTime endTime = DateTime.Now.AddSeconds(1);
            while (DateTime.Now < endTime)
            {
                if (configurationServiceClient.State == CommunicationState.Opened)
                    break;

                Thread.Sleep(5);
            }

            // Not reaching Opened is only logged; the client is stored and used either way.
            if (configurationServiceClient.State != CommunicationState.Opened)
            {
                Factory.Log("Service Constructor", "ConfigurationServiceClientDecorator: Soap client not open after 1 seconds?");
            }

            // Stored only after Open returns; if Open throws, the field stays null and the
            // exception reaches CallWithRetry.
            _configurationServiceClient = configurationServiceClient;

            if (Factory.TraceCommunication)
                Factory.Log("Service Constructor", "Username:" + _loginSettings.Name + ", URL=" + uriString);
        }

        protected internal virtual void CloseConnection()
        {
            // Same lock as Connect, so a close cannot interleave with a connect on another thread.
            lock (_lockOpenCall)
            {
                try
                {
                    if (_configurationServiceClient != null)
                    {
                        // Close performs a graceful shutdown and can throw, for example on a
                        // faulted channel; the catch then falls back to Abort, which tears the
                        // channel down at once.
                        _configurationServiceClient.Close();
                    }
                }
                catch
                {
                    if (_configurationServiceClient != null)
                    {
                        _configurationServiceClient.Abort();
                    }
                }

                // Cleared on both the Close and the Abort path, so the next call always builds a
                // new client.
                _configurationServiceClient = null;
            }
        }

        /// <summary>
        /// Builds either a message-secured WSHttpBinding for Windows logins or a BasicHttpBinding
        /// for basic logins; the message size and string length limits are raised to int.MaxValue
        /// so large item lists are not rejected.
        /// </summary>
        private static Binding GetBinding(bool IsBasic, bool isCorporate)
        {
            Binding binding;
            if (!IsBasic)
            {
                WSHttpBinding sBinding = new WSHttpBinding();

                // Message-level Windows credentials give authentication and protection over plain
                // http.
                sBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                sBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                sBinding.MaxReceivedMessageSize = int.MaxValue;
                sBinding.MaxBufferPoolSize = int.MaxValue;
                sBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

                // All four timeouts are 30 minutes, so long server operations are not cut off
                // early.
                var timeout = TimeSpan.FromMinutes(30);
                sBinding.SendTimeout = timeout;
                sBinding.OpenTimeout = timeout;
                sBinding.CloseTimeout = timeout;
                sBinding.ReceiveTimeout = timeout;

                binding = sBinding;
            }
            else
            {

                BasicHttpBinding sBinding = new BasicHttpBinding();

                sBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                sBinding.MaxReceivedMessageSize = int.MaxValue;
                sBinding.MaxBufferSize = int.MaxValue;
                sBinding.MaxBufferPoolSize = int.MaxValue;
                // StrongWildcard makes host name matching ignore the host part of the address.
                sBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                sBinding.MessageEncoding = WSMessageEncoding.Text;
                sBinding.TextEncoding = Encoding.UTF8;
                sBinding.UseDefaultWebProxy = true;
                sBinding.AllowCookies = false;
                sBinding.Namespace = "VideoOS.ConfigurationAPI";
                // Connect always passes true, so the unsecured None mode is not reached from this
                // file.
                if (isCorporate)
                {
                    sBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                    sBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                }
                else
                    sBinding.Security.Mode = BasicHttpSecurityMode.None;

                // Basic logins get 10-minute timeouts, shorter than the 30 minutes used for
                // Windows logins.
                var timeout = TimeSpan.FromMinutes(10);
                sBinding.SendTimeout = timeout;
                sBinding.OpenTimeout = timeout;
                sBinding.CloseTimeout = timeout;
                sBinding.ReceiveTimeout = timeout;

                binding = sBinding;
            }
            return binding;
        }
    }
}
