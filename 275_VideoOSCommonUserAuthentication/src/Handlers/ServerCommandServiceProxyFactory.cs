namespace VideoOS.Common.UserAuthentication.Handlers
{
    using System;
    using WebService.Common.ServerCommandService;
    using IdentityServer.Common.Handlers;

    /// <summary>
    /// Factory of ServerCommandServiceProxy object.
    /// </summary>
    internal class ServerCommandServiceProxyFactory
    {
        private readonly string _hostname;
        private readonly int _port;
        private readonly bool _isSecure;
        private readonly ITokenCache _tokenCache;
        /// <summary>
        /// Initialize a new instance of the <see cref="ServerCommandServiceProxyFactory"/> class.
        /// </summary>
        /// <param name="uri">Mobile server URI.</param>
        /// <param name="tokenCache">Security token cache (optional).</param>
        public ServerCommandServiceProxyFactory(Uri uri, ITokenCache tokenCache = null)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            _hostname = uri.Host;
            _port = uri.Port;
            // Without a token cache the scheme is ignored and _isSecure stays false.
            if (tokenCache != null)
            {
                _isSecure = uri.Scheme == Uri.UriSchemeHttps;
                _tokenCache = tokenCache;
            }
        }

        /// <summary>
        /// Creates a new server command service proxy.
        /// </summary>
        /// <returns>The created service proxy.</returns>
        public IServerCommandServiceProxy CreateNew()
        {
            // With a token cache the proxy uses the secure flag and cached tokens; otherwise only
            // host and port.
            if(_tokenCache != null)
                return ServerCommandServiceProxy.CreateNew(_hostname, _port, _isSecure, _tokenCache);
            return ServerCommandServiceProxy.CreateNew(_hostname, _port);
        }
    }
}
