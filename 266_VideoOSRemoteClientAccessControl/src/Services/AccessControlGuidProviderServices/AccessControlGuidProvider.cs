/*
 * Chooses, for each event server, the strategy used to derive access control ids. Each server's
 * version is asked for once, in the constructor, and the choice is cached by server id. Later
 * calls are only dictionary reads. Two shared strategy instances are reused for all servers, so
 * the set and Contains checks below compare at most two objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;

namespace VideoOS.RemoteClient.AccessControl.Services.AccessControlGuidProviderServices
{
    /// <summary>
    /// The strategy by which each event server derives its access control ids: an event server
    /// older than 3.3 uses MD5, a newer one SHA-1.
    /// </summary>
    internal class AccessControlGuidProvider : IAccessControlGuidProvider
    {
        private static readonly Version Sha1MinimumVersion = new Version(3, 3, 0, 0);
        private readonly Md5ProviderStrategy _md5ProviderStrategy = new Md5ProviderStrategy();
        private readonly Sha1ProviderStrategy _sha1ProviderStrategy = new Sha1ProviderStrategy();
        private readonly Dictionary<Guid, IGuidProviderStrategy> _strategies = new Dictionary<Guid, IGuidProviderStrategy>();

        public AccessControlGuidProvider(IEnumerable<ServerId> eventServerIds)
        {
            foreach (var eventServerId in eventServerIds)
            {
                var version = ServerReceiver.GetEventServerVersion2(eventServerId);
                // A server whose version comes back null gets SHA-1. A repeated server id
                // overwrites its earlier entry.
                _strategies[eventServerId.Id] = version != null && version < Sha1MinimumVersion ? (IGuidProviderStrategy)_md5ProviderStrategy : _sha1ProviderStrategy;
            }
        }

        public IGuidProviderStrategy GetGuidProviderStrategyByEventServerId(Guid eventServerId)
        {
            // Servers that were not given to the constructor fall back to SHA-1.
            return _strategies.TryGetValue(eventServerId, out var strategy) ? strategy : _sha1ProviderStrategy;
        }

        /// <summary>
        /// Servers at 3.2 and 3.4 give {MD5, SHA-1}. With no servers the set is still {SHA-1},
        /// which matches the fallback above.
        /// </summary>
        public HashSet<IGuidProviderStrategy> RequiredGuidProviderStrategies =>
            _strategies.Any() ? new HashSet<IGuidProviderStrategy>(_strategies.Values) : new HashSet<IGuidProviderStrategy> { _sha1ProviderStrategy };

        public bool HasMd5ProviderStrategy => _strategies.Values.Contains(_md5ProviderStrategy);
    }
}
