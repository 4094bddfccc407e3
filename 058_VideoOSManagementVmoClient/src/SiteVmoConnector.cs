using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Connects to one address of a site and hands back a client for it, or null when the server
    /// at that address is not the site's. Connection errors reach the caller, which records them
    /// against the address.
    /// </summary>
    public sealed class SiteVmoConnector : ISiteVmoConnector
    {
        private readonly IServerConnectionFactory _serverConnectionFactory;
        private readonly IVmoClientFactory _vmoClientFactory;
        private readonly IVmoClientValidator _vmoClientValidator;

        public SiteVmoConnector(IServerConnectionFactory serverConnectionFactory, IVmoClientFactory vmoClientFactory, IVmoClientValidator vmoClientValidator)
        {
            _serverConnectionFactory = serverConnectionFactory ?? throw new ArgumentNullException(nameof(serverConnectionFactory));
            _vmoClientFactory = vmoClientFactory ?? throw new ArgumentNullException(nameof(vmoClientFactory));
            _vmoClientValidator = vmoClientValidator ?? throw new ArgumentNullException(nameof(vmoClientValidator));
        }

        public IVmoClient TryConnect(Guid siteId, Uri address, ITokenCache tokenCache)
        {
            return Connect(siteId, _serverConnectionFactory.Create(address, tokenCache));
        }

        public IVmoClient TryConnectLegacy(Guid siteId, Uri address)
        {
            return Connect(siteId, _serverConnectionFactory.Create(address));
        }

        public IVmoClient TryConnectLegacyAsUser(Guid siteId, Uri address, string username, string password)
        {
            return Connect(siteId, _serverConnectionFactory.Create(address, username, password));
        }

        private IVmoClient Connect(Guid siteId, IServerConnection serverConnection)
        {
            IVmoClient vmoClient = null;
            try
            {
                serverConnection.Connect();
                vmoClient = _vmoClientFactory.Create(serverConnection);
                if (_vmoClientValidator.IsValid(vmoClient, siteId))
                {
                    return vmoClient;
                }
            }
            catch
            {
                (vmoClient ?? (IDisposable)serverConnection).Dispose();
                throw;
            }
            // The client owns the connection, so disposing it closes both.
            vmoClient.Dispose();
            return null;
        }
    }
}
