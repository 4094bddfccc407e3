using System;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Queries a MeltaLio provider for its management server, given a site from a site navigator
    /// </summary>
    public class SiteConnector
    {
        private readonly object _locker = new object();
        /// <summary>
        /// One connector holds state for one attempt at a time: GetServerConnection resets these
        /// fields, so concurrent calls on the same instance interfere.
        /// </summary>
        private volatile SiteConnectionReturn _returnValue = null;
        private volatile int _threadsDoneCount = 0;
        /// <summary>
        /// Numbers each call; a worker keeps its result and counts as done only while its call
        /// is still the current one.
        /// </summary>
        private int _connectionAttempt = 0;
        /// <summary>
        /// Step 1 records address and connect failures; step 2 records management server and id
        /// check failures, and is preferred when reporting.
        /// </summary>
        private volatile Exception _exceptionStep1 = null;
        private volatile Exception _exceptionStep2 = null;

        /// <summary>
        /// Gets a server connection (management server) given a site from a VMO SiteNavigator or a FederatedItem obtained elsewhere. This call will get the 'best route' to the site,
        /// contacting all ServerAddresses on the site.
        /// </summary>
        /// <param name="site">Site from VMO SiteNavigator - or other VMO 'unknown' object</param>
        /// <param name="returnUri">The Uri to the management server obtained when trying to connect. If the method returns null, you may still
        /// use the returnUri to contact the site directly. This situation can happen due to HTTPS configurations etc</param>
        /// <returns>ManagementServer object if the method will query each server on the site, trying to acquire the site's management server.</returns>
        public ManagementServer GetServerConnection(ISiteBase site, out Uri returnUri)
        {
            Exception exp; // now done with this
            return GetServerConnection(site, false, "", "", out returnUri, out exp);
        }

        /// <summary>
        /// Gets a server connection (management server) given a site from a VMO SiteNavigator or a FederatedItem obtained elsewhere. This call will get the 'best route' to the site,
        /// contacting all ServerAddresses on the site.
        /// </summary>
        /// <param name="site">Site from VMO SiteNavigator - or other VMO 'unknown' object</param>
        /// <param name="userName">The Windows user name used to connect.</param>
        /// <param name="password">The password for this account - securestring will be decrypted to create connection.</param>
        /// <param name="returnUri">The Uri to the management server obtained when trying to connect. If the method returns null, you may still
        /// use the returnUri to contact the site directly. This situation can happen due to HTTPS configurations etc</param>
        /// <returns>ManagementServer object if the method will query each server on the site, trying to acquire the site's management server.</returns>
        public ManagementServer GetServerConnection(ISiteBase site, string userName, SecureString password, out Uri returnUri)
        {
            Exception dummy; // now done with this
            return GetServerConnection(site, true, userName, EncryptionUtil.DecryptSecureString(password), out returnUri, out dummy);
        }

        /// <summary>
        /// Gets a server connection (management server) given a site from a VMO SiteNavigator or a FederatedItem obtained elsewhere. This call will get the 'best route' to the site,
        /// contacting all ServerAddresses on the site.
        /// </summary>
        /// <param name="site">Site from VMO SiteNavigator - or other VMO 'unknown' object</param>
        /// <param name="userName">The Windows user name used to connect.</param>
        /// <param name="password">The password for this account</param>
        /// <param name="returnUri">The Uri to the management server obtained when trying to connect. If the method returns null, you may still
        /// use the returnUri to contact the site directly. This situation can happen due to HTTPS configurations etc</param>
        /// <returns>ManagementServer object if the method will query each server on the site, trying to acquire the site's management server.</returns>
        public ManagementServer GetServerConnection(ISiteBase site, string userName, string password, out Uri returnUri)
        {
            Exception exp; // now done with this
            return GetServerConnection(site, true, userName, password, out returnUri, out exp);
        }

        /// <summary>
        /// Gets a server connection (management server) given a site from a VMO SiteNavigator or a FederatedItem obtained elsewhere. This call will get the 'best route' to the site,
        /// contacting all ServerAddresses on the site.
        /// </summary>
        /// <param name="site">Site from VMO SiteNavigator - or other VMO 'unknown' object</param>
        /// <param name="returnUri">The Uri to the management server obtained when trying to connect. If the method returns null, you may still
        /// use the returnUri to contact the site directly. This situation can happen due to HTTPS configurations etc</param>
        /// <param name="exception">If unable to connect the method will give the best exceptions in the exceptions - first to go out on the 
        /// socket/http layer</param>
        /// <returns>ManagementServer object if the method will query each server on the site, trying to acquire the site's management server.</returns>
        public ManagementServer GetServerConnectionWithExceptions(ISiteBase site, out Uri returnUri, out Exception exception)
        {
            return GetServerConnection(site, false, "", "", out returnUri, out exception);
        }

        /// <summary>
        /// Gets a server connection (management server) given a site from a VMO SiteNavigator or a FederatedItem obtained elsewhere. This call will get the 'best route' to the site,
        /// contacting all ServerAddresses on the site.
        /// </summary>
        /// <param name="site">Site from VMO SiteNavigator - or other VMO 'unknown' object</param>
        /// <param name="userName">The Windows user name used to connect.</param>
        /// <param name="password">The password for this account</param>
        /// <param name="returnUri">The Uri to the management server obtained when trying to connect. If the method returns null, you may still
        /// use the returnUri to contact the site directly. This situation can happen due to HTTPS configurations etc</param>
        /// <param name="exception">If unable to connect the method will give the best exceptions in the exceptions - first to go out on the 
        /// socket/http layer</param>
        /// <returns>ManagementServer object if the method will query each server on the site, trying to acquire the site's management server.</returns>
        public ManagementServer GetServerConnectionWithExceptions(ISiteBase site, string userName, string password, out Uri returnUri, out Exception exception)
        {
            return GetServerConnection(site, true, userName, password, out returnUri, out exception);
        }

        private ManagementServer GetServerConnection(ISiteBase site, bool connectAsUser, string userName, string password, out Uri returnUri, out Exception exception)
        {
            returnUri = null;
            exception = null;
            ManagementServer returnManagementServer = null;
            int threadCount = 0;
            // Reset per call. Workers from an earlier call that are still running no longer
            // match the attempt and do not increment the count.
            _threadsDoneCount = 0;
            _returnValue = null;
            int connectionAttempt = Interlocked.Increment(ref _connectionAttempt);
            _exceptionStep1 = null;
            _exceptionStep2 = null;

            // 'Normally' when we make a login request to an unknown site, we need to check in all server addresses for one that can login
            // This can be time consuming, e.g. when having a bad server address (of no longer existing).
            // To remedy this, we ask Windows about 'best server addresses per site'. The mechanism is that all successful server addresses
            // are written to a registry cache. If this address is amongst the current site.ServerAddresses, we only need to try to that address
            // If not, we need to try all the ServerAddresses on the site (since it might have changed since last time we needed a connection...)
            // Note: In normal Viewer / SmartClient usage, there will only be one site in scope and thus much more efficiency.
            Uri registryCacheValue = GetRegistryCacheValue(site.Id);
            // See if the registrycache matches a current serveraddress (match is http://servername:port/).
            // If it does not match the cache value can longer be used (perhaps the 'natting' for the Calbevia Federated Site changed)
            bool foundMatchForRegistryCache = false;
            // A cached address is used only if it is still one of the site's current server
            // addresses.
            if (registryCacheValue != null)
            {
                foreach (Address address in site.ServerAddresses)
                {
                    if (address.ServerUrl.Equals(registryCacheValue))
                    {
                        foundMatchForRegistryCache = true;
                        break;
                    }
                }
            }
            if (!foundMatchForRegistryCache)
                registryCacheValue = null;


            // Adding the threads to the pool that will try connections in parallel
            if (registryCacheValue != null)
            {   // we consider registry cache to be the freshest. Use this first server address if valid (could have failed due to temporary network errors etc.)
                SiteConnectionInfo sci = new SiteConnectionInfo(registryCacheValue, site.Id, connectAsUser, userName, password);
                sci.ConnectionAttempt = connectionAttempt;
                threadCount++;
                // The cached address is tried alone first. The wait ends when it succeeds or its
                // worker reports done.
                ThreadPool.QueueUserWorkItem(SiteConnectionThread, sci);
                // Wait for registry cache to return ok
                lock (_locker)
                {
                    // Loop guards against spurious wakeups; every worker pulses once on each exit
                    // path.
                    while (_threadsDoneCount < threadCount && _returnValue == null)
                    {
                        Monitor.Wait(_locker);
                    }
                }
            }

            // Reached when there was no usable cache entry or the cached address failed.
            if (_returnValue == null)
            {
                // enqueue server addresses that is not used by registry cache. Use all serveraddresses for site if the cache failed
                foreach (Address address in site.ServerAddresses)
                {
                    SiteConnectionInfo sci = new SiteConnectionInfo(address.ServerUrl, site.Id, connectAsUser, userName, password);
                    sci.ConnectionAttempt = connectionAttempt;
                    // The cached address was already tried, so it is skipped here.
                    if (!(registryCacheValue != null && sci.ServerUrl.Equals(registryCacheValue)))
                    {
                        threadCount++;
                        ThreadPool.QueueUserWorkItem(SiteConnectionThread, sci);
                    }
                }
                // Wait for the serveraddreses connection attempts to return ok
                lock (_locker)
                {
                    // Returns on the first success without waiting for the other workers. They
                    // keep running and may still write shared fields.
                    while (_threadsDoneCount < threadCount && _returnValue == null)
                    {
                        Monitor.Wait(_locker);
                    }
                }
            }

            // Workers of this call that finish later no longer match the attempt and disconnect.
            lock (_locker)
            {
                _connectionAttempt++;
            }

            // set the exception we want to return
            if (_exceptionStep2 != null)
                exception = _exceptionStep2;
            else if (_exceptionStep1 != null)
                exception = _exceptionStep1;

            // With no addresses and no cache, threadCount is 0, the wait ends at once and null is
            // returned.
            if (_returnValue != null)
            {
                returnManagementServer = _returnValue.ManagementServer;
                returnUri = _returnValue.ManagementServerUrl;
                // If it was a success, then update the registry cache, ready for a new connection attempt in the future
                SetRegistryCacheValue(site.Id, _returnValue.ManagementServerUrl);
                // Cleared so a later call on this instance starts without a result.
                _returnValue = null;
            }
            return returnManagementServer;
        }

        private class SiteConnectionInfo
        {
            public SiteConnectionInfo(Uri serverUrl, Guid serverId, bool connectAsUser, string connectAsUserName, string connectAsUserPassword)
            {
                ServerUrl = serverUrl;
                ServerId = serverId;
                ConnectAsUser = connectAsUser;
                ConnectAsUserName = connectAsUserName;
                ConnectAsUserPassword = connectAsUserPassword;
            }
            public Uri ServerUrl { get; private set; }
            public Guid ServerId{ get; private set; }
            public bool ConnectAsUser{ get; private set; }
            public string ConnectAsUserName { get; private set; }
            public string ConnectAsUserPassword { get; private set; }
            public int ConnectionAttempt { get; set; }
        }
        private class SiteConnectionReturn
        {
            public SiteConnectionReturn(ManagementServer ms, Uri url)
            {
                ManagementServer = ms;
                ManagementServerUrl= url;
            }
            public ManagementServer ManagementServer { get; private set; }
            public Uri ManagementServerUrl{ get; private set; }
        }

        /// <summary>
        /// Each worker increments _threadsDoneCount and pulses exactly once, whatever happens.
        /// Without that, the waiting caller would block forever.
        /// </summary>
        private void SiteConnectionThread(object state)
        {
            try
            {
                TryConnectSite(state);
            }
            catch (Exception ex)
            {
                // Something failed outside the handlers below, or OutOfMemoryException was rethrown.
                if (_exceptionStep1 == null)
                    _exceptionStep1 = ex;
                lock (_locker)
                {
                    _threadsDoneCount += ((SiteConnectionInfo)state).ConnectionAttempt == _connectionAttempt ? 1 : 0;
                    Monitor.Pulse(_locker);
                }
            }
        }

        private void TryConnectSite(object state)
        {
            SiteConnectionInfo sci = state as SiteConnectionInfo;
            string hostNameForThreadTitle = "";
            // Empty host name if state is missing; the null sci then fails inside the first try
            // block.
            if (sci != null && sci.ServerUrl != null)
                hostNameForThreadTitle = sci.ServerUrl.DnsSafeHost;
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "SiteConnectionThread Host: " + hostNameForThreadTitle;
                
            ServerConnection serverConnection = new ServerConnection();
            // connect to the ServerAddreses aspect of parameter site
            try
            {
                serverConnection.ServerName= sci.ServerUrl.DnsSafeHost;
                serverConnection.ServerPort = sci.ServerUrl.Port;
                serverConnection.ConnectAsUser = sci.ConnectAsUser;
                // Empty strings leave the connection defaults in place.
                if (sci.ConnectAsUserName.Length > 0)
                    serverConnection.ConnectAsUserName = sci.ConnectAsUserName;
                if (sci.ConnectAsUserPassword.Length > 0)
                    serverConnection.ConnectAsUserPassword = sci.ConnectAsUserPassword;
            }
#pragma warning disable 168
            catch (PropertyReadOnlyException pe)
#pragma warning restore 168
            {
                // due to multiple/parallel connections ConnectAsUser can be changed in between.. ignoring
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // The first failure wins; these writes are not locked, so under a race any one of
                // the failures may be kept.
                if (_exceptionStep1 == null)
                    _exceptionStep1 = new InvalidServerAddressException(sci.ServerUrl.DnsSafeHost);
                serverConnection = null;
                lock (_locker)
                {
                    _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                    Monitor.Pulse(_locker);
                    return;
                }
            }
            // Connecting to server
            try
            {
                serverConnection.Connect();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception er)
            {
                if (_exceptionStep1 == null)
                    _exceptionStep1 = er;
                serverConnection = null;
                lock (_locker)
                {
                    _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                    Monitor.Pulse(_locker);
                    return;
                }
            }
            // Connect for the management server
            ManagementServer parentManagementServer = null;
            try
            {
                // Failures from here on count as step 2, meaning the host answered but was not
                // usable as a management server.
                parentManagementServer = new ManagementServer(serverConnection);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch(Exception ex)
            {
                if (_exceptionStep2 == null)
                    _exceptionStep2 = ex;
                serverConnection.Disconnect();
                serverConnection = null;
                lock (_locker)
                {
                    _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                    Monitor.Pulse(_locker);
                    return;
                }
            }
            try
            {
                // The server must report the site's id. This rejects an address that now points to
                // a different server.
                if (parentManagementServer.Id != sci.ServerId)
                {
                    if (_exceptionStep2 == null)
                        _exceptionStep2 = new InvalidServerIdException(parentManagementServer.Id.ToString());
                    serverConnection.Disconnect();
                    parentManagementServer = null;
                    serverConnection = null;
                    lock (_locker)
                    {
                        _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                        Monitor.Pulse(_locker);
                        return;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                serverConnection.Disconnect();
                parentManagementServer = null;
                serverConnection = null;
                lock (_locker)
                {
                    _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                    Monitor.Pulse(_locker);
                    return;
                }
            }

            lock (_locker)
            {
                // Only the first successful worker of the current call is kept. The connections of
                // the others are disconnected.
                if (_returnValue == null && sci.ConnectionAttempt == _connectionAttempt) // just in case by some crazy happening more than one thread sneaks through
                    _returnValue = new SiteConnectionReturn(parentManagementServer, sci.ServerUrl);
                else
                    serverConnection.Disconnect();
                _threadsDoneCount += sci.ConnectionAttempt == _connectionAttempt ? 1 : 0;
                Monitor.Pulse(_locker);
            }
        }
        private static string _primaryRegistryKey = @"HKEY_CURRENT_USER\Software\VideoOS\Sites\ConnectionCache";
        /// <summary>
        /// Returns null when the value is missing, the registry cannot be read, or the text is not
        /// a valid URI.
        /// </summary>
        private Uri GetRegistryCacheValue(Guid siteId)
        {
            object obj = null;
            try
            {
                // The value name is the site id in upper case.
                obj = Registry.GetValue(_primaryRegistryKey, siteId.ToString().ToUpper(), null);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // not much to do if you cannot open registry - go for other means..
            }
            if (obj == null)
                return null;
            // A non-string value throws InvalidCastException here, outside the try.
            string sUrl = (string)obj;
            try
            {
                Uri url = new Uri(sUrl);
                return url;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return null;
            }
        }
        private void SetRegistryCacheValue(Guid siteId, Uri serverUrl)
        {
            try
            {
                // OriginalString is stored so the next read builds an equal Uri for the address
                // comparison.
                Registry.SetValue(_primaryRegistryKey, siteId.ToString().ToUpper(), serverUrl.OriginalString);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // if the registry cache cannot be set, it is ok - don't crash
            }
        }


        private static class EncryptionUtil
        {
            public static string DecryptSecureString(SecureString secureStr)
            {
                string outputStr = string.Empty;
                // A null secure string gives an empty password.
                if (secureStr != null)
                {
                    (new SecurityPermission(SecurityPermissionFlag.UnmanagedCode)).Assert();
                    IntPtr ptr = Marshal.SecureStringToBSTR(secureStr);
                    outputStr = Marshal.PtrToStringBSTR(ptr);
                    // Zeroes the unmanaged copy; the managed string returned stays in memory.
                    Marshal.ZeroFreeBSTR(ptr);
                }
                return outputStr;
            }
        }
    }
}
