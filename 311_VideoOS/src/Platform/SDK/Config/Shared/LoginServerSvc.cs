/*
 * Talks to a management server's command service over WCF for one system: it logs in, keeps the
 * login token renewed, and forwards configuration, event, alert, bookmark, preset, view group and
 * restricted media requests. The constructor fixes the service URI and the credentials. Connect
 * builds and opens the one shared client, and CloseConnection closes or aborts it and clears the
 * field so that the next call reconnects. Most requests go through CallWithRetry, which holds
 * _lockObject, connects on demand, retries once after most failures and turns server fault codes
 * into this SDK's exceptions. GetSystemInfoAndLogin sets LoginInfo, unless UsingLogin is true, and
 * most later calls send LoginInfo.Token; the token timer renews it through LoginSync.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Platform.License;
using static VideoOS.Platform.SDK.Environment;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Proxy;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Xml;
namespace VideoOS.Platform.SDK.Config.Shared
{
    /// <summary>
    /// Implementation of a connection using the LoginServer interface
    /// </summary>
    internal class LoginServerSvc : LoginServerBase, ILoginServer
    {
        /// <summary>
        /// The one client that every remote call shares. Connect creates and opens it, and
        /// CloseConnection sets it back to null; both do so under _lockObject, so a null or
        /// non-Opened value makes CallWithRetry reconnect before its next call.
        /// </summary>
        private ServerCommandServiceClient _serverCommandService;
        /// <summary>
        /// Configuration returned by GetConfiguration. GetSystemInfoAndLogin resets it to null
        /// first, so it stays null when that call's login or configuration step throws.
        /// </summary>
        private IConfigurationInfo _corporateSystemInfo;
        /// <summary>
        /// Computed once in the constructor. Every client, binding, trace and log line in this
        /// class uses this value, so it cannot change for the life of the instance.
        /// </summary>
        private readonly Uri _uri;

        /// <summary>
        /// Left null when the login settings use an OAuth identity. In that case SetCredentials
        /// receives null, and on the Windows path it assigns null as the client credential.
        /// </summary>
        private readonly System.Net.NetworkCredential _localCredentials;

        /// <summary>
        /// Relative path that CalculateServiceUrl hands to UriUtil.ConstructLegacyServiceUri along
        /// with the system's base URI.
        /// </summary>
        private const string CommandServicePath = "ManagementServer/ServerCommandService.svc";

        /// <summary>
        /// Domain that GetNetworkCredential puts on basic-authentication credentials.
        /// SetCredentials later joins domain and user, so a user named operator is sent as
        /// "[BASIC]\operator".
        /// </summary>
        private const string DomainForBasicAuthentication = "[BASIC]";

        /// <summary>
        /// In this class only IsServerAvailable writes this. It clears the field at the start of
        /// each check and then sets it to the 401 web exception or to any other exception thrown
        /// during the check.
        /// </summary>
        private Exception _lastException;

        override public Exception LastException
        {
            get { return _lastException; }
        }

        /// <summary>
        /// Null until GetSystemInfoAndLogin has got the configuration from the server, and null
        /// again while a later run of that method is in progress or after it has failed.
        /// </summary>
        public IConfigurationInfo CorporateSystemInfo
        {
            get { return _corporateSystemInfo; }
        }

        /// <summary>
        /// Runtime type name rather than a fixed string, so a subclass's traces and log entries
        /// carry the subclass name.
        /// </summary>
        private readonly string _objectTypeName;
        /// <summary>
        /// Guards the shared client across connecting, calling and closing. Monitor locks are
        /// reentrant on one thread, so Connect and CloseConnection can lock again while
        /// CallWithRetry already holds it.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Starts true. IsServerAvailable sets it to false after a non-401 MessageSecurityException
        /// from IsOnline. Nothing in this class sets it back, so later checks skip IsOnline for the
        /// rest of the instance's life.
        /// </summary>
        private bool _isOnlineSupported = true;
        /// <summary>
        /// Contract constructor
        /// </summary>
        /// <param name="userContext"></param>
        /// <param name="systemInfo"></param>
        public LoginServerSvc(UserContext userContext, ISystemInfo systemInfo)
        {
            // Always CORPORATE at construction. IsServerAvailable assigns it again through
            // GetServerType.
            ServerType = ServerTypes.CORPORATE;
            UserContext = userContext;
            _systemInfo = systemInfo;
            // _systemInfo must be assigned first: CalculateServiceUrl reads IsBasicUser, which
            // reads _systemInfo. The method is virtual, so a subclass override runs here before
            // the subclass's own constructor body has run.
            _uri = CalculateServiceUrl(systemInfo.Uri);
            _objectTypeName = GetType().Name;

            // Settings are looked up by the system's ServerId. Without them construction fails, so
            // an instance never exists without login settings.
            var loginSettings = UserContext.GetLoginSettings(systemInfo.ServerId);
            if (loginSettings == null)
            {
                throw new DRARIVELException("LoginSettings not found");
            }

            // Only non-OAuth logins get network credentials. The result is fixed here and reused
            // by every later Connect.
            if(!loginSettings.IsOAuthIdentity)
                _localCredentials = GetNetworkCredential(systemInfo);
        }

        /// <summary>
        /// Virtual, so a subclass can point the client elsewhere. IsBasicUser is passed in, so the
        /// built URI can differ by authentication type.
        /// </summary>
        internal virtual Uri CalculateServiceUrl(Uri uri)
        {
            return UriUtil.ConstructLegacyServiceUri(uri, IsBasicUser, CommandServicePath);
        }

        /// <summary>
        /// Decides three things together: the URI built in CalculateServiceUrl, the binding type in
        /// GetBinding and the credential shape in GetNetworkCredential and SetCredentials.
        /// </summary>
        private bool IsBasicUser => _systemInfo.AuthenticationType == AuthenticationType.Basic;

        /// <summary>
        /// Does nothing when no client exists. The logout goes straight to the current client
        /// without CallWithRetry, so there is no reconnect and no retry.
        /// </summary>
        internal override void LogoutService(Guid instanceGuid, string token)
        {
            if (_serverCommandService != null)
            {
                try
                {
                    // Sends LoginInfo.Token rather than the token argument.
                    _serverCommandService.Logout(instanceGuid, LoginInfo.Token);
                    // The connection is closed whether the logout succeeds or throws. The
                    // exception is dropped, so callers never learn that the logout failed.
                    CloseConnection();
                }
                catch (Exception)
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Runs on the token timer's thread; LoginSync keeps two overlapping ticks from both
        /// logging in.
        /// </summary>
        internal override void TokenExpireTimer_Callback(object state)
        {
            LoginSync();
        }

        /// <summary>
        /// Do the login on the server
        /// </summary>
        /// <returns></returns>
        public bool GetSystemInfoAndLogin()
        {
            // Returns false only when the login, GetConfiguration or the server-name assignment
            // throws. Failures in the product, license and server-id steps are swallowed and still
            // give true.
            bool success = false;
            // Cleared first so that a failed run does not leave an earlier configuration visible
            // through CorporateSystemInfo.
            _corporateSystemInfo = null;
            try
            {
                // When UsingLogin is false this class logs in itself with an empty current token,
                // starts the renewal timer and reports the new token. When it is true, LoginInfo
                // must already hold a token, because the next call sends it.
                if (!UsingLogin)
                {
                    LoginInfo = LoginService(InstanceGuid, "");
                    CreateTokenTimer();
                    NewTokenAquired();
                }

                ServerTrace.BeforeCall(_objectTypeName, "GetSystemInfoAndLogin.GetConfiguration", _uri.ToString());
                // Any exception here skips everything below and lands in the outer catch, so the
                // method returns false with _corporateSystemInfo still null.
                _corporateSystemInfo = CallWithRetry(client => client.GetConfiguration(LoginInfo.Token));
                ServerTrace.AfterCall(_objectTypeName, "GetSystemInfoAndLogin.GetConfiguration", _uri.ToString());

                // Reset before the query, so a failed GetProductInfo leaves an empty name rather
                // than a stale one.
                _systemInfo.Properties["ProductName"] = "";
                string productCode = null;
                string slc = null;
                try
                {
                    try
                    {
                        ServerTrace.BeforeCall(_objectTypeName, "GetSystemInfoAndLogin.GetProductInfo", _uri.ToString());
                        ProductInfo productInfo = CallWithRetry(client => client.GetProductInfo());
                        if (productInfo != null)
                        {
                            _systemInfo.Properties["ProductName"] = productInfo.ProductName;
                            // A product code of 0 counts as absent. productCode then stays null
                            // and the license fallback below is used.
                            if (productInfo.ProductCode != 0)
                            {
                                productCode = productInfo.ProductCode.ToString() ?? "";
                            }

                            // An empty SLC also counts as absent and sends both values to the
                            // license fallback.
                            if (!string.IsNullOrEmpty(productInfo.SLC))
                            {
                                slc = productInfo.SLC;
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                finally
                {
                    // Runs even when GetProductInfo fails, so every BeforeCall trace above is
                    // paired with an AfterCall.
                    ServerTrace.AfterCall(_objectTypeName, "GetSystemInfoAndLogin.GetProductInfo", _uri.ToString());
                }

                // GetGuidAndName catches and logs its own errors, so a failed server lookup does
                // not fail the login.
                GetGuidAndName();

                _systemInfo.Name = _corporateSystemInfo.ServerName;
                try
                {
                    // A configuration whose ServerId has type "XP" gets this system's ServerId in
                    // its place. Other types are left unchanged.
                    if (UserContext.Configuration.ServerFQID.ServerId.ServerType == "XP")
                    {
                        UserContext.Configuration.ServerFQID.ServerId = _systemInfo.ServerId;
                    }

                    // Both values must come from the server's product info. Otherwise both come
                    // from LicenseManager, so ServerType and SLC always come from the same source.
                    if (productCode != null && slc != null)
                    {
                        _systemInfo.Properties["ServerType"] = productCode;
                        _systemInfo.Properties["SLC"] = slc;
                    }
                    else
                    {
                        // Any exception from the license lookup is swallowed by the catch below,
                        // which can leave ServerType and SLC unset.
                        LicenseManager licenseManager = new LicenseManager(UserContext);
                        _systemInfo.Properties["ServerType"] = licenseManager.ProductCode.ToString();
                        _systemInfo.Properties["SLC"] = licenseManager.SLC;
                    }
                }
                catch
                {
                    // ignored
                }

                // Reached even when the product, license or guid steps failed silently.
                success = true;
            }
            catch (Exception e)
            {
                // Logged as an error. Nothing is rethrown, so callers see only the false result.
                EnvironmentManager.Instance.Log(true, "PerformLogin", e.Message, e);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Retrieve the server guid
        /// </summary>
        override public void GetGuidAndName()
        {
            try
            {
                // The server is asked only while the guid is still empty. Once it is known, the
                // name, ProductVersion and LastModified are not refreshed by later calls.
                if (_systemInfo.LoginSettings.Guid == Guid.Empty)
                {
                    // Uses its own short-lived client with a fresh binding from GetBinding rather
                    // than the shared command-service client. It is disposed when the block ends.
                    using (ServerClient client = new ServerClient(_systemInfo.LoginSettings, GetBinding(_uri)))
                    {
                        client.Initialize();
                        client.CheckAuthentication();
                        ServerInformation si = client.GetServerInformation();
                        // The server's InstanceId string is parsed as a Guid. A malformed value
                        // throws FormatException, which the catch below logs, and the guid stays
                        // empty.
                        _systemInfo.LoginSettings.Guid = new Guid(si.InstanceId);
                        _systemInfo.LoginSettings.Name = si.Name;
                        _systemInfo.Properties["ProductVersion"] = si.Version.ToString();
                        // Stored as a tick count in invariant culture, so the text is plain digits
                        // and reads back the same on any locale.
                        _systemInfo.Properties["LastModified"] = si.LastModified.Ticks.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // Runs on every call, even when the guid was cached. The system's own user-context
                // configuration is preferred over the global instance. If that configuration is
                // not an SDKConfiguration, the cast throws and the catch below logs it.
                if (Configuration.Instance is SDKConfiguration)
                {
                    if (_systemInfo.UserContext != null &&
                       _systemInfo.UserContext.Configuration != null)
                        ((SDKConfiguration)_systemInfo.UserContext.Configuration).UpdateServerId(_uri.DnsSafeHost,
                            _systemInfo.LoginSettings.Name, _systemInfo.LoginSettings.Guid, ServerTypes.CORPORATE);
                    else
                        ((SDKConfiguration)Configuration.Instance).UpdateServerId(_uri.DnsSafeHost,
                            _systemInfo.LoginSettings.Name, _systemInfo.LoginSettings.Guid, ServerTypes.CORPORATE);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown; GetSystemInfoAndLogin depends on this to
                // keep going.
                EnvironmentManager.Instance.Log(true, "PerformLogin-ServerClient", e.Message, e);
            }
        }

        /// <summary>
        /// Get the system license information
        /// </summary>
        /// <returns></returns>
        public ISystemLicenseInfo GetSystemLicenseInfo()
        {
            try
            {
                // Any failure, authorization faults included, becomes null, so null means either
                // no information or an error.
                return CallWithRetry(client => client.GetSystemLicenseInfo());
            }
            catch
            {
                return null;
            }
        }

        #region Initialize/login/connect

        /// <summary>
        /// Get the server type
        /// </summary>
        /// <returns></returns>
        private static ServerTypes GetServerType()
        {
            // Always CORPORATE, so in IsServerAvailable the UNKNOWN test always passes and the
            // answer rests on hadException and IsOnline alone.
            return ServerTypes.CORPORATE;
        }

        /// <summary>
        /// Check if the server is online
        /// </summary>
        /// <param name="uri"></param>
        /// <returns>true if online</returns>
        public override bool IsServerAvailable(Uri uri)
        {
            ServerTrace.BeforeCall(GetType().Name, "IsServerAvailable", uri.ToString());
	        // Cleared first, so LastException reports only this check's outcome.
	        _lastException = null;
            try
            {
                // Connects under the lock only when no client exists. An exception from Connect is
                // not caught in this method: it reaches the caller after the finally block writes
                // the trace.
                lock (_lockObject)
                {
                    if (_serverCommandService == null)
                    {
                        Connect();
                    }

                    // Still null here means the client could not be set up, so the server is
                    // reported unavailable.
                    if (_serverCommandService == null)
                    {
                        return false;
                    }
                }

	            bool hadException = false;
				try
	            {
		            // While IsOnline is supported, the server's own answer is returned through the
		            // retry wrapper. Once it is marked unsupported, the method falls through and
		            // returns true as long as connecting succeeded.
		            if (_isOnlineSupported)
		            {
			            return CallWithRetry(client => client.IsOnline());
		            }
	            }
	            catch (MessageSecurityException e)
	            {
		            // Check whether the HTTP error code is 401
		            var webException = e.InnerException as System.Net.WebException;
		            // A 401 returns false and records the web exception. _isOnlineSupported stays
		            // true, so the next check calls IsOnline again.
		            if (webException?.Response is System.Net.HttpWebResponse response && response.StatusCode ==
			                System.Net.HttpStatusCode.Unauthorized)
		            {
                        _lastException = webException;
			            // IsOnline exists on 5.5 and newer End point
			            return false;
		            }

                    // Any other security failure turns IsOnline off for this instance. This check
                    // still returns false, but later checks return true without calling IsOnline;
                    // _lastException is not set on this path.
                    _isOnlineSupported = false;
                    hadException = true;
	            }
	            catch (Exception ex)
	            {
		            // Covers the SDK exceptions that CallWithRetry raises from faults, and failed
		            // retries. The result is false and IsOnline stays enabled.
		            _lastException = ex;
		            hadException = true;
	            }

				ServerType = GetServerType();
				// Example: after a non-401 security failure, hadException is true and the result
				// is false. On the next check IsOnline is skipped, hadException stays false and
				// the result is true.
				return ServerType != ServerTypes.UNKNOWN && !hadException;
			}
			finally
            {
                // The trace records whether IsOnline is still in use, which explains why a check
                // returned true without asking the server.
                ServerTrace.AfterCall(GetType().Name, "IsServerAvailable", uri + ", onlineSupported=" + _isOnlineSupported);
            }
        }

        /// <summary>
        /// The caller must not already hold _lockObject: the generic overload takes that lock on
        /// another thread, lock reentrancy does not apply there, and the blocked caller would
        /// deadlock. The null string only lets the void action fit the result-returning overload.
        /// </summary>
        private void CallWithRetry(Action<ServerCommandServiceClient> call)
        {
            // Runs the result-returning overload on a thread-pool thread and blocks until it
            // finishes. Any exception from the call reaches the caller as its original type.
            _ = Task.Run(() => CallWithRetry(s => { call(s); return (string)null;})).GetAwaiter().GetResult();
        }
        
        /// <summary>
        /// Wrap web calls to do retries in case of failiure
        /// </summary>
        /// <param name="call"></param>
        private TResult CallWithRetry<TResult>(Func<ServerCommandServiceClient, TResult> call)
        {
            // The lock covers the first attempt, the reconnect and the one retry, so only one
            // remote call runs per instance at a time. For a lambda that returns a Task, the lock
            // is released once the Task is handed back, before the awaited part finishes.
            lock (_lockObject)
            {
                try
                {
                    // A client in Faulted, Closed or Created state is replaced as well as a
                    // missing one.
                    if (_serverCommandService == null ||
                        _serverCommandService.State != CommunicationState.Opened)
                    {
                        Connect();
                    }

                    // First attempt. An exception thrown inside a catch block below, a failed
                    // Connect included, is not caught by the other catch clauses and goes straight
                    // to the caller.
                    return call(_serverCommandService);
                }
                catch (MessageSecurityException e)
                {
                    // The connection is dropped before deciding whether to retry, so even the
                    // rethrown cases leave a closed client behind for the next call to replace.
                    CloseConnection();
                    var webException = e.InnerException as System.Net.WebException;
                    
                    // Check whether the HTTP error code is 401
                    if (webException?.Response is System.Net.HttpWebResponse response && response.StatusCode ==
                            System.Net.HttpStatusCode.Unauthorized)
                        throw;
                    // Check if IDP exception which doesn't require retrying
                    if(e.InnerException is VideoOS.IdentityServer.Common.Exceptions.IdpException)
                        throw;
                    
                    // Make a new  connection and try again (maybe Domain user that didnt work)
                    Connect();
                    try
                    {
                        return call(_serverCommandService);
                    }
                    catch (Exception)
                    {
                        CloseConnection();
                        throw;
                    }
                }
                catch (FaultException e)
                {
                    // The catch order matters: MessageSecurityException and FaultException both
                    // derive from CommunicationException, so they must be caught before it. Unlike
                    // the other branches, faults do not close the connection.
                    if (e.Code != null && e.Code.Name != null)
                    {
                        // Server fault codes 50000 and 51000 become NotAuthorizedDRARIVELException and
                        // 51100 becomes NotDualAuthorizedDRARIVELException. Callers can then tell a
                        // permission refusal apart from other faults.
                        if (e.Code.Name == "50000" || e.Code.Name == "51000")
                        {
                            throw new NotAuthorizedDRARIVELException(e.Message, e);
                        }
                        if (e.Code.Name == "51100")
                        {
                            throw new NotDualAuthorizedDRARIVELException(e.Message, e);
                        }
                        // The type check is by full name string, so only that dispatcher fault
                        // gets one extra attempt on the same, unclosed client. Every other fault
                        // is wrapped in DRARIVELException with no retry.
                        if(e.Code.Name == "Sender" && e.GetType().FullName == "System.ServiceModel.Dispatcher.NetDispatcherFaultException")
                        {  // Network communication error
                            // We see this in upgrade backup, occasionally. Retrying once is enough
                            try
                            {
                                // The retry reuses the current client without calling Connect.
                                return call(_serverCommandService);
                            }
                            catch (Exception netDispatcherEx)
                            {
                                // The retry's failure is wrapped, keeping its message and the
                                // inner exception.
                                throw new DRARIVELException("NetDispatcherFaultException retry failed with: " + netDispatcherEx.Message, netDispatcherEx);
                            }
                        }
                    }
                    // Covers faults with no code name and every unlisted code. There is no retry,
                    // and the original fault is kept as the inner exception.
                    throw new DRARIVELException(e.Message, e);
                }
                catch (CommunicationException commE)
                {
                    // Any other communication failure, such as an unreachable endpoint, closes the
                    // connection first. IdP errors and HTTP 401 are rethrown unchanged; everything
                    // else gets one reconnect and retry.
                    CloseConnection();

                    // Check if IDP exception which doesn't require retrying
                    if (commE.InnerException is VideoOS.IdentityServer.Common.Exceptions.IdpException)
                        throw;
                    
                    var webException = commE.InnerException as System.Net.WebException;

                    // Check whether the HTTP error code is 401
                    if (webException?.Response is System.Net.HttpWebResponse response && response.StatusCode ==
                        System.Net.HttpStatusCode.Unauthorized)
                        throw;

                    // Retry!

                    Connect();
                    try
                    {
                        return call(_serverCommandService);
                    }
                    catch (Exception)
                    {
                        CloseConnection();
                        throw;
                    }
                }
                catch (Exception e)
                {
                    // Covers every other exception, including those thrown by the call lambda
                    // itself, such as a bad cast of its arguments. The first failure is logged as
                    // a non-error, the connection is closed, and one reconnect and retry follow.
                    // The second failure is logged as an error and rethrown.
                    EnvironmentManager.Instance.Log(false, _objectTypeName, _uri?.ToString() + " " + e.Message);
                    CloseConnection();

                    // Retry!
                    Connect();

                    try
                    {
                        return call(_serverCommandService);
                    }
                    catch (Exception e2)
                    {
                        EnvironmentManager.Instance.Log(true, _objectTypeName, _uri?.ToString() + " " + e2.Message);
                        throw;
                    }
                }
            }
        }

        private void Connect()
        {
            lock (_lockObject)
            {
                // An open client is kept, so calling Connect repeatedly costs nothing while the
                // channel stays healthy.
                if (_serverCommandService != null && _serverCommandService.State == CommunicationState.Opened)
                {
                    return;
                }

                // A new client replaces the field whenever the current one is missing or not open.
                _serverCommandService = CreateClient(_uri, GetBinding(_uri), _systemInfo.LoginSettings.IdentityTokenCache);
                // Credentials must be set before Open: WCF makes ClientCredentials read-only once
                // the channel opens.
                SetCredentials(_serverCommandService.ClientCredentials, _localCredentials);

                _serverCommandService.Open();
                // Give the client 100 ms to open as this is an async operation. 10 ms seems to work, but want to be safe
                long stopTicks = DateTime.Now.Ticks + 1000000;
                int count = 0;
                while(DateTime.Now.Ticks < stopTicks && _serverCommandService.State == CommunicationState.Opening)
                {
                    count++;
                    Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply its own client. The binding and the token cache are
        /// chosen by the caller, and this method only builds the endpoint and tunes the serializer.
        /// </summary>
        internal virtual ServerCommandServiceClient CreateClient(Uri uri, Binding binding, VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache)
        {
            // SA-37865 Netstat exception when login using HTTP
            // log every exception occurs using HTTP
            if (uri.Scheme == Uri.UriSchemeHttp)
            {
                // The HTTP case is logged as a non-error entry; HTTPS URIs produce no log line
                // here.
                EnvironmentManager.Instance.Log(false, "LoginServerSvc.CreateClient", "Creating an HTTP client using uri: " + uri);
            }

            // The endpoint identity is an SPN built from the same URI, which Windows message
            // security checks against the server.
            var ep = new EndpointAddress(uri, new SpnEndpointIdentity(VideoOS.Platform.Util.SpnFactory.GetSpn(uri)));
            var client = new ServerCommandServiceClient(binding, ep);

            // Set certificate validation callback
            ManagementServerWcfHelper.SetupCertificateValidation<IServerCommandService>(client);

            // Adjust the maxItemsInObjectGraph
            foreach (var op in client.Endpoint.Contract.Operations)
            {
                var behaviour = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behaviour != null)
                {
                    if (behaviour is DataContractSerializerOperationBehavior dataContractBehaviour)
                    {
                        dataContractBehaviour.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }
            }

            return client;
        }

        /// <summary>
        /// Called only from the constructor. A basic user gets a new credential whose domain is
        /// "[BASIC]", which replaces any domain in the stored credential. Other users get the
        /// stored credential object as it is.
        /// </summary>
        private System.Net.NetworkCredential GetNetworkCredential(ISystemInfo systemInfo)
        {
            if (IsBasicUser)
            {
                var networkCredential = systemInfo.Credentials;
                return new System.Net.NetworkCredential(networkCredential.UserName, networkCredential.Password, DomainForBasicAuthentication);
            }

            return systemInfo.Credentials;
        }

        /// <summary>
        /// Close the connection
        /// </summary>
        protected internal virtual void CloseConnection()
        {
            // Reentrant with the lock held by CallWithRetry and Connect, so closing during a retry
            // does not deadlock.
            lock (_lockObject)
            {
                if (_serverCommandService != null)
                {
                    try
                    {
                        // Close throws on a Faulted channel; Abort is the fallback that tears it
                        // down without a graceful handshake.
                        _serverCommandService.Close();
                    }
                    catch
                    {
                        try
                        {
                            _serverCommandService.Abort();
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    // Cleared even when Close and Abort both failed, so the next CallWithRetry or
                    // Connect always builds a fresh client.
                    _serverCommandService = null;
                }
            }
        }

        /// <summary>
        /// Create the binding for the service endpoint
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        internal virtual Binding GetBinding(Uri uri)
        {
            Binding binding;
            // Basic users get BasicHttpBinding with transport security, which requires an HTTPS
            // URI. Everyone else gets WSHttpBinding with Windows message credentials.
            if (IsBasicUser)
            {
                BasicHttpBinding basicBinding = new BasicHttpBinding();
                basicBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                basicBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                // Buffer and message size limits and reader quotas are raised to their maximum, so
                // large responses are not rejected by size.
                basicBinding.MaxBufferPoolSize = Int32.MaxValue;
                basicBinding.MaxReceivedMessageSize = Int32.MaxValue;
                basicBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                binding = basicBinding;
            }
            else
            {
                WSHttpBinding wsBinding = new WSHttpBinding();
                wsBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsBinding.MaxBufferPoolSize = Int32.MaxValue;
                wsBinding.MaxReceivedMessageSize = Int32.MaxValue;
                wsBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                binding = wsBinding;
            }
            
            // A setting of 0 means the default of 10 minutes; any other value is taken as seconds.
            // For example, 30 makes the send, open, close and receive timeouts all 30 seconds.
            var timeout = Environment.Properties.LoginServerSvcTimeoutInSeconds == 0 ? TimeSpan.FromMinutes(10) : TimeSpan.FromSeconds(Environment.Properties.LoginServerSvcTimeoutInSeconds);
            binding.SendTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.CloseTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            return binding;
        }
        
        /// <summary>
        /// Must run before Open, which Connect ensures. Basic users go in as user-name credentials,
        /// and Windows users as a network credential.
        /// </summary>
        internal virtual void SetCredentials(ClientCredentials clientCredentials, System.Net.NetworkCredential nc)
        {
            if (IsBasicUser)
            {
                // The domain is joined with a backslash only when present. With the basic domain
                // this gives "[BASIC]\operator"; with no domain it gives just "operator".
                var userName = string.IsNullOrEmpty(nc.Domain) ? nc.UserName : nc.Domain + "\\" + nc.UserName;
                clientCredentials.UserName.UserName = userName;
                clientCredentials.UserName.Password = nc.Password;
            }
            else
            {
                // Assigned as given, which is null for OAuth identity logins since no local
                // credential was created.
                clientCredentials.Windows.ClientCredential = nc;
            }
        }

        #endregion

        #region Timer and conevience methods
        internal void LoginSync()
        {
            // Skips silently if another renewal is running, so two timer ticks do not send
            // overlapping logins.
            if (!LoginInProgress)
            {
                try
                {
                    LoginInProgress = true;
                    // SA-48593 Don't lose the existing timeout.
                    LoginInfo = CallWithRetry(client => client.Login(InstanceGuid, LoginInfo.Token));
                    NewTokenAquired();
                }
                catch (Exception e)
                {
                    // Failure is logged as a non-error and reported through NewTokenNotAquired.
                    // LoginInfo keeps the old token.
                    EnvironmentManager.Instance.Log(false, "TokenExpireTimer_Callback", e.Message);
                    NewTokenNotAquired();
                }
                finally
                {
                    // Cleared in finally, so one failed renewal does not block every later tick.
                    LoginInProgress = false;
                }
            }
        }

        /// <summary>
        /// Login service
        /// </summary>
        /// <param name="instanceGuid"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        internal override ILoginInfo LoginService(Guid instanceGuid, string currentToken)
        {
            // Exceptions are not caught here. They reach GetSystemInfoAndLogin or the base class
            // after the AfterCall trace in finally has run.
            ServerTrace.BeforeCall(_objectTypeName, "LoginService", _uri.ToString());;
            try
            {
                // SA-48593 Don't lose the existing timeout.
                return CallWithRetry(client => client.Login(instanceGuid, currentToken));
            }
            finally
            {
                ServerTrace.AfterCall(_objectTypeName, "LoginService", _uri.ToString());;
            }
        }
        #endregion

        #region version 1.15

        /// <summary>
        /// 1.16 Check if there has been any change since a specified point in time
        /// </summary>
        /// <param name="changesFrom"></param>
        /// <returns></returns>
        public IChange[] QueryChanges(DateTime changesFrom)
        {
            IChange[] changes;
            try
            {
                // Any failure becomes null after a non-error log entry, so callers must tell null
                // (failure) apart from an empty array (no changes).
                changes = CallWithRetry(client => client.QueryChanges(LoginInfo.Token, changesFrom));
                return changes;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, _objectTypeName + ".QueryChanges", ex.Message);
                return null;
            }

        }

        /// <summary>
        /// 1.16 Query recorder info from the configuration
        /// </summary>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        public IRecorderInfo QueryRecorderInfo(Guid recorderId)
        {
            try
            {
                // Failure is logged and null is returned. Null also comes back when the server
                // itself returns no recorder.
                return CallWithRetry(client => client.QueryRecorderInfo(LoginInfo.Token, recorderId));
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, _objectTypeName + ".QueryRecorderInfo", ex.Message);
            }
            return null;
        }
        #endregion

        #region Interface functions

        #region alert

        /// <summary>
        /// Get alerts around a specifc point in time
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="time"></param>
        /// <param name="timeBefore"></param>
        /// <param name="maxCountBefore"></param>
        /// <param name="timeAfter"></param>
        /// <param name="maxCountAfter"></param>
        /// <returns></returns>
        public IAlertOccurrence[] GetAlerts(Guid guid, DateTime time, ITimeDuration timeBefore, int maxCountBefore,
            ITimeDuration timeAfter, int maxCountAfter)
        {
            // The single device id is sent as a one-element array. Both durations must be the
            // concrete TimeDuration type: any other ITimeDuration makes the cast throw inside the
            // lambda, which CallWithRetry retries once and then rethrows.
            var alerts = CallWithRetry(client => client.AlertsGetAroundWithSpan(LoginInfo.Token, new[] { guid }, time,
                (TimeDuration)timeBefore, maxCountBefore,
                (TimeDuration)timeAfter, maxCountAfter));
            return alerts;
        }
        #endregion

        #region matrix functions
        /// <summary>
        /// 1.0
        /// </summary>
        /// <param name="matrixGuid"></param>
        /// <param name="cameraGuid"></param>
        public void MatrixMonitorActivateCamera(Guid matrixGuid, Guid cameraGuid)
        {
            // Goes through the void overload, which blocks on a pool thread; callers must not hold
            // _lockObject.
            CallWithRetry(client => client.MatrixMonitorActivateCamera(LoginInfo.Token, matrixGuid, cameraGuid));
        }
        #endregion

        #region event
        /// <summary>
        /// 1.0
        /// </summary>
        /// <param name="eventGuid"></param>
        public void EventTrigger(Guid eventGuid)
        {
            // Fire and forget from the caller's view: no result comes back, and failures surface
            // as exceptions from CallWithRetry.
            CallWithRetry(client => client.EventTrigger(LoginInfo.Token, eventGuid));
        }

        /// <summary>
        /// 1.19 Event trigger with metadata as key value pairs
        /// </summary>
        /// <param name="eventGuid"></param>
        /// <param name="metadata"></param>
        public void EventTriggerWithMetadata(Guid eventGuid, IKeyValue[] metadata)
        {
            // The copy is built once, outside the lambda, so a retry resends the same array. Null
            // metadata throws before any server call, and an empty array sends an empty list.
            var wcfKeyValue = new KeyValue[metadata.Length];
            for (var i = 0; i < metadata.Length; i++)
            {
                wcfKeyValue[i] = new KeyValue
                {
                    Key = metadata[i].Key,
                    Value = metadata[i].Value
                };
            }
            CallWithRetry(client => client.EventTriggerWithMetadata(LoginInfo.Token, eventGuid, wcfKeyValue));
        }
        #endregion

        #region custom settings

        public ICustomSetting GetCustomSettingDataGlobal(Guid platformDefinitionId)
        {
            // Unlike GetItemConfiguration, exceptions from the server reach the caller here.
            return CallWithRetry(client => client.GetCustomSettingDataGlobal(LoginInfo.Token, platformDefinitionId));
        }

        public ICustomSetting GetCustomSettingDataUser(Guid platformDefinitionId)
        {
            // Reads the current user's copy of the setting, with the same error behavior as the
            // global read.
            return CallWithRetry(client => client.GetCustomSettingDataUser(LoginInfo.Token, platformDefinitionId));
        }

        /// <summary>
        /// Set the value in the given setting 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="xml"></param>
        /// <param name="version"></param>
        /// <param name="global"></param>
        public override void SetCustomSettingGlobal(Guid id, XmlNode xml, int version, bool global)
        {
            // Null xml throws here, before any call is made.
            var sd = new CustomSettingInternalData();
            sd.CustomSettingDataXml = xml.OuterXml;
            sd.DataVersion = version;
            SetCustomSettingResultType result;
            // global chooses the global or the per-user store.
            if (global)
            {
                result = CallWithRetry(client => client.SetCustomSettingDataGlobal(LoginInfo.Token, id, sd, false));
            }
            else
            {
                result = CallWithRetry(client => client.SetCustomSettingDataUser(LoginInfo.Token, id, sd, false));
            }
            // A refused update is only logged as an error. The method still returns normally, so
            // callers cannot see the failure.
            if (result != SetCustomSettingResultType.Success)
            {
                EnvironmentManager.Instance.Log(true, _objectTypeName + ".SetCustomSettingData", "Unable to update or save for id=" + id.ToString());
            }
        }


        public Item GetItemConfiguration(Guid platformDefinitionId, Guid itemKind, Guid itemId)
        {
            ServerTrace.BeforeCall(_objectTypeName, "GetItemConfiguration", "Id:" + platformDefinitionId);
            try
            {
                // Every failure, server errors included, becomes null through the catch below, so
                // null covers both a missing item and an error.
                ICustomSetting settings = GetCustomSettingDataGlobal(platformDefinitionId);
                if (settings == null)
                    return null;
                XmlNode val = settings.CustomSettingData.CustomSettingDataXml;
                if (val != null)
                {
                    // Loading the node's XML into a fresh document makes the stored node the
                    // document element, which the rooted "/PlatformConfiguration" query needs.
                    var xmlDocument = SafeXmlDocument.LoadXml(val.OuterXml);
                    var configuration = xmlDocument.SelectSingleNode("/PlatformConfiguration");
                    if (configuration == null)
                        return null;

                    // The element name is "GUID" followed by itemKind in Guid's default hyphenated
                    // form, and its itemID attribute must equal itemId in the same form.
                    var itemNode = configuration.SelectSingleNode($"Configurations/GUID{itemKind}[@itemID=\"{itemId}\"]");
                    if (itemNode == null)
                        return null;
                    var item = ConfigurationUtil.DeserializeItem(itemNode);
                    // The deserialized item is tied to this instance's user context, so later
                    // lookups through its FQID go to the same login.
                    item.FQID.ServerId.UserContext = UserContext;
                    return item;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                ServerTrace.AfterCall(_objectTypeName, "GetItemConfiguration", "Id:" + platformDefinitionId);
            }
        }
        #endregion

        #region 1.24

        public IRecorderInfo[] GetRecorderInfos(Guid[] recorderIds)
        {
            // The id array is sent unchanged; a null or empty array is left for the server to
            // handle.
            var recInfos = CallWithRetry(client => client.GetConfigurationRecorders(LoginInfo.Token, recorderIds));
            return recInfos;
        }
        public IHardwareInfo[] GetHardwareInfos(Guid[] hardwareIds)
        {
            // Same pattern as GetRecorderInfos, for hardware ids.
            var hwInfos = CallWithRetry(client => client.GetConfigurationHardware(LoginInfo.Token, hardwareIds));
            return hwInfos;
        }
        #endregion

        #region 1.26

        /// <summary>
        /// 1.26
        /// Create a new bookmark reference
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="live"></param>
        /// <returns></returns>
        public virtual IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            // Virtual like the other bookmark calls, so a subclass can replace them one by one.
            return CallWithRetry(client => client.BookmarkGetNewReference(LoginInfo.Token, deviceId, live));
        }

        /// <summary>
        /// 1.26
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmarkId"></param>
        public virtual void BookmarkDelete(Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkDelete(LoginInfo.Token, bookmarkId));
        }

        /// <summary>
        /// 1.26
        /// Create a new bookmark
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public virtual IBookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            // All three times and the text fields are sent unchanged; no ordering or null checks
            // are done on this side.
            return CallWithRetry(
                client => client.BookmarkCreate(LoginInfo.Token, deviceId, timeBegin, timeTrigged, timeEnd, reference,
                    header, description));
        }

        /// <summary>
        /// 1.26
        /// Search for bookmark from a time and the time limit, date of next bookmark
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <returns></returns>
        public virtual IBookmark[] BookmarkSearchTime(DateTime time, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The time limit is copied into a new TimeDuration through MicroSeconds, so any
            // ITimeDuration works. Null id, user and search inputs are sent as empty arrays and
            // strings.
            var bookmarks = CallWithRetry(client => client.BookmarkSearchTime(LoginInfo.Token, time, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(),
                optUsers ?? Array.Empty<string>(),
                optSearchStr ?? ""));
            return bookmarks;
        }

        /// <summary>
        /// Search for bookmark from a time and the time limit, date of next bookmark
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <returns></returns>
        public virtual IBookmark[] BookmarkSearchTime(DateTime time, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter)
        {
            // Same defaults as the simpler search. Both filters also become empty strings when
            // null.
            var bookmarks = CallWithRetry(
                client => client.BookmarkSearchTime2(LoginInfo.Token, time, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(), optUsers ?? Array.Empty<string>(),
                    optSearchStr ?? "",
                    searchHeader, searchDescription, searchReference, searchUser,
                    headerFilter ?? "", descriptionFilter ?? ""));
            return bookmarks;
        }

        /// <summary>
        /// Example: null types with no device ids gives camera, microphone and speaker. Null types
        /// with two device ids gives an empty type list. A non-null list is mapped one for one.
        /// </summary>
        private static MediaDeviceType[] ConvertToWcfTypes(IMediaDeviceType[] originalDeviceTypes, bool provideDefaults)
        {
            if (originalDeviceTypes == null)
            {
                return provideDefaults
                    ? new[] { MediaDeviceType.Camera, MediaDeviceType.Microphone, MediaDeviceType.Speaker }
                    : Array.Empty<MediaDeviceType>();
            }

            return originalDeviceTypes.Select(dt => GetMediaDeviceType(dt)).ToArray();   
        }

        private static MediaDeviceType GetMediaDeviceType(IMediaDeviceType mediaDeviceType)
        {
            // Any value outside the three known types is mapped to Camera instead of being
            // rejected.
            return mediaDeviceType switch
            {
                IMediaDeviceType.Camera => MediaDeviceType.Camera,
                IMediaDeviceType.Microphone => MediaDeviceType.Microphone,
                IMediaDeviceType.Speaker => MediaDeviceType.Speaker,
                _ => MediaDeviceType.Camera,
            };
        }

        /// <summary>
        /// 1.26
        /// Get a bookmark
        /// </summary>
        ///<param name="bookmarkId"></param>
        /// <returns></returns>
        public virtual IBookmark BookmarkGet(Guid bookmarkId)
        {
            // Exceptions reach the caller after the wrapper's single retry.
            return CallWithRetry(client => client.BookmarkGet(LoginInfo.Token, bookmarkId));
        }

        /// <summary>
        /// 1.26
        /// Update the last information of the bookmark
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public virtual IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged,
            DateTime timeEnd, string reference, string header, string description)
        {
            // Sends every field, so callers must pass the current values of any fields they do not
            // mean to change.
            return CallWithRetry(client => client.BookmarkUpdate(LoginInfo.Token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd,
                reference, header, description));
        }

        /// <summary>
        /// 1.26
        /// Search for bookmark from a bookmark and the time limit, date of next bookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <returns></returns>
        public virtual IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The starting point is an existing bookmark id instead of a time. Otherwise the
            // defaults and conversions are the same as in BookmarkSearchTime.
            var bookmarks =
                CallWithRetry(client => client.BookmarkSearchFromBookmark(LoginInfo.Token, fromBookmarkId, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(),
                    optUsers ?? Array.Empty<string>(), optSearchStr ?? ""));
            return bookmarks;
        }

        /// <summary>
        /// 1.26
        /// Search for bookmark from a bookmark and the time limit, date of next bookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <returns></returns>
        public virtual IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit,
            int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter)
        {
            // Adds the field switches and filters, with null filters sent as empty strings.
            var bookmarks =
                CallWithRetry(client => client.BookmarkSearchFromBookmark2(LoginInfo.Token, fromBookmarkId, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(), optUsers ?? Array.Empty<string>(), optSearchStr ?? "",
                    searchHeader, searchDescription, searchReference, searchUser,
                    headerFilter ?? "", descriptionFilter ?? ""));
            return bookmarks;
        }
        #endregion

        #region 1.29
        /// <summary>
        /// Create restricted media
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <returns></returns>
        public IRestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // The restricted media calls send no LoginInfo.Token, unlike the rest of this class;
            // they still use the shared client's credentials and the same retry handling.
            return CallWithRetry(client => client.RestrictedMediaCreate(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd));
        }

        /// <summary>
        /// Delete restricted media by restricted media id
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <returns></returns>
        public IRestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            // Exceptions, including the mapped authorization exceptions, reach the caller.
            return CallWithRetry(client => client.RestrictedMediaDelete(restrictedMediaId));
        }

        /// <summary>
        /// Delete restricted media live
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        public IRestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds)
        {
            // The device ids are sent unchanged; no null or empty checks are done on this side.
            return CallWithRetry(client => client.RestrictedMediaLiveDelete(deviceIds));
        }

        /// <summary>
        /// Entry into "restricted media live" mode 
        /// Stop the VMS, default to the blank screen
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <returns></returns>
        public IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart)
        {
            // Same pattern: the device ids and start time are sent unchanged through the wrapper.
            return CallWithRetry(client => client.RestrictedMediaLiveModeEnter(deviceIds, timeStart));
        }

        /// <summary>
        /// Exit "restricted media live" mode
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <returns></returns>
        public IRestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // The restricted media id, device ids and all text and time fields are sent unchanged.
            return CallWithRetry(client => client.RestrictedMediaLiveModeExit(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd));
        }

        /// <summary>
        /// Query all restricted media live
        /// </summary>
        /// <returns></returns>
        public IRestrictedMediaLive[] RestrictedMediaLiveQueryAll()
        {
            // Takes no arguments at all, not even the token.
            var result = CallWithRetry(client => client.RestrictedMediaLiveQueryAll());
            return result;
        }

        /// <summary>
        /// Update restricted media live
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <returns></returns>
        public IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart)
        {
            // The device ids and start time are sent unchanged.
            return CallWithRetry(client => client.RestrictedMediaLiveUpdate(deviceIds, timeStart));
        }

        /// <summary>
        /// Query all restricted media
        /// </summary>
        /// <returns></returns>
        public IRestrictedMedia[] RestrictedMediaQueryAll()
        {
            // Like the live query, it sends no arguments.
            var result = CallWithRetry(client => client.RestrictedMediaQueryAll());
            return result;
        }

        /// <summary>
        /// Update restricted media
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="deviceIdsToAdd"></param>
        /// <param name="deviceIdsToRemove"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <returns></returns>
        public IRestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // Devices to add and devices to remove are separate arrays, both sent unchanged.
            return CallWithRetry(client => client.RestrictedMediaUpdate(restrictedMediaId, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd));
        }
        #endregion

        #region 1.30

        /// <summary>
        /// Get view group information and all relevant information presets etc.
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public IViewGroup GetViewGroupData(Guid groupId)
        {
            // Returns whatever the server sends for the group id, with exceptions passed on after
            // one retry.
            return
                CallWithRetry(client => client.GetViewGroupData(LoginInfo.Token, groupId));
        }

        /// <summary>
        /// Get the view groups defined in the system
        /// </summary>
        /// <returns></returns>
        public IViewGroupInfo[] GetViewGroups()
        {
            // The group list is read with the current login token.
            var result = CallWithRetry(client => client.GetViewGroups(LoginInfo.Token));
            return result;
        }
        #endregion

        #region 1.31

        public IPresetInfo[] GetPresets(Guid deviceId)
        {
            // The device id is sent with the current login token.
            var presets = CallWithRetry(client => client.GetPresets(LoginInfo.Token, deviceId));
            return presets;
        }

        public void DeletePreset(Guid id, Guid deviceId)
        {
            // Both the preset id and its device id are sent.
            CallWithRetry(client => client.DeletePreset(LoginInfo.Token, id, deviceId));
        }

        public void UpdatePresetName(Guid id, Guid deviceId, string newName)
        {
            // Renames the preset identified by id on deviceId.
            CallWithRetry(client => client.UpdatePresetName(LoginInfo.Token, id, deviceId, newName));
        }

        public void UpdatePresetPosition(Guid id, Guid deviceId)
        {
            // Sends only the preset and device ids.
            CallWithRetry(client => client.UpdatePresetPosition(LoginInfo.Token, id, deviceId));
        }

        public Guid CreatePreset(Guid deviceId, string name)
        {
            // The result is the Guid the server returns for the new preset.
            return CallWithRetry(client => client.CreatePreset(LoginInfo.Token, deviceId, name));
        }

        public void OrderPresets(Guid deviceId, Guid[] ids)
        {
            // The id array is sent in the caller's order.
            CallWithRetry(client => client.OrderPresets(LoginInfo.Token, deviceId, ids));
        }

        public IDeviceDisabledInfo[] GetDisabledDevices()
        {
            // Maps to the server's GetDevicesDisabled operation.
            var result = CallWithRetry(client => client.GetDevicesDisabled(LoginInfo.Token));
            return result;
        }
        #endregion

        /// <summary>
        /// 1.35 Register an integration (CCTV, NVR, ACS, CNL, ...)
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="integrationId"></param>
        /// <param name="integrationName"></param>
        /// <param name="version"></param>
        /// <param name="manufacturerName"></param>
        public override void RegisterIntegration(string instanceId, Guid integrationId, string integrationName,
            string version, string manufacturerName)
        {
            try
            {
                // Calls the client directly, bypassing the lock, the reconnect and the retry.
                // Every failure, including a missing client, is silently ignored.
                _serverCommandService.RegisterIntegration(LoginInfo.Token, instanceId, integrationId, version, integrationName, manufacturerName);
            }
            catch 
            {
                // ignored
            }
        } 
        #endregion

        #region Asynchronous functionality

        /// <summary>
        /// Search for bookmark from a bookmark and the time limit, date of next bookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <returns></returns>
        public virtual Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The async lambda returns its Task at the first await, so CallWithRetry's lock and
            // catch blocks cover only the work done before that point, such as ConvertToWcfTypes.
            // A failure of the remote call surfaces when the returned task is awaited, with no
            // reconnect, fault mapping or retry.
            return CallWithRetry(async client => {
                // LoginInfo.Token and the argument conversions are evaluated when the lambda
                // starts, while the lock is still held.
                var bookmarks = await client.BookmarkSearchFromBookmarkAsync(LoginInfo.Token, fromBookmarkId, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(), optUsers ?? Array.Empty<string>(), optSearchStr ?? "");
                return bookmarks;
            });
        }

        /// <summary>
        /// Search for bookmark from a bookmark and the time limit, date of next bookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <returns></returns>
        public virtual Task<IBookmark[]> BookmarkSearchFromBookmarkAsync( Guid fromBookmarkId, ITimeDuration timeLimit,
            int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter)
        {
            // Same split as the other async search: only the synchronous part before the await is
            // guarded and retried.
            return CallWithRetry(async client => {
                // Null filters are sent as empty strings, matching the synchronous
                // BookmarkSearchFromBookmark2 call.
                var bookmarks = await client.BookmarkSearchFromBookmark2Async(LoginInfo.Token, fromBookmarkId, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(), optUsers ?? Array.Empty<string>(), optSearchStr ?? "",
                    searchHeader, searchDescription, searchReference, searchUser,
                    headerFilter ?? "", descriptionFilter ?? "");
                return bookmarks;
            });
        }

        /// <summary>
        /// Search for bookmark from a time and the time limit, date of next bookmark
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <returns></returns>
        public virtual Task<IBookmark[]> BookmarkSearchTimeAsync(DateTime time, ITimeDuration timeLimit, int countLimit,
                IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // Same split: failures from the awaited operation bypass the retry logic.
            return CallWithRetry(async client => {
                // Conversions and null defaults match the synchronous BookmarkSearchTime call.
                var bookmarks = await client.BookmarkSearchTimeAsync(LoginInfo.Token, time, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(),
                    optUsers ?? Array.Empty<string>(),
                    optSearchStr ?? "");
                return bookmarks;
            });

        }

        /// <summary>
        /// Search for bookmark from a time and the time limit, date of next bookmark
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <returns></returns>
        public virtual Task<IBookmark[]> BookmarkSearchTimeAsync(DateTime time, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter)
        {
            // Same split: only the synchronous part before the await is guarded and retried.
            return CallWithRetry(async client => {
                // Here headerFilter and descriptionFilter are sent as given, so null reaches the
                // service unchanged; the other text and array inputs get the usual empty defaults.
                var bookmarks = await client.BookmarkSearchTime2Async(LoginInfo.Token, time, new TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit,
                    ConvertToWcfTypes(deviceTypes, optDeviceIds == null || optDeviceIds.Length == 0), optDeviceIds ?? Array.Empty<Guid>(), optUsers ?? Array.Empty<string>(),
                    optSearchStr ?? "",
                    searchHeader, searchDescription, searchReference, searchUser,
                    headerFilter, descriptionFilter);
                return bookmarks;
            });
        }
        #endregion
    }
}
