/*
 * Resolves the ServerId for a source's server GUID. Configured hosts come from the server config
 * manager; access-control systems not found there are looked up in the repository and cached per
 * GUID; everything else gets a default "XP" id with no address.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public class ServerIdProvider : IServerIdProvider
    {
        private readonly IServerConfigManager _serverConfigManager;
        private readonly IAccessControlRepository _accessControlRepository;
        /// <summary>
        /// Guarded by locking the dictionary itself; entries are never removed.
        /// </summary>
        private Dictionary<Guid, ServerId> _accessControlServers = new Dictionary<Guid, ServerId>();

        public ServerIdProvider(IServerConfigManager serverConfigManager, IAccessControlRepository accessControlRepository)
        {
            _serverConfigManager = serverConfigManager;
            _accessControlRepository = accessControlRepository;
        }

        public ServerId GetServerId(Guid kind, Guid serverGuid)
        {
            if (serverGuid == Guid.Empty)
            {
                return new ServerId("XP", "", 0, serverGuid);
            }

            ConfigHost ch = _serverConfigManager.GetConfigHost(serverGuid);
            if (ch != null)
            {
                return GetServerId(ch);
            }

            // Only door and system kinds reach the repository, and a server GUID equal to one of
            // the access-control kind GUIDs is skipped.
            if (kind == Kind.AccessControlDoor || kind == Kind.AccessControlSystem)
            {
                if (serverGuid != Kind.AccessControlDoor
                    && serverGuid != Kind.AccessControlSystem
                    && serverGuid != Kind.AccessControlUnit)
                {
                    // The lock is released before the repository call, so two threads missing the
                    // same GUID may both query it, and the later write wins.
                    lock (_accessControlServers)
                    {
                        if (_accessControlServers.TryGetValue(serverGuid, out var acsServerId))
                        {
                            return acsServerId;
                        }
                    }

                    // Blocks the calling thread until the asynchronous lookup completes.
                    var serverId = _accessControlRepository.GetAccessControlSystemServerIdAsync(serverGuid).ConfigureAwait(false).GetAwaiter().GetResult();
                    // A null result is not cached, so the next call queries the repository again.
                    if (serverId != null)
                    {
                        lock (_accessControlServers)
                        {
                            _accessControlServers[serverGuid] = serverId;
                        }

                        return serverId;
                    }
                }
            }

            return new ServerId("XP", "", 0, serverGuid);
        }

        /// <summary>
        /// The scheme follows the host type: XPServer gives "XPCO", XPRecorder gives "XPCORS",
        /// anything else "XP"; address details come from the ConfigHost.
        /// </summary>
        private static ServerId GetServerId(ConfigHost ch)
        {
            string scheme;
            switch (ch.Type)
            {
                case ConfigHost.ServerType.XPServer:
                    scheme = "XPCO";
                    break;

                case ConfigHost.ServerType.XPRecorder:
                    scheme = "XPCORS";
                    break;

                default:
                    scheme = "XP";
                    break;
            }

            return new ServerId(scheme, ch.Scheme, ch.Address, ch.Port, ch.GuidHost);
        }
    }
}
