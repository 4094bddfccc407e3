/*
 * Keeps the host and port of a service URI and creates proxies on demand. With a token cache,
 * proxies get that cache and an https flag taken from the URI scheme. Without one, the scheme is
 * ignored and the host-and-port overload is used.
 */
using System;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal class SecurityProxyFactory
    {
        private readonly string _hostname;
        private readonly int _port;
        private readonly bool _isSecure;
        private readonly VideoOS.IdentityServer.Common.Handlers.ITokenCache _tokenCache;

        public SecurityProxyFactory(
                 Uri uri,
            IdentityServer.Common.Handlers.ITokenCache tokenCache = null)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            _hostname = uri.Host;
            _port = uri.Port;

            if (tokenCache != null)
            {
                _isSecure = uri.Scheme == Uri.UriSchemeHttps;
                _tokenCache = tokenCache;
            }
        }

        public ISecurityProxy CreateNew()
        {
            if (_tokenCache != null)
                return SecurityProxy.CreateNew(_hostname, _port, _isSecure, _tokenCache);

            return SecurityProxy.CreateNew(_hostname, _port);
        }
    }

}
