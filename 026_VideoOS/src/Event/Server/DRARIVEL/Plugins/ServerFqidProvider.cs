/*
 * Builds the FQID of the default management server once and caches it for every later call. The
 * FQID comes from the server configuration's default host, after which its hostname and port are
 * replaced by those of the resolver's management server address, keeping the server type and id. A
 * warning is logged when the configured hostname and the resolver's hostname differ.
 */
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.Platform;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    /// <summary>
    /// Resolves current Management Server address
    /// </summary>
    internal class ServerFqidProvider: IServerFqidProvider
    {
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly ILogger _logger;
        /// <summary>
        /// Stays null until the first GetServerFqid call, then holds the adjusted FQID.
        /// </summary>
        private FQID _serverFqid;

        public ServerFqidProvider(IVmsAddressResolver vmsAddressResolver, ILogger logger)
        {
            _vmsAddressResolver = vmsAddressResolver;
            _logger = logger;
        }

        public FQID GetServerFqid()
        {
            // Later calls return the cached FQID, so address changes in the resolver after the
            // first call are not picked up.
            if (_serverFqid != null)
            {
                return _serverFqid;
            }

            _serverFqid = TypeConverter.GetServerFQID(ServerConfigManager.Instance.DefaultHostGuid);
            if (_vmsAddressResolver.ManagementServerAddress.DnsSafeHost != _serverFqid.ServerId.ServerHostname)
            {
                _logger.LogWarning("{MethodName} MS address hostname does not match {ResolverName}: {ServerHostname} vs {DnsSafeHost}", "GetServerFQID", "IVmsAddressResolver", _serverFqid.ServerId.ServerHostname, _vmsAddressResolver.ManagementServerAddress.DnsSafeHost);
            }
            // A new ServerId is built because the address fields are replaced; the type and GUID
            // come from the configured FQID, and the host and port from the resolver.
            _serverFqid.ServerId = new ServerId(_serverFqid.ServerId.ServerType, _vmsAddressResolver.ManagementServerAddress.DnsSafeHost,
                _vmsAddressResolver.ManagementServerAddress.Port, _serverFqid.ServerId.Id);
            return _serverFqid;
        }
    }
}
