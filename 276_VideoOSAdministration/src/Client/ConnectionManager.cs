/*
 * Keeps one login session per process and renews it in the background. LogOn gets a security token
 * from the server, passing the previous token's value, and stores the token and connection info. A
 * background thread then checks every second and logs on again with the stored connection info
 * when the token is close to expiring. LogOn, Authorize, LogOff and renewal all take the same
 * lock, so they never run at once. LogOff only clears the logged-in flag, which stops renewal.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;

using VideoOS.Common.Integration.Security;

using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.WebService.Common.ServerCommandService;
using System.Threading;

namespace VideoOS.Administration.Client
{

    /// <summary>
    /// Retrieve security token for login
    /// </summary>
    public sealed class ConnectionManager
    {
        /// <summary>
        /// Lazily created singleton; Instance uses a double-checked lock so concurrent first calls
        /// create only one object.
        /// </summary>
        private static ConnectionManager _connectionManager = null;
        private static readonly object _connectionManagerLock = new object();
        private readonly object _methodLocker;

        private IConnectionInfo _connectionInfo = null;
        private SecurityToken _securityToken = null;

        private Thread _renewTokenThread = null;
        /// <summary>
        /// Volatile so the renewal thread sees LogOff's change without taking the lock.
        /// </summary>
        private volatile bool _loggedIn = false;

        /// <summary>
        /// Constructor: ConnectionManager singleton instance
        /// </summary>
        private ConnectionManager() 
        {
            _methodLocker = new object();
        }

        /// <summary>
        /// Default instance of ConnectionManager ready for use
        /// </summary>
        public static ConnectionManager Instance
        {
            get
            {
                if (_connectionManager == null)
                {
                    lock (_connectionManagerLock)
                    {
                        if (_connectionManager == null)
                        {
                           _connectionManager = new ConnectionManager();
                        }
                    }
                }
                return _connectionManager;
            }
        }
        
        /// <summary>
        /// Retrieve the current active session token, if a successful login has been completed OR null otherwise
        /// </summary>
        public SecurityToken Token { get => _securityToken; }

        private void RenewTokenThreadFunction()
        {
            while (true)
            {
                // Polls once a second for the life of the process. The thread never exits, but as
                // a background thread it does not keep the process alive.
                System.Threading.Thread.Sleep(1000);
                try
                {
                    // Local copy for the cheap unlocked check. The condition is tested again under
                    // the lock because LogOn or LogOff may have changed the state in between.
                    SecurityToken st = _securityToken;
                    if (_loggedIn && st != null && st.IsCloseToExpire)
                    {
                        lock (_methodLocker)
                        {
                           if (_connectionInfo != null && _securityToken!=null && _securityToken.IsCloseToExpire)
                            {
                                // Re-enters the lock already held, which Monitor allows, and logs
                                // on with the stored connection info.
                                LogOn();
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Ignore Token lifetime  management failures
                }
            }
        }

        /// <summary>
        /// Log on to server.  Additional option to use an explicit token cache <see cref="ITokenCache"/> is available.
        /// </summary>
        public void LogOn()
        {
            lock (_methodLocker)
            {
                // Before any successful logon _connectionInfo is null, so this throws
                // ArgumentNullException.
                LogOn(_connectionInfo);
            }
        }
        /// <summary>
        /// Log on to server using given connection info.  Additional option to use an explicit token cache <see cref="ITokenCache"/> is available.
        /// </summary>
        /// <param name="connectionInfo">Information of how to connect to server</param>
        public void LogOn(IConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                throw new System.ArgumentNullException(nameof(connectionInfo));

            lock (_methodLocker)
            {
                SecurityToken newToken = null;
                var serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                try
                {
                    using (var serverProxyManager = serverProxyManagerFactory.CreateProxyUsingLocalTokenCache(connectionInfo))
                    {
                        // Passes the current token's value to the login, or null on the first
                        // logon.
                        newToken = serverProxyManager.Login(_securityToken?.Value);
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.LogError("Failed to obtain SecurityToken: " + ex.ToString());
                    // On failure nothing is changed, so the old token, connection info and
                    // logged-in flag stay as they were, and the error goes to the caller.
                    throw;
                }

                _securityToken = newToken;
                _connectionInfo = connectionInfo;
                _loggedIn = true;
                // The renewal thread is started only on the first successful logon; later logons
                // reuse it.
                if (_renewTokenThread == null)
                {
                    // Started with a 256 KB stack (1024 * 256 bytes).
                    _renewTokenThread = new System.Threading.Thread(RenewTokenThreadFunction, 1024 * 256);
                    _renewTokenThread.IsBackground = true;
                    _renewTokenThread.Start();
                }
            }
        }

      

        /// <summary>
        /// Authorize given connection info and username.  Additional option to use an explicit token cache <see cref="ITokenCache"/> is available.
        /// </summary>
        /// <param name="connectionInfo">Information of how to connect to server</param>
        /// <param name="userName">Username to authorize</param>
        /// <param name="tokenCache">Token cache to exercise on during login</param>
        public string Authorize(IConnectionInfo connectionInfo, string userName, ITokenCache tokenCache)
        {
            if (connectionInfo == null)
                throw new System.ArgumentNullException(nameof(connectionInfo));
            if (string.IsNullOrEmpty(userName))
                throw new System.ArgumentNullException(nameof(userName));
            if (tokenCache == null)
                throw new System.ArgumentNullException(nameof(tokenCache));

            // Uses the caller's token cache instead of the local one and leaves the stored session
            // untouched.
            lock (_methodLocker)
            {
                string authResult = null;
                using (var serverProxyManager = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>().CreateProxyUsingTokenCache(connectionInfo, tokenCache))
                {
                    authResult = serverProxyManager.Authorize(userName, AuthorizationActionType.Authorize);
                }

                return authResult;
            }
        }

        /// <summary>
        /// Log off from server with active session
        /// </summary>
        public void LogOff()
        {
            lock (_methodLocker)
            {
                // Logout errors are ignored. The token and connection info are kept and only the
                // flag is cleared, so Token still returns the old token after LogOff.
                if (_securityToken != null && _connectionInfo != null)
                {
                    var serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                    try
                    {
                        using (var serverProxyManager = serverProxyManagerFactory.CreateProxyUsingLocalTokenCache(_connectionInfo))
                        {
                            serverProxyManager.Logout(_securityToken.Value);
                        }
                    }
                    catch
                    {
                        // Ignore
                    }
                }
                _loggedIn = false;
            }
        }
    }
}
