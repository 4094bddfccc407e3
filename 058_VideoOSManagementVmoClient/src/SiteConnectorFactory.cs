namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Simplifies the instantiation of site connectors by acting as a method of dependency injection.
    /// </summary>
    public sealed class SiteConnectorFactory : ISiteConnectorFactory
    {
        /// <summary>
        /// These fields are only read after construction, so a single factory can be reused to
        /// create any number of connectors.
        /// </summary>
        private readonly ISiteVmoConnector _siteVmoConnector;
        private readonly ISiteAddressCache _siteAddressCache;
        private readonly ISiteIdpConnector _siteIdpConnector;
        private readonly ISiteTokenCacheStore _siteTokenCacheStore;
        private readonly IClientTokenSettings _clientTokenSettings;

        /// <summary>
        /// This initializes instance for production use. For unit testing, use the other contructor below.
        /// </summary>
        /// <param name="siteTokenCacheStore"></param>
        /// <param name="clientTokenSettings"></param>
        public SiteConnectorFactory(ISiteTokenCacheStore siteTokenCacheStore, IClientTokenSettings clientTokenSettings)
            : this(
                siteVmoConnector: new SiteVmoConnector(new ServerConnectionFactory(), new ClientFactoryVmo(), new VmoClientValidator()),
                siteAddressCache: new SiteAddressCache(),
                siteIdpConnector: new SiteIdpConnector(VideoOS.IdentityServer.Common.IdpDiscoveryService.Instance),
                siteTokenCacheStore: siteTokenCacheStore,
                clientTokenSettings: clientTokenSettings)
        {
        }

        /// <summary>
        /// This contructor makes the real dependendencies available to be replaced by mock/fake objects.
        /// </summary>
        /// <param name="siteVmoConnector"></param>
        /// <param name="siteAddressCache"></param>
        /// <param name="siteIdpConnector"></param>
        /// <param name="siteTokenCacheStore"></param>
        /// <param name="clientTokenSettings"></param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public SiteConnectorFactory(
            ISiteVmoConnector siteVmoConnector,
            ISiteAddressCache siteAddressCache,
            ISiteIdpConnector siteIdpConnector,
            ISiteTokenCacheStore siteTokenCacheStore,
            IClientTokenSettings clientTokenSettings)
        {
            // Each dependency is checked here so a missing one fails at construction rather than
            // later inside a connector built by Create.
            _siteVmoConnector = siteVmoConnector ?? throw new System.ArgumentNullException(nameof(siteVmoConnector));
            _siteAddressCache = siteAddressCache ?? throw new System.ArgumentNullException(nameof(siteAddressCache));
            _siteIdpConnector = siteIdpConnector ?? throw new System.ArgumentNullException(nameof(siteIdpConnector));
            _siteTokenCacheStore = siteTokenCacheStore ?? throw new System.ArgumentNullException(nameof(siteTokenCacheStore));
            _clientTokenSettings = clientTokenSettings ?? throw new System.ArgumentNullException(nameof(clientTokenSettings));
        }

        /// <summary>
        /// Create a new instance of a ISiteConnector
        /// </summary>
        /// <returns></returns>
        public ISiteConnector Create()
        {
            // Every call returns a new connector, but all connectors from one factory share the
            // same dependency instances, including the address cache and token store.
            return Internal.SiteConnector.Create(_siteVmoConnector, _siteAddressCache, _siteIdpConnector, _siteTokenCacheStore, _clientTokenSettings);
        }
    }
}
