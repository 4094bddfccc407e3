namespace VideoOS.Management.VmoClient
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Threading;
    using System.Threading.Tasks;

    using VideoOS.IdentityServer.Common;
    using VideoOS.IdentityServer.Common.Handlers;

    /// <summary>
    /// Helper class for getting a connection to a VMS site.
    /// <para>
    /// NOTE: Use <see cref="M:VideoOS.Management.VmoClient.SiteConnector.GetSiteConnection(VideoOS.Management.VmoClient.ISiteConnectionInfo)"/> before using <see cref="T:VideoOS.Management.VmoClient.VmoClient"/> with a parallel loop (Parallel.ForEach, parallel query)
    /// </para>
    /// </summary>
    public sealed class SiteConnector : ISiteConnector, IDisposable
    {
        /// <summary>
        /// Time in seconds that our Idp discovery will wait 
        /// </summary>
        public const int IdpDiscoveryTimeout = 3;

        #region Private fields

        /// <summary>
        /// Shared by the worker tasks and the waiting caller. It holds the best client found so far
        /// and is cleared again before GetServerConnection returns.
        /// </summary>
        private volatile SiteConnectionReturn _returnValue;

        /// <summary>
        /// Counts the workers that have finished, whether they succeeded or failed. The waiting
        /// caller compares it with the number of tasks started, and it is reset at the start of
        /// each connection attempt. Only workers of the current attempt count.
        /// </summary>
        private volatile int _threadsDoneCount;

        /// <summary>
        /// Numbers each connection attempt. A worker keeps its client only while its attempt is
        /// still the current one.
        /// </summary>
        private int _connectionAttempt;

        /// <summary>
        /// Holds the first error seen while building or opening a server connection. It is reported
        /// only if no later-stage error was recorded.
        /// </summary>
        private volatile Exception _exceptionStep1;

        /// <summary>
        /// Holds the first error seen after a connection opened, either while creating the client
        /// or while checking the server id. It takes precedence over the step 1 error when
        /// reporting.
        /// </summary>
        private volatile Exception _exceptionStep2;

        /// <summary>
        /// Holds one error per server address, and only the first error for each address is kept.
        /// GetSiteConnection clears it before each attempt.
        /// </summary>
        private readonly ConcurrentDictionary<Uri, Exception> _exceptionsFound = new ConcurrentDictionary<Uri, Exception>();

        private readonly ISiteAddressCache _siteAddressCache = new SiteAddressCache();

        private readonly object _locker = new object();

        /// <summary>
        /// The limit is checked only when a new cache is added. The dictionary can therefore hold
        /// one entry more than this value before an entry is evicted.
        /// </summary>
        private const int MaximumNumberOfCachedTokenCaches = 100;
        /// <summary>
        /// This relative path is resolved against each server address to form the identity provider
        /// endpoint.
        /// </summary>
        private const string IdentityProviderServiceName = "Idp";

        /// <summary>
        /// the values should be considered immutable
        /// </summary>
        private static readonly ConcurrentDictionary<Uri, ITokenCache> TokenCaches = new ConcurrentDictionary<Uri, ITokenCache>();

        #endregion Private fields

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteConnector"/> class.
        /// </summary>
        public SiteConnector()
        {
        }

        /// <summary>
        /// Connects to one of the servers at a VMS site using 'live' login.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="returnUri">out the server url</param>
        /// <returns>VmoClient</returns>
        public VmoClient GetServerConnection(ISite site, out Uri returnUri)
        {
            Exception exception;
            // Empty credentials with connectAsUser false select the current-user ('live') login.
            // This overload allows http and does not force legacy login.
            return this.GetServerConnection(site, false, string.Empty, string.Empty, out returnUri, out exception);
        }

        /// <summary>
        /// Connects to one of the servers at a VMS site using Basic login.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="userName">a Basic user name</param>
        /// <param name="password">a Basic password</param>
        /// <param name="returnUri">out the server url</param>
        /// <returns>VmoClient or null</returns>
        public VmoClient GetServerConnection(ISite site, string userName, SecureString password, out Uri returnUri)
        {
            Exception exception;
            // The SecureString is converted to a plain string here, because the connection path
            // only takes plain strings. A null password becomes an empty string.
            return this.GetServerConnection(
                site,
                connectAsUser: true,
                userName: userName,
                password: EncryptionUtil.DecryptSecureString(password),
                returnUri: out returnUri,
                exception: out exception);
        }

        /// <summary>
        /// Connects to one of the servers at a VMS site using Basic login.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="userName">a Basic user name</param>
        /// <param name="password">a Basic password</param>
        /// <param name="returnUri">out the server url</param>
        /// <returns>VmoClient or null</returns>
        public VmoClient GetServerConnection(ISite site, string userName, string password, out Uri returnUri)
        {
            Exception exception;
            return this.GetServerConnection(site, true, userName, password, out returnUri, out exception);
        }

        /// <summary>
        /// Connects to one of the servers at a VMS site using 'live' login.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="returnUri">out the server url</param>
        /// <param name="exception">out</param>
        /// <returns>VmoClient or null</returns>
        public VmoClient GetServerConnectionWithExceptions(ISite site, out Uri returnUri, out Exception exception)
        {
            return this.GetServerConnection(site, false, string.Empty, string.Empty, out returnUri, out exception);
        }

        /// <summary>
        /// Connects to one of the servers at a VMS site using Basic login.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="userName">a Basic user name</param>
        /// <param name="password">a Basic password</param>
        /// <param name="returnUri">out the server url</param>
        /// <param name="exception">out</param>
        /// <returns>VmoClient or null</returns>
        public VmoClient GetServerConnectionWithExceptions(ISite site, string userName, string password, out Uri returnUri, out Exception exception)
        {
            return this.GetServerConnection(site, true, userName, password, out returnUri, out exception);
        }

        /// <summary>
        /// Connect to site
        /// </summary>
        /// <param name="siteConnectionInfo">ISiteConnectionInfo should not be null</param>
        /// <returns>SiteConnectionResult should not be empty</returns>
        public ISiteConnectionResult GetSiteConnection(ISiteConnectionInfo siteConnectionInfo)
        {
            if (siteConnectionInfo == null)
            {
                throw new ArgumentNullException("siteConnectionInfo");
            }

            // Legacy credential
            var hasValidCredential = false;
            var userDomainName = string.Empty;
            var password = string.Empty;

            if (siteConnectionInfo.Credentials != null)
            {
                // This gets the single credential held by the ICredentials object. The url and
                // auth type arguments are not used to select it.
                var networkCredential = siteConnectionInfo.Credentials.GetCredential(null, null);
                userDomainName = GetUserDomainNameOrEmpty(networkCredential);
                password = networkCredential.Password;

                // Credentials are used only when both the user name and the password are
                // non-empty. Otherwise the current-user login is used.
                if (!string.IsNullOrEmpty(userDomainName) && !string.IsNullOrEmpty(password))
                {
                    hasValidCredential = true;
                }
            }

            // The list is cleared so that only this attempt's failures are reported, and so that
            // token caches are discarded only for addresses that failed now.
            this._exceptionsFound.Clear();

            Uri returnUri;
            var vmoClient = this.GetServerConnection(siteConnectionInfo.Site, hasValidCredential, userDomainName, password, siteConnectionInfo.AllowUnsecure, siteConnectionInfo.ForceLegacy, out returnUri);

            var siteAddressesWithError = new List<SiteAddressWithError>();
            if (this._exceptionsFound.Count > 0)
            {
                siteAddressesWithError = this._exceptionsFound.Select(x => new SiteAddressWithError(x.Key, x.Value)).ToList();
                siteAddressesWithError.ForEach(
                    x =>
                    {
                        // A token cache for a failed address is removed and disposed. The next
                        // attempt against that address then builds a fresh cache from the current
                        // credentials.
                        if (TokenCaches.ContainsKey(x.ServerAddress))
                        {
                            ITokenCache tokenCache;
                            TokenCaches.TryRemove(x.ServerAddress, out tokenCache);
                            tokenCache.Dispose();
                        }
                    });
            }

            // On failure, the result carries the per-address errors together with the site
            // version.
            return vmoClient != null ? new SiteConnectionResult(vmoClient, returnUri) : new SiteConnectionResult(siteAddressesWithError, siteConnectionInfo.Site.SiteVersion);
        }

        /// <summary>
        /// Helper method to get the user domain name from a NetworkCredential or return string.Empty
        /// </summary>
        /// <param name="networkCredential"></param>
        /// <returns>Returns [Domain]\[UserName] if domain is empty return only [UserName]</returns>
        public static string GetUserDomainNameOrEmpty(NetworkCredential networkCredential)
        {
            return string.IsNullOrEmpty(networkCredential?.Domain) || string.IsNullOrEmpty(networkCredential?.UserName) ? networkCredential?.UserName ?? string.Empty : $"{networkCredential.Domain}\\{networkCredential.UserName}";
        }

        /// <summary>
        /// This method will throw an exception if the <see cref="scheme"/> is not allowed depending on <see cref="allowNonSecure"/>
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="allowNonSecure"></param>
        public static void ThrowExceptionIfProtocolIsNotAllowed(string scheme, bool allowNonSecure)
        {
            // Only the exact "http" scheme is rejected. Other schemes pass this check.
            if (Uri.UriSchemeHttp.Equals(scheme) && !allowNonSecure)
            {
                throw new UnsecureConnectionNotAllowedException("Unsecure connection is not allowed!");
            }
        }

        /// <summary>
        /// Disposes all cached token caches.
        /// </summary>
        public void Dispose()
        {
            // The token cache dictionary is static, so disposing any one connector disposes and
            // clears the caches used by every instance.
            if (TokenCaches == null || TokenCaches.Count == 0)
            {
                return;
            }

            TokenCaches.Select(x => x.Value).ToList().ForEach(tokenCache => tokenCache.Dispose());
            TokenCaches.Clear();
        }

        #region Private methods

        private static InternalSiteConnectionInfo GetSiteConnectionInfo(
            Guid siteId,
            Uri serverAddress,
            bool connectAsUser,
            string userName,
            string password,
            bool allowNonSecure,
            bool forceLegacy,
            bool isLegacySite,
            bool isOAuthOnline)
        {
            // Legacy login skips the protocol check, so http is accepted here even when
            // allowNonSecure is false.
            if (forceLegacy)
            {
                return new InternalSiteConnectionInfo(serverAddress, siteId, connectAsUser, userName, password);
            }

            ThrowExceptionIfProtocolIsNotAllowed(serverAddress.Scheme, allowNonSecure);

            // Sites older than v21_1 have no identity provider and use user name and password or
            // current-user login directly.
            if (isLegacySite)
            {
                return new InternalSiteConnectionInfo(serverAddress, siteId, connectAsUser, userName, password);
            }

            // A non-legacy site needs a reachable identity provider. When none was found, every
            // address fails with this error, which is recorded per address by the caller.
            if (!isOAuthOnline)
            {
                throw new IdpOfflineException("IDP is offline!");
            }

            // Token caches are keyed by server address and shared across calls and instances. A
            // cached entry is reused even if different credentials are passed now.
            TokenCaches.TryGetValue(serverAddress, out var tokenCache);
            if (tokenCache == null)
            {
                // Ordinary Windows or Basic
                if (string.IsNullOrEmpty(userName))
                {
                    // An empty user name means Windows login as the current user through the
                    // identity provider.
                    tokenCache = new TokenCache(new IdentityServerWindowsTokenHandler(new IdentityServerClientSettings(new Uri(serverAddress, IdentityProviderServiceName), ClientTokenSettings.ApiClientId, IdentityServerClientSettings.GrantTypeWindows)));
                }
                else
                {
                    var userNameSplit = userName.Split(new[] { '\\' }); // [Domain]\[User]
                    var networkCredential = new NetworkCredential();
                    if (userNameSplit.Length == 2)
                    {
                        networkCredential.Domain = userNameSplit[0];
                        networkCredential.UserName = userNameSplit[1];
                    }
                    else
                    {
                        networkCredential.UserName = userName;
                    }

                    networkCredential.Password = password;
                    tokenCache = new TokenCache(new IdentityServerWindowsTokenHandler(networkCredential, new IdentityServerClientSettings(new Uri(serverAddress, IdentityProviderServiceName), ClientTokenSettings.ApiClientId, IdentityServerClientSettings.GrantTypeWindows)));
                }

                // This evicts a single entry once the count exceeds the limit, and disposes it
                // before the new cache is added.
                if (TokenCaches.Count > MaximumNumberOfCachedTokenCaches)
                {
                    TokenCaches.TryRemove(TokenCaches.Last().Key, out var v);
                    v.Dispose();
                }

                TokenCaches.TryAdd(serverAddress, tokenCache);
            }

            return new InternalSiteConnectionInfo(serverAddress, siteId, tokenCache);
        }

        /// <summary>
        /// Returns a <see cref="VmoClient"/> connected to the best possible server in the VMS site.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="connectAsUser">t = basic (and windows if username is null/empty. f = live</param>
        /// <param name="userName">a basic user name</param>
        /// <param name="password">a basic password</param>
        /// <param name="returnUri">out url if return value is not null</param>
        /// <param name="exception">out exception</param>
        /// <returns>VmoClient One of the servers in the site API GW, might be null if we cant connect</returns>
        private VmoClient GetServerConnection(ISite site, bool connectAsUser, string userName, string password, out Uri returnUri, out Exception exception)
        {
            // The public entry points always allow http and never force legacy login.
            var returnValue = this.GetServerConnection(
                                    site,
                                    connectAsUser,
                                    userName,
                                    password,
                                    true,
                                    false,
                                    out returnUri);
            exception = null;

            if (returnValue == null)
            {
                // A step 2 error means some server was reached, so it is reported in preference to
                // a connection error from step 1.
                if (this._exceptionStep2 != null)
                {
                    exception = this._exceptionStep2;
                }
                else if (this._exceptionStep1 != null)
                {
                    exception = this._exceptionStep1;
                }
            }

            return returnValue;
        }

        private static Uri GetOAuthAddressOrNull(Uri[] siteAddresses)
        {
            Uri resultAddress = null;
            // Discovery is given the timeout in seconds.
            var idpValidation = new IdpServerValidation(new HttpGet(), IdpDiscoveryTimeout, default(IdpDiscoveryType), null);
            idpValidation.ValidateIdpServerAsync(
                    siteAddresses,
                    serverInformation =>
                    {
                        // Returning true stops validation. An address is accepted only if it is
                        // https. An http address that supports OAuth is remembered but does not
                        // stop the search, so a later https answer can replace it.
                        if (serverInformation == null
                            || !serverInformation.IsOAuthSupported)
                        {
                            return false;
                        }

                        // The validated address is taken only if it is one of the site's own
                        // addresses, so discovery cannot redirect the client to an address outside
                        // the site.
                        if (siteAddresses.Contains(serverInformation.UriValidated))
                        {
                            resultAddress = serverInformation.UriValidated;
                        }

                        if (resultAddress != null && resultAddress.Scheme.Equals(Uri.UriSchemeHttps))
                        {
                            return true;
                        }

                        if (siteAddresses.Contains(serverInformation.ValidatedServerUri))
                        {
                            resultAddress = serverInformation.ValidatedServerUri;
                        }

                        if (resultAddress != null && resultAddress.Scheme.Equals(Uri.UriSchemeHttps))
                        {
                            return true;
                        }

                        return false;
                    }).GetAwaiter().GetResult();
            return resultAddress;
        }

        private static Uri GetOAuthAddressOrNull(Uri siteAddress)
        {
            if (siteAddress == null)
            {
                return null;
            }

            // Discovery uses the same scheme as the address, so an https address is never probed
            // over http.
            var discoveryType = siteAddress.Scheme.Equals(Uri.UriSchemeHttps) ? IdpDiscoveryType.Secure : IdpDiscoveryType.Unsecure;
            var idpValidation = new IdpServerValidation(new HttpGet(), IdpDiscoveryTimeout, discoveryType, null);
            var serverInformation = idpValidation.ValidateIdpServerAsync(siteAddress).GetAwaiter().GetResult();
            // When OAuth is not supported, this returns null and the caller falls back to
            // discovery over the other addresses.
            return serverInformation.IsOAuthSupported ? siteAddress : null;
        }

        /// <summary>
        /// Returns a <see cref="VmoClient"/> connected to the best possible server in the VMS site.
        /// </summary>
        /// <param name="site">an ISite</param>
        /// <param name="connectAsUser">t = basic (and windows is userName is null/empty) f = live</param>
        /// <param name="userName">basic user</param>
        /// <param name="password">basic password</param>
        /// <param name="allowNonSecure">allow non secure http (non https)</param>
        /// <param name="forceLegacy">use legacy login</param>
        /// <param name="returnUri">out url if return value is not null</param>
        /// <returns>VmoClient One of the servers in the site API GW, might be null</returns>
        private VmoClient GetServerConnection(ISite site, bool connectAsUser, string userName, string password, bool allowNonSecure, bool forceLegacy, out Uri returnUri)
        {
            returnUri = null;
            VmoClient returnValue = null;

            int threadCount = 0;
            // The count is reset per call. Late finishers of an earlier call no longer match the
            // attempt and do not increment it.
            this._threadsDoneCount = 0;
            var connectionAttempt = Interlocked.Increment(ref this._connectionAttempt);
            this._returnValue = null;

            if (site == null)
            {
                throw new ArgumentNullException("site");
            }

            // Addresses keep the site's order, and tasks are started in that order.
            var siteAddresses = site.Addresses.Select(x => x.ServerUrl).ToList();

            var validCachedAddress = this.GetValidSiteAddressFromCacheOrNull(site.Id, siteAddresses, forceLegacy);

            // A missing version is treated as legacy.
            var isLegacySite = site.SiteVersion == null || site.SiteVersion < ServerVersions.v21_1;

            var isOAuthOnline = false;
            if (!forceLegacy && !isLegacySite)
            {
                // The cached address is probed alone first. The other addresses are probed only if
                // it does not answer, and the cached one is excluded because it was already tried.
                var oAuthAddress = GetOAuthAddressOrNull(validCachedAddress);
                if (oAuthAddress == null)
                {
                    oAuthAddress = GetOAuthAddressOrNull(siteAddresses.Where(x => !x.Equals(validCachedAddress)).ToArray());
                }

                if (oAuthAddress != null)
                {
                    isOAuthOnline = true;
                    // The address where OAuth was found becomes the first candidate and is tried
                    // on its own before the rest.
                    validCachedAddress = oAuthAddress;
                }
            }

            if (validCachedAddress != null)
            {
                InternalSiteConnectionInfo internalSiteConnectionInfo = null;

                try
                {
                    internalSiteConnectionInfo = GetSiteConnectionInfo(site.Id, validCachedAddress, connectAsUser, userName, password, allowNonSecure, forceLegacy, isLegacySite, isOAuthOnline);
                }
                catch (Exception e) when (e is UnsecureConnectionNotAllowedException || e is IdpOfflineException)
                {
                    // Only the first error per address is kept. A setup error means no task is
                    // started for this address.
                    if (!this._exceptionsFound.ContainsKey(validCachedAddress))
                    {
                        this._exceptionsFound.TryAdd(validCachedAddress, e);
                    }
                }

                if (internalSiteConnectionInfo != null)
                {
                    internalSiteConnectionInfo.ConnectionAttempt = connectionAttempt;
                    threadCount++;
                    // The first candidate is tried alone. The caller waits until it either
                    // succeeds or finishes failing before starting the rest.
                    Task.Factory.StartNew(() => this.SiteConnectionThread(internalSiteConnectionInfo), TaskCreationOptions.LongRunning);
                    lock (this._locker)
                    {
                        // Waiting stops at the first success or when every started task has
                        // finished. Tasks still running keep going afterwards and may replace an
                        // http result until it is taken.
                        while (this._threadsDoneCount < threadCount && this._returnValue == null)
                        {
                            System.Threading.Monitor.Wait(this._locker);
                        }
                    }
                }
            }

            // The remaining addresses are tried in parallel only when the first candidate did not
            // produce a client.
            if (this._returnValue == null)
            {
                foreach (var siteAddress in siteAddresses)
                {
                    if (validCachedAddress != null && validCachedAddress.Equals(siteAddress))
                    {
                        continue; // This one we have already tried
                    }

                    InternalSiteConnectionInfo internalSiteConnectionInfo = null;

                    try
                    {
                        internalSiteConnectionInfo = GetSiteConnectionInfo(site.Id, siteAddress, connectAsUser, userName, password, allowNonSecure, forceLegacy, isLegacySite, isOAuthOnline);
                    }
                    catch (Exception e) when (e is UnsecureConnectionNotAllowedException || e is IdpOfflineException)
                    {
                        if (!this._exceptionsFound.ContainsKey(siteAddress))
                        {
                            this._exceptionsFound.TryAdd(siteAddress, e);
                        }
                    }

                    if (internalSiteConnectionInfo != null)
                    {
                        internalSiteConnectionInfo.ConnectionAttempt = connectionAttempt;
                        threadCount++;
                        // Every remaining address is started before the wait, so all are tried at
                        // once.
                        Task.Factory.StartNew(() => this.SiteConnectionThread(internalSiteConnectionInfo), TaskCreationOptions.LongRunning);
                    }
                }

                lock (this._locker)
                {
                    // If no task was started, threadCount equals the done count and this returns
                    // at once with no client.
                    while (this._threadsDoneCount < threadCount && this._returnValue == null)
                    {
                        System.Threading.Monitor.Wait(this._locker);
                    }
                }
            }

            lock (this._locker)
            {
                if (this._returnValue != null)
                {
                    returnValue = this._returnValue.VmoClient;
                    returnUri = this._returnValue.VmoClientUrl;
                    // The address that worked is remembered per site and tried first next time.
                    this._siteAddressCache.SetSiteAddress(site.Id, this._returnValue.VmoClientUrl);
                    // The result is cleared so that the next call on this instance starts empty.
                    this._returnValue = null;
                }

                // Workers of this call that finish later no longer match the attempt and close their client.
                this._connectionAttempt++;
            }
            
            return returnValue;
        }

        private void SiteConnectionThread(InternalSiteConnectionInfo siteConnectionInfo)
        {
            try
            {
                if (siteConnectionInfo == null)
                {
                    throw new ArgumentNullException("siteConnectionInfo");
                }

                if (siteConnectionInfo.ServerUrl == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "siteConnectionInfo.{0} is null", "ServerUrl"));
                }

                string dnsSafeHost = siteConnectionInfo.ServerUrl.DnsSafeHost;
                // The thread name includes the host to tell parallel attempts apart.
                Thread.CurrentThread.Name = "SiteConnectionThread Host: " + dnsSafeHost;

                ServerConnection serverConnection = null;
                try
                {
                    // A token cache means identity provider login. Otherwise the connection uses
                    // the current user or the user name and password.
                    if (siteConnectionInfo.TokenCache != null)
                    {
                        // TLS is used only for https addresses.
                        var useTls = siteConnectionInfo.ServerUrl.Scheme == Uri.UriSchemeHttps;
                        serverConnection = new ServerConnection(siteConnectionInfo.ServerUrl.DnsSafeHost, useTls, siteConnectionInfo.TokenCache);
                    }
                    else if (!siteConnectionInfo.ConnectAsUser)
                    {
                        serverConnection = new ServerConnection(siteConnectionInfo.ServerUrl.DnsSafeHost);
                    }
                    else
                    {
                        serverConnection = new ServerConnection(siteConnectionInfo.ServerUrl.DnsSafeHost, siteConnectionInfo.ConnectAsUserName, siteConnectionInfo.ConnectAsUserPassword);
                    }

                    // The port comes from the address. Only the host name is passed to the
                    // constructor.
                    serverConnection.ServerPort = siteConnectionInfo.ServerUrl.Port;
                }
                catch (PropertyReadOnlyException)
                {
                    // Order is still read only, even after setting all properties in constructor
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    var error = new InvalidServerAddressException(siteConnectionInfo.ServerUrl.DnsSafeHost, e);
                    if (this._exceptionStep1 == null)
                    {
                        this._exceptionStep1 = error;
                    }

                    if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                    {
                        this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, error);
                    }

                    serverConnection?.Dispose();
                    serverConnection = null;

                    // Every exit path increments the done count and pulses under the lock. Without
                    // this, the caller would wait forever for a task that failed.
                    lock (this._locker)
                    {
                        this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                        System.Threading.Monitor.Pulse(this._locker);
                    }

                    return;
                }

                try
                {
                    serverConnection.Connect();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (this._exceptionStep1 == null)
                    {
                        this._exceptionStep1 = e;
                    }

                    if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                    {
                        this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, e);
                    }

                    serverConnection?.Dispose();
                    serverConnection = null;

                    lock (this._locker)
                    {
                        this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                        System.Threading.Monitor.Pulse(this._locker);
                    }

                    return;
                }

                VmoClient vmoClient = null;
                try
                {
                    vmoClient = new VmoClient(serverConnection);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (this._exceptionStep2 == null)
                    {
                        this._exceptionStep2 = e;
                    }

                    if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                    {
                        this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, e);
                    }

                    serverConnection.Disconnect();
                    serverConnection.Dispose();
                    serverConnection = null;

                    lock (this._locker)
                    {
                        this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                        System.Threading.Monitor.Pulse(this._locker);
                    }

                    return;
                }

                try
                {
                    // The server must report the site's id. An address that reaches another site
                    // is rejected, not used.
                    if (vmoClient.ManagementServer.Id != siteConnectionInfo.ServerId)
                    {
                        // Different site then expected!!!
                        var error = new InvalidServerIdException(vmoClient.ManagementServer.Id.ToString());
                        if (this._exceptionStep2 == null)
                        {
                            this._exceptionStep2 = error;
                        }

                        if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                        {
                            this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, error);
                        }

                        serverConnection.Disconnect();
                        serverConnection.Dispose();
                        serverConnection = null;

                        vmoClient?.Dispose();
                        vmoClient = null;

                        lock (this._locker)
                        {
                            this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                            System.Threading.Monitor.Pulse(this._locker);
                        }

                        return;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (this._exceptionStep2 == null)
                    {
                        this._exceptionStep2 = e;
                    }

                    if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                    {
                        this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, e);
                    }

                    if (serverConnection != null)
                    {
                        serverConnection.Disconnect();
                        serverConnection.Dispose();
                        serverConnection = null;
                    }

                    vmoClient?.Dispose();
                    vmoClient = null;

                    lock (this._locker)
                    {
                        this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                        System.Threading.Monitor.Pulse(this._locker);
                    }

                    return;
                }

                lock (this._locker)
                {
                    // Https is preferred. The first https client wins and is never replaced, while
                    // an http result is replaced by any later success. For example, if an http
                    // server answers first and an https one second, the https client is returned.
                    // A client that is not kept is closed.
                    if (siteConnectionInfo.ConnectionAttempt == this._connectionAttempt
                        && (this._returnValue == null || this._returnValue.VmoClientUrl.Scheme == Uri.UriSchemeHttp))
                    {
                        var replacedReturnValue = this._returnValue;
                        this._returnValue = new SiteConnectionReturn(vmoClient, siteConnectionInfo.ServerUrl) { Connection = serverConnection };
                        if (replacedReturnValue != null)
                        {
                            CloseClient(replacedReturnValue.Connection, replacedReturnValue.VmoClient);
                        }
                    }
                    else
                    {
                        CloseClient(serverConnection, vmoClient);
                    }

                    this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                    System.Threading.Monitor.Pulse(this._locker);
                }
            }
            catch (Exception e)
            {
                this._exceptionStep1 = e;
                if (!this._exceptionsFound.ContainsKey(siteConnectionInfo.ServerUrl))
                {
                    this._exceptionsFound.TryAdd(siteConnectionInfo.ServerUrl, e);
                }

                lock (this._locker)
                {
                    this._threadsDoneCount += siteConnectionInfo.ConnectionAttempt == this._connectionAttempt ? 1 : 0;
                    System.Threading.Monitor.Pulse(this._locker);
                }
            }
        }

        private static void CloseClient(ServerConnection serverConnection, VmoClient vmoClient)
        {
            serverConnection.Disconnect();
            serverConnection.Dispose();
            vmoClient.Dispose();
        }

        // returns null if no valid is found, else it returns the valid address.
        private Uri GetValidSiteAddressFromCacheOrNull(Guid siteId, IEnumerable<Uri> validAddresses, bool forceLegacy)
        {
            var cachedSiteAddress = this._siteAddressCache.GetSiteAddress(siteId);
            if (cachedSiteAddress == null)
            {
                // not found
                return null;
            }

            // A cached address that is no longer one of the site's addresses is ignored.
            if (!validAddresses.Any(x => x.Equals(cachedSiteAddress)))
            {
                // not found
                return null;
            }

            // When legacy login is forced, an https cached address is not used first. The other
            // addresses, including http ones, are tried instead.
            if (forceLegacy && cachedSiteAddress.Scheme.Equals(Uri.UriSchemeHttps))
            {
                // http (legacy) is accepted, so lets not use this one
                return null;
            }

            return cachedSiteAddress;
        }

        private static class EncryptionUtil
        {
            /// <summary>
            /// Converts a <see cref="SecureString"/> to a plain string.
            /// </summary>
            /// <param name="secureStr"></param>
            /// <returns></returns>
            public static string DecryptSecureString(SecureString secureStr)
            {
                var str = string.Empty;
                if (secureStr != null)
                {
                    // Copying a SecureString out to a BSTR needs unmanaged code permission.
                    new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                    var minBstr = Marshal.SecureStringToBSTR(secureStr);
                    str = Marshal.PtrToStringBSTR(minBstr);
                    // The unmanaged copy is zeroed before it is freed. The returned managed string
                    // is not cleared.
                    Marshal.ZeroFreeBSTR(minBstr);
                }

                return str;
            }
        }

        /// <summary>
        /// Holds either user name and password fields or a token cache, depending on which
        /// constructor is used. The worker checks the token cache first.
        /// </summary>
        private class InternalSiteConnectionInfo
        {
            public InternalSiteConnectionInfo(Uri serverUrl, Guid serverId, bool connectAsUser, string connectAsUserName, string connectAsUserPassword)
            {
                this.ServerUrl = serverUrl;
                this.ServerId = serverId;
                this.ConnectAsUser = connectAsUser;
                this.ConnectAsUserName = connectAsUserName;
                this.ConnectAsUserPassword = connectAsUserPassword;
            }

            public InternalSiteConnectionInfo(Uri serverUrl, Guid serverId, ITokenCache tokenCache)
            {
                this.ServerUrl = serverUrl;
                this.ServerId = serverId;
                this.TokenCache = tokenCache;
            }

            public Uri ServerUrl { get; private set; }

            public Guid ServerId { get; private set; }

            public bool ConnectAsUser { get; private set; }

            public string ConnectAsUserName { get; private set; }

            public string ConnectAsUserPassword { get; private set; }

            public ITokenCache TokenCache { get; private set; }

            public int ConnectionAttempt { get; set; }
        }

        /// <summary>
        /// Pairs the connected client with the address it was reached through, so the address can
        /// be returned and cached.
        /// </summary>
        private class SiteConnectionReturn
        {
            public SiteConnectionReturn(VmoClient vmoClient, Uri url)
            {
                this.VmoClient = vmoClient;
                this.VmoClientUrl = url;
            }

            public VmoClient VmoClient { get; private set; }

            public Uri VmoClientUrl { get; private set; }

            public ServerConnection Connection { get; set; }
        }

        #endregion Private methods
    }
}
