/*
 * Builds item authorization fetchers from dependencies that are checked and stored once, at
 * construction: the packet handler provider, audit logger, DRARIVEL message handler and config
 * filter manager. Each create method passes the shared dependencies on with the host it is given,
 * so every fetcher from one factory reports to the same audit logger and filter manager.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.Platform;
using VideoOS.EventServer.Common.Domain.Config;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    public class ItemAuthorizationFetcherFactory : IItemAuthorizationFetcherFactory
    {
        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly IAuditLogger _auditLogger;
        private readonly IDrarivelMessageHandler _drarivelMessageHandler;
        private readonly IConfigFilterManager _configFilterManager;

        /// <summary>
        /// Picks the packet handler matching the host's server type. The fetcher constructor then
        /// rejects any host whose type is not AccessControl, so a wrong host fails there rather
        /// than here.
        /// </summary>
        public IItemAuthorizationFetcher CreateAccessControlItemAuthorizationFetcher(ConfigHost configHost)
        {
            if (configHost == null)
                throw new System.ArgumentNullException("configHost");

            return new AccessControlItemAuthorizationFetcher(
                _packetHandlerProvider.GetPacketHandler(configHost.Type),
                configHost, _auditLogger,
                _configFilterManager);
        }

        /// <summary>
        /// No null check is done here. The DRARIVEL fetcher receives the provider itself rather
        /// than one resolved packet handler, along with the message handler.
        /// </summary>
        public IItemAuthorizationFetcher CreateDRARIVELItemAuthorizationFetcher(PluginDefinition pluginDefinition, ConfigHost configHost)
        {
            return new DRARIVELItemAuthorizationFetcher(pluginDefinition, configHost, _auditLogger, _packetHandlerProvider, _drarivelMessageHandler, _configFilterManager);
        }

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException naming
        /// it.
        /// </summary>
        public ItemAuthorizationFetcherFactory(IPacketHandlerProvider packetHandlerProvider, IAuditLogger auditLogger, IDrarivelMessageHandler drarivelMessageHandler, IConfigFilterManager configFilterManager)
        {
            if (packetHandlerProvider == null)
                throw new System.ArgumentNullException("packetHandlerProvider");
            if (auditLogger == null)
                throw new System.ArgumentNullException("auditLogger");
            if (drarivelMessageHandler == null)
                throw new System.ArgumentNullException("drarivelMessageHandler");
            if (configFilterManager == null)
                throw new System.ArgumentNullException("configFilterManager");

            _packetHandlerProvider = packetHandlerProvider;
            _auditLogger = auditLogger;
            _drarivelMessageHandler = drarivelMessageHandler;
            _configFilterManager = configFilterManager;
        }
    }
}
