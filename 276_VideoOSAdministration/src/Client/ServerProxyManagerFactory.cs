using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.WebService.Common;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// This class creates the IServerProxyManager object to be used by plan manager and company admins
    /// </summary>
    public class ServerProxyManagerFactory : IServerProxyManagerFactory
    {
        private readonly IWebServiceManagerExceptionHandler _webServiceManagerExceptionHandler;
        private readonly ITokenCacheFactory _tokenCacheFactory;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="webServiceManagerExceptionHandler">Exception handler</param>
        /// <param name="tokenCacheFactory">Token cache factory</param>
        public ServerProxyManagerFactory(IWebServiceManagerExceptionHandler webServiceManagerExceptionHandler, ITokenCacheFactory tokenCacheFactory)
        {
            // Both dependencies are checked here, so later calls can use them without null checks.
            _webServiceManagerExceptionHandler = webServiceManagerExceptionHandler ?? throw new ArgumentNullException("webServiceManagerExceptionHandler");
            if (tokenCacheFactory is null) throw new ArgumentNullException("tokenCacheFactory");
            _tokenCacheFactory = tokenCacheFactory;
        }

        /// <summary>
        /// Create server proxy manager.
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="tokenCache"></param>
        /// <returns></returns>
        public IServerProxyManager CreateProxyUsingTokenCache(IConnectionInfo connectionInfo, VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache)
        {
            if (connectionInfo is null) throw new ArgumentNullException("connectionInfo");
            if (tokenCache is null) throw new ArgumentNullException("tokenCache");
            // Both checks run before creation, so an instance call never reaches the shared
            // builder with null arguments.
            return CreateServerProxyManager(connectionInfo, tokenCache, _webServiceManagerExceptionHandler);
        }

        /// <summary>
        /// Create server proxy manager using the local cached token. The local cache is not filled, API must log-in.
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <returns></returns>
        public IServerProxyManager CreateProxyUsingLocalTokenCache(IConnectionInfo connectionInfo)
        {
            if (connectionInfo is null) throw new ArgumentNullException("connectionInfo");
            // Whatever token cache the factory reports as active at this moment is used, and it is
            // not filled here, so the caller must still log in.
            return CreateServerProxyManager(connectionInfo, _tokenCacheFactory.ActiveTokenCache, _webServiceManagerExceptionHandler);
        }

        /// <summary>
        /// Create server proxy manager using legacy authentication method. This only works if 
        /// the SMC IDP integration is not enabled.
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <returns></returns>
        public IServerProxyManager CreateProxyUsingLegacyAuthentication(IConnectionInfo connectionInfo)
        {
            if (connectionInfo is null) throw new ArgumentNullException("connectionInfo");
            // A null token cache is what selects the legacy sign-in path.
            return CreateServerProxyManager(connectionInfo, null, _webServiceManagerExceptionHandler);
        }

        /// <summary>
        /// Create Server Proxy Manager
        /// </summary>
        /// <param name="connectionInfo">connectionInfo object.</param>
        /// <param name="tokenCache">tokenCache object</param>
        /// <param name="exceptionHandler"></param>
        public static IServerProxyManager CreateServerProxyManager(IConnectionInfo connectionInfo, VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler)
        {
            // The static builder checks its own arguments because it can be called without a
            // factory instance.
            if (connectionInfo is null) throw new ArgumentNullException("connectionInfo");
            if (exceptionHandler is null) throw new ArgumentNullException("exceptionHandler");

            IServerProxyManager serverProxyManager = null;

            // No Search Proxy at Plan Manager
            if (tokenCache != null)
            {
                // Only host, port and the secure flag come from the connection info here; sign-in
                // goes through the token cache.
                serverProxyManager = ServerProxyManager.CreateNew(
                    connectionInfo.ServerAddress.Host,
                    connectionInfo.ServerAddress.Port,
                    connectionInfo.UseSecureConnection,
                    tokenCache,
                    exceptionHandler);
            }
            else
            {
                // With no token cache the whole connection info goes to the server proxy manager,
                // so any sign-in details it carries are used instead of a token.
                serverProxyManager = ServerProxyManager.CreateNew(connectionInfo, exceptionHandler);
            }
            // Dual authorization is applied after creation on either path, so token and legacy
            // managers both get it; a null or empty id leaves it unset.
            if (!String.IsNullOrEmpty(connectionInfo.AuthorizationId))
            {
                serverProxyManager.SetDualAuthorizationId(connectionInfo.AuthorizationId);
            }
            return serverProxyManager;
        }
    }
}
