/*
 * Wraps a WCF ConfigurationServiceClient so that configuration API calls open a connection on
 * first use, reconnect and repeat once after a communication failure, and log when communication
 * tracing is on. Each configuration operation passes a lambda to CallWithRetry. CallWithRetry
 * opens a client through Connect when none exists, runs the call, and on CommunicationException or
 * ObjectDisposedException closes, reconnects and runs it a second time. Connect chooses an OAuth
 * endpoint when the login settings carry an identity token cache, otherwise an https endpoint for
 * basic users or an http endpoint with Windows credentials. One client instance is shared by all
 * calls and is cleared by CloseConnection or Dispose.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using System.Xml;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Svc;
using BasicHttpBinding = System.ServiceModel.BasicHttpBinding;
using BasicHttpSecurityMode = System.ServiceModel.BasicHttpSecurityMode;
using HttpClientCredentialType = System.ServiceModel.HttpClientCredentialType;
using WSHttpBinding = System.ServiceModel.WSHttpBinding;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    internal class ConfigurationClientDecorator : IConfigurationClientDecorator, IDisposable
    {
        /// <summary>
        /// Shared client. Null means no connection is open. Only OpenConfigurationServiceClient
        /// sets it, and CloseConnection and Dispose clear it, so the next call reconnects.
        /// </summary>
        private ConfigurationServiceClient _configurationServiceClient = null;

        /// <summary>
        /// Read by Connect each time a client is built. A replacement from
        /// UpdateLoginSettingsIfNoToken only takes effect at the next reconnect.
        /// </summary>
        private LoginSettings _loginSettings;
        /// <summary>
        /// Serializes Connect, CloseConnection and the retry paths so two threads do not build or
        /// tear down the shared client at the same time. Monitor locks are reentrant, so Connect
        /// can lock again while CallWithRetry already holds this lock.
        /// </summary>
        readonly object _lockOpenCall = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "login")]
        internal ConfigurationClientDecorator(LoginSettings loginSettings)
        {
            // The settings are dereferenced in Connect, so a null would otherwise only fail at the
            // first call.
            if (loginSettings == null)
                throw new ArgumentNullException("loginSettings");

            _loginSettings = loginSettings;
        }

        public void UpdateLoginSettingsIfNoToken(LoginSettings loginSettings)
        {
            // The settings are swapped only while the current ones have no token and the argument
            // differs by !=. A client that is already open keeps using the settings it was built
            // with.
            if (string.IsNullOrEmpty(_loginSettings.Token) && _loginSettings != loginSettings)
                _loginSettings = loginSettings;
        }


        public ConfigurationItem GetItem(string path)
        {
            // Before and after logging happens only while tracing is on, around the same retried
            // call.
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetItem", path);
            var item = CallWithRetry(client => client.GetItem(path));
            if (Factory.TraceCommunication)
                Factory.LogAfter("GetItem", item);
            return item;
        }

        public ConfigurationItem[] GetItems(string itemType)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetItems", itemType);
            var item = CallWithRetry(client => client.GetItems(itemType));
            if (Factory.TraceCommunication)
                Factory.LogAfter("GetItems", item);
            return item;
        }

        public ValidateResult SetItem(ConfigurationItem item)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("SetItem", item);
            // Only the request is logged here, not the returned ValidateResult.
            return CallWithRetry(client => client.SetItem(item));
        }

        public bool HasChildItems(string path)
        {
            return CallWithRetry(client => client.HasChildItems(path));
        }

        public ConfigurationItem[] GetChildItems(string path)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetChildItems", path);
            var item = CallWithRetry(client => client.GetChildItems(path));
            if (Factory.TraceCommunication)
                Factory.LogAfter("GetChildItems", item);
            return item;
        }
        public ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] filters)
        {
            if (Factory.TraceCommunication)
                Factory.LogBefore("GetChildItemsHierarchy", path);
            var item = CallWithRetry(client => client.GetChildItemsHierarchy(path, itemTypes, filters));
            if (Factory.TraceCommunication)
                Factory.LogAfter("GetChildItemsHierarchy", item);
            return item;
        }

        public ConfigurationItem[] QueryItems(ItemFilter filter, int maxResults)
        {
            // An empty string is logged in place of the filter.
            if (Factory.TraceCommunication)
                Factory.LogBefore("QueryItems", "");
            var item = CallWithRetry(client => client.QueryItems(filter, maxResults));
            if (Factory.TraceCommunication)
                Factory.LogAfter("QueryItems", item);
            return item;
        }

        /// <summary>
        /// Builds an item on the server from a type and properties, through the same retry path as
        /// the public calls.
        /// </summary>
        internal ConfigurationItem ConstructItem(string itemType, Property[] properties)
        {
            return CallWithRetry(client => client.ConstructItem(itemType, properties));
        }
        internal ConfigurationItem ConstructChildItem(string itemType, string parentPath)
        {
            return CallWithRetry(client => client.ConstructChildItem(itemType, parentPath));
        }
        
        public ValidateResult ValidateItem(ConfigurationItem item)
        {
            return CallWithRetry(client => client.ValidateItem(item));
        }

        public void DeleteItem(string path)
        {
            // Uses the void overload of CallWithRetry, since DeleteItem returns nothing.
            CallWithRetry(client => client.DeleteItem(path));
        }

        public MethodInfo[] GetMethodInfos()
        {
            return CallWithRetry(client => client.GetMethodInfos());
        }

        public MethodInfo GetMethodInfo(string methodId)
        {
            return CallWithRetry(client => client.GetMethodInfo(methodId));
        }

        public ConfigurationItem InvokeMethod(ConfigurationItem item, string method)
        {
            return CallWithRetry(client => client.InvokeMethod(item, method));
        }

        public System.Collections.Generic.Dictionary<string, string> GetTranslations(string languageId)
        {
            return CallWithRetry(client => client.GetTranslations(languageId));
        }

        #region IDisposable Implementation

        /// <summary>
        /// Implementaion of <see cref="IDisposable.Dispose"/> method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The class declares no finalizer, so suppressing one has no effect beyond the
            // standard pattern.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes native resources.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Unlike CloseConnection, this calls Close without a lock and without falling back to
            // Abort.
            if (disposing && _configurationServiceClient != null)
            {
                _configurationServiceClient.Close();
                _configurationServiceClient = null;
            }
        }

        #endregion

        /// <summary>
        /// Void counterpart of the generic CallWithRetry below, with the same connect, retry and
        /// rethrow rules.
        /// </summary>
        private void CallWithRetry(Action<ConfigurationServiceClient> call)
        {
            // FaultException derives from CommunicationException, so its catch must come first.
            // That way service faults reach the caller without a reconnect.
            try
            {
                // The first attempt copies the field without locking. If another thread closes
                // that client meanwhile, the call fails with an exception that the retry paths
                // below handle.
                var client = _configurationServiceClient;
                if (client == null)
                {
                    lock (_lockOpenCall)
                    {
                        // Connect checks for null again under the lock, so two threads that both
                        // saw null open only one client.
                        Connect();
                        client = _configurationServiceClient;
                    }
                }
                call(client);
                return;
            }
            catch (FaultException)
            {
                //throw alarm exception in case of fault
                throw;
            }
            catch (CommunicationException ex)
            {
                // The repeated call runs while holding the lock, which serializes concurrent
                // retries. A second failure is not caught and reaches the caller.
                lock (_lockOpenCall)
                {
                    if (IsUnauthorizedLogin(ex))
                    {
                        // Unable to authorize the login. No reason to try again.
                        CloseConnection();
                        throw;
                    }

                    // The old client is closed or aborted and nulled first, so that Connect builds
                    // a fresh one.
                    CloseConnection();
                    Connect();
                    call(_configurationServiceClient);
                }
            }
            catch (ObjectDisposedException)
            {
                // Happens when another thread disposed or closed the shared client between the
                // read and the call.
                lock (_lockOpenCall)
                {
                    CloseConnection();
                    Connect();
                    call(_configurationServiceClient);
                }
            }
        }

        /// <summary>
        /// Looks two inner exceptions down for a WebException whose HTTP response status is 401.
        /// For example, CommunicationException, then an inner exception, then a WebException with a
        /// 401 response, gives true. Any missing level makes the null-conditional chain yield null,
        /// and the result is false.
        /// </summary>
        private static bool IsUnauthorizedLogin(CommunicationException ex)
        {
            var webException = ex?.InnerException?.InnerException as WebException;
            return (webException?.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized;
        }

        /// <summary>
        /// Generic form of the retry path. The result comes from either the first call or the
        /// single repeated call made after reconnecting.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<ConfigurationServiceClient, TResult> call)
        {
            TResult result;
            try
            {
                var client = _configurationServiceClient;
                if (client == null)
                {
                    lock (_lockOpenCall)
                    {
                        Connect();
                        client = _configurationServiceClient;
                    }
                }
                result = call(client);
            }
            catch (FaultException)
            {
                //throw alarm exception in case of fault
                throw;
            }
            catch (CommunicationException ex)
            {
                lock (_lockOpenCall)
                {
                    if (IsUnauthorizedLogin(ex))
                    {
                        // Unable to authorize the login. No reason to try again.
                        CloseConnection();
                        throw;
                    }

                    CloseConnection();
                    Connect();
                    // The field is read here under the lock right after Connect, not the local
                    // copy taken before the failure.
                    result = call(_configurationServiceClient);
                }
            }
            catch (ObjectDisposedException)
            {
                lock (_lockOpenCall)
                {
                    CloseConnection();
                    Connect();
                    result = call(_configurationServiceClient);
                }
            }

            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        private void Connect()
        {
            lock (_lockOpenCall)
            {
                // Does nothing when a client already exists, so Connect can be called freely from
                // both the first-use and retry paths.
                if (_configurationServiceClient == null)
                {
                    // When a token cache is present, the OAuth endpoint is used regardless of the
                    // basic user flag.
                    if (_loginSettings.IdentityTokenCache != null)
                    {
                        //Create binding
                        var uri = new UriBuilder(_loginSettings.Uri.Scheme, _loginSettings.Uri.DnsSafeHost, _loginSettings.Uri.Port, @"/ManagementServer/ConfigurationApiServiceOAuth.svc").Uri;
                        var securedBinding = ServiceApiSvcHelper.GetOAuthBinding(uri.Scheme == Uri.UriSchemeHttps);
                        var securedEndpoint = new EndpointAddress(uri, EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(uri)));
                        var securedClient = new ConfigurationServiceClient(securedBinding, securedEndpoint);

                        //Add behavior and open
                        securedClient.Endpoint.EndpointBehaviors.Add(new ServiceUtil.AddTokenBehavior(_loginSettings));
                        // The token behavior is added before ConfigureEndpoint and before the
                        // channel opens, so it applies from the first message on.
                        ServiceApiSvcHelper.ConfigureEndpoint(securedClient.Endpoint);

                        OpenConfigurationServiceClient(securedClient, uri.ToString());
                    }
                    else
                    {
                        var isBasicUser = _loginSettings.IsBasicUser;
                        var hostOrAuthority = _loginSettings.Uri.Authority; // Should be both of 'host' or 'host:port'
                        string uriString;
                        if (isBasicUser)
                        {
                            // Since we only support https based basic, lets assume port is default 443 and remove if it has been given
                            if (_loginSettings.Uri.Port == 80)
                                hostOrAuthority = _loginSettings.Uri.Host;
                            uriString = string.Format("https://{0}/ManagementServer/ConfigurationApiService.svc", hostOrAuthority);
                        }
                        else
                        {
                            // Non-basic logins always use plain http, keeping any non-default port
                            // from the login URI.
                            uriString = string.Format("http://{0}/ManagementServer/ConfigurationApiService.svc", hostOrAuthority);
                        }
                        var uri = new UriBuilder(uriString).Uri;
                        // isCorporate is passed as true. Basic users therefore get transport
                        // security with HTTP Basic credentials, and others get a WSHttpBinding
                        // with Windows message security.
                        var binding = GetBinding(isBasicUser, true);
                        var spn = SpnFactory.GetSpn(uri);
                        var endpointAddress = new EndpointAddress(uri, EndpointIdentity.CreateSpnIdentity(spn));
                        var configurationServiceClient = new ConfigurationServiceClient(binding, endpointAddress);

                        if (isBasicUser)
                        {
                            // The user name is sent with a "[BASIC]\" prefix ahead of the stored
                            // user name.
                            configurationServiceClient.ClientCredentials.UserName.UserName = "[BASIC]\\" + _loginSettings.NetworkCredential.UserName;
                            configurationServiceClient.ClientCredentials.UserName.Password = _loginSettings.NetworkCredential.Password;
                            // The server certificate is accepted only if it chains to a trusted
                            // root.
                            configurationServiceClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication()
                            {
                                CertificateValidationMode = X509CertificateValidationMode.ChainTrust
                            };
                        }
                        else
                        {
                            // Windows logins pass the whole NetworkCredential for message-level
                            // Windows authentication.
                            configurationServiceClient.ClientCredentials.Windows.ClientCredential = _loginSettings.NetworkCredential;
                        }

                        OpenConfigurationServiceClient(configurationServiceClient, uriString);
                    }
                }
            }
        }

        private void OpenConfigurationServiceClient(ConfigurationServiceClient configurationServiceClient, string uriString)
        {
            // Opens the channel, then polls the state every 5 ms for about one second. A client
            // that is still not Opened is only logged, not rejected.
            configurationServiceClient.InnerChannel.Open();
            
            Thread.Sleep(10);
            var until = DateTime.Now.AddSeconds(1);
            while (DateTime.Now < until && configurationServiceClient.State != CommunicationState.Opened)
            {
                Thread.Sleep(5);
            }
            if (configurationServiceClient.State != CommunicationState.Opened)
            {
                Factory.Log("Service Constructor", "ConfigurationServiceClientDecorator: Soap client not open after 1 seconds?");
            }

            // Stored even when not yet Opened. A later failing call then goes through the retry
            // paths of CallWithRetry.
            _configurationServiceClient = configurationServiceClient;
            if (Factory.TraceCommunication)
                Factory.Log("Service Constructor", "Username:" + _loginSettings.Name + ", URL=" + uriString);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CloseConnection()
        {
            // Close can throw on a faulted channel, so the catch falls back to Abort. The field is
            // nulled in every case, so the next call reconnects.
            lock (_lockOpenCall)
            {
                try
                {
                    if (_configurationServiceClient != null)
                        _configurationServiceClient.Close();
                }
                catch
                {
                    if (_configurationServiceClient != null)
                        _configurationServiceClient.Abort();
                }
                _configurationServiceClient = null;
            }
        }

        /// <summary>
        /// Builds the binding for the non-OAuth endpoints. For WSHttpBinding, isCorporate is
        /// ignored. For BasicHttpBinding, it selects transport security with Basic credentials or
        /// no security. All four timeouts are 10 minutes in both cases.
        /// </summary>
        private static Binding GetBinding(bool IsBasic, bool isCorporate)
        {
            TimeSpan normalConnectionTimeout;

            if (!IsBasic)
            {
                var wsBinding = new WSHttpBinding();
                // Message-level Windows credentials match the NetworkCredential assigned to
                // ClientCredentials.Windows in Connect.
                wsBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                // Message size limits are raised to int.MaxValue so large item trees returned by
                // the hierarchy and query calls are not rejected.
                wsBinding.MaxReceivedMessageSize = int.MaxValue;
                wsBinding.MaxBufferPoolSize = int.MaxValue;
                wsBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                normalConnectionTimeout = TimeSpan.FromMinutes(10);
                wsBinding.SendTimeout = normalConnectionTimeout;
                wsBinding.OpenTimeout = normalConnectionTimeout;
                wsBinding.CloseTimeout = normalConnectionTimeout;
                wsBinding.ReceiveTimeout = normalConnectionTimeout;
                return wsBinding;
            }

            var basicHttpBinding = new BasicHttpBinding();
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            basicHttpBinding.MaxReceivedMessageSize = int.MaxValue;
            // In buffered transfer mode, MaxBufferSize must equal MaxReceivedMessageSize, so both
            // are raised together.
            basicHttpBinding.MaxBufferSize = int.MaxValue;
            basicHttpBinding.MaxBufferPoolSize = int.MaxValue;
            basicHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
            basicHttpBinding.UseDefaultWebProxy = true;
            basicHttpBinding.AllowCookies = false;
            basicHttpBinding.Namespace = "VideoOS.ConfigurationAPI";

            // With isCorporate true, HTTP Basic credentials are sent over TLS, which matches the
            // https-only URI that Connect builds for basic users.
            basicHttpBinding.Security.Mode = isCorporate ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
            if (isCorporate) //no authentication needed when not https
                basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic; //over https use basic user authentication

            normalConnectionTimeout = TimeSpan.FromMinutes(10);
            basicHttpBinding.SendTimeout = normalConnectionTimeout;
            basicHttpBinding.OpenTimeout = normalConnectionTimeout;
            basicHttpBinding.CloseTimeout = normalConnectionTimeout;
            basicHttpBinding.ReceiveTimeout = normalConnectionTimeout;
            return basicHttpBinding;
        }
    }
}
