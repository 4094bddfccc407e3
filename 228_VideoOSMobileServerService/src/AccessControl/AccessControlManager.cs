/*
 * Loads the enabled access control systems of every event server and keeps each system's
 * deserialized configuration in a shared concurrent dictionary keyed by system id. The lookups
 * read only that dictionary, so until InitializeAsync has finished they find nothing and return
 * null or empty results. Credential holders are the one exception: they are fetched live from the
 * event server that holds the system.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Communication;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.Util;
using AccessControlRule = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessControlRule;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
    /// <summary>
    /// The access control systems of the event servers (their configuration as the event server
    /// serializes it), from which the mobile payloads take doors, rules and credential holders.
    /// </summary>
    internal class AccessControlManager
    {
        /// <summary>
        /// A system and the event server that holds it.
        /// </summary>
        internal class AccessControlSystemInfo
        {
            public ServerId ServerId { get; set; }
            public AccessControlSystemManager AccessControlSystemManager { get; set; }
        }

        /// <summary>
        /// Shared instance, whose dictionary fills only when InitializeAsync runs.
        /// </summary>
        public static AccessControlManager Instance = new AccessControlManager();

        /// <summary>
        /// One aggregator, used for every event server request.
        /// </summary>
        private readonly AccessControlAggregator _aggregator = new AccessControlAggregator(new AccessControlClientManager());

        public ConcurrentDictionary<Guid, AccessControlSystemInfo> AccessControlSystems { get; } = new ConcurrentDictionary<Guid, AccessControlSystemInfo>();

        /// <summary>
        /// Loads the enabled systems of every event server and their configurations; a system whose
        /// configuration does not come is left out.
        /// </summary>
        public async Task InitializeAsync()
        {
            // With no event server the method returns at once and leaves the dictionary as it was.
            var eventServers = new ServerReceiver().ServersWithEventServer().Select(item => item.FQID.ServerId).ToList();
            if (eventServers.Count == 0)
                return;
            var systems = await _aggregator.AggregateGetAccessControlSystemsAsync(eventServers,
                new GetAccessControlSystemsParams { AccessControlPluginId = Guid.Empty, IncludeDisabledSystems = false }).ConfigureAwait(false);
            foreach (var serverSystems in systems.ProperResults)
            {
                foreach (var system in serverSystems.Value.AccessControlSystems)
                {
                    // Each system's configuration is requested from its own server alone, one
                    // system after another.
                    var configuration = await _aggregator.AggregateGetAccessControlSystemConfigurationAsync(new[] { serverSystems.Key },
                        new GetAccessControlSystemConfigurationParams { AccessControlSystemId = system.Id }).ConfigureAwait(false);
                    if (!configuration.HasResult(serverSystems.Key))
                    {
                        // A failed request is logged with its exception and that system is
                        // skipped; the others still load.
                        Log.Instance.LogError(configuration.GetException(serverSystems.Key), $"AccessControlManager.InitializeAsync, no configuration of access control system {system.Id}");
                        continue;
                    }
                    var response = configuration.GetResult(serverSystems.Key);
                    // A system without its object or with empty configuration text is skipped
                    // without a log entry.
                    if (response.AccessControlSystem != null && !string.IsNullOrEmpty(response.SerializedConfiguration))
                    {
                        // The indexer overwrites, so a later InitializeAsync replaces a system's
                        // entry; entries are never removed here.
                        AccessControlSystems[system.Id] = new AccessControlSystemInfo
                        {
                            ServerId = serverSystems.Key,
                            AccessControlSystemManager = new AccessControlSystemManager(response.AccessControlSystem.Id, response.SerializedConfiguration, new Sha1ProviderStrategy())
                        };
                    }
                }
            }
        }

        public AccessControlSystemManager GetAccessControlSystem(Guid accessControlSystemId)
        {
            // Null when the id was not loaded.
            return AccessControlSystems.TryGetValue(accessControlSystemId, out var system) ? system.AccessControlSystemManager : null;
        }

        public AccessControlRule GetRule(Guid accessControlSystemId, Guid accessControlRuleId)
        {
            // Null when the system is unknown or has no rule with that id.
            return GetAccessControlSystem(accessControlSystemId)?.GetAccessControlRules().FirstOrDefault(rule => rule.Id == accessControlRuleId);
        }

        /// <summary>
        /// The door that the element is or stands under, when the user may see it; else null.
        /// </summary>
        public AccessControlUnit GetAccessControlDoorUnit(Guid elementId, IAccessControlAccessFilter accessFilter)
        {
            // Asks every system for the element and drops results that are not units. Each unit is
            // replaced by its door ancestor, and the first non-null door wins.
            var door = AccessControlSystems.Values.Select(system => system.AccessControlSystemManager.GetAccessControlElement(elementId))
                .OfType<AccessControlUnit>().Select(unit => unit.GetDoorAncestorUnit()).FirstOrDefault(unit => unit != null);
            return door != null ? accessFilter.Filter(door) : null;
        }

        /// <summary>
        /// The credential holders from the system's event server; none when the system or the answer is missing.
        /// </summary>
        public IEnumerable<AccessControlCredentialHolder> GetCredentialHolders(Guid accessControlSystemId, List<string> credentialHolderIds)
        {
            // An empty id list returns at once without asking the server.
            if (credentialHolderIds.Count == 0 || !AccessControlSystems.TryGetValue(accessControlSystemId, out var system))
                return Enumerable.Empty<AccessControlCredentialHolder>();
            // Blocks the calling thread until the event server answers.
            var result = _aggregator.AggregateGetCredentialHoldersAsync(new[] { system.ServerId },
                new GetCredentialHoldersParams { AccessControlSystemId = accessControlSystemId, AccessControlCredentialHolderIds = credentialHolderIds.ToArray() }).Result;
            // A server with no result gives an empty sequence instead of an error.
            return result.HasResult(system.ServerId) ? result.GetResult(system.ServerId).CredentialHolders : Enumerable.Empty<AccessControlCredentialHolder>();
        }
    }
}
