/*
 * Holds the per-server data the client keeps for one access control system: its identity, its
 * manager, two expiring caches, and the external commands and login settings passed in. The
 * constructor sizes both caches from client configuration and sets a sweep interval for each.
 * ConfigurationOutdated is the only property writable from outside, so other code can flag the
 * system while everything else stays fixed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Shared;
namespace VideoOS.RemoteClient.AccessControl
{
    internal class AccessControlSystem
    {
        #region properties
        public ServerId ServerId { get; private set; }
        public AccessControlSystemManager AccessControlSystemManager { get; private set; }
        /// <summary>
        /// States are looked up by Guid and credential holders by string id; both caches take their
        /// expiry and size from client configuration.
        /// </summary>
        public ExpireCache<Guid, AccessControlState> StateCache { get; private set; }
        public ExpireCache<string, AccessControlCredentialHolder> CredentialHolderCache { get; private set; }
        public List<AccessControlExternalCommand> ExternalCommands { get; private set; }
        public string PersonalizedLoginUsername { get; private set; }
        public bool CredentialHolderSearchSupported { get; private set; }
        public bool ConfigurationOutdated { get; set; }
        #endregion

        /// <summary>
        /// Create AccessControlSystem object
        /// </summary>
        public AccessControlSystem(
            ServerId serverId,
            AccessControlSystemManager accessControlSystemManager,
            IEnumerable<AccessControlExternalCommand> externalCommands,
            string personalizedLoginUsername,
            bool credentialHolderSearchSupported)
        {
            ServerId = serverId;
            AccessControlSystemManager = accessControlSystemManager;
            CredentialHolderSearchSupported = credentialHolderSearchSupported;

            TimeSpan cacheExpireTimeSpan = ClientApplicationConfiguration.AccessControlStateCacheExpireTimeSpan;
            // Sweeps run every five minutes unless the expiry is shorter. With a 30-second expiry
            // the sweep also runs every 30 seconds, while a zero or negative expiry keeps the
            // five-minute sweep.
            TimeSpan removeInterval = new TimeSpan(0, 5, 0);
            if (cacheExpireTimeSpan > TimeSpan.Zero && cacheExpireTimeSpan < removeInterval)
            {
                removeInterval = cacheExpireTimeSpan;
            }
            StateCache = new ExpireCache<Guid, AccessControlState>(cacheExpireTimeSpan, removeInterval, ClientApplicationConfiguration.AccessControlStateCacheSize);

            cacheExpireTimeSpan = ClientApplicationConfiguration.AccessControlCredentialHolderCacheExpireTimeSpan;
            removeInterval = new TimeSpan(0, 5, 0);
            if (cacheExpireTimeSpan > TimeSpan.Zero && cacheExpireTimeSpan < removeInterval)
            {
                removeInterval = cacheExpireTimeSpan;
            }
            CredentialHolderCache = new ExpireCache<string, AccessControlCredentialHolder>(cacheExpireTimeSpan, removeInterval, ClientApplicationConfiguration.AccessControlCredentialHolderCacheSize);

            // A null argument yields an empty list, and ToList copies the sequence, so
            // ExternalCommands is never null.
            ExternalCommands = (externalCommands != null) ? externalCommands.ToList() : new List<AccessControlExternalCommand>();
            PersonalizedLoginUsername = personalizedLoginUsername;
            ConfigurationOutdated = false;
        }
    }
}
