/*
 * Keeps one item authorization fetcher per access control system ConfigHost and per qualifying
 * plugin, and passes user additions and removals on to all of them. Start creates and starts
 * fetchers for the hosts known at that moment, then subscribes to host added, removed and changed
 * events. StartDRARIVEL adds fetchers for plugins. A host added later gets a new fetcher, which is
 * started and given every user registered so far; a removed host's fetcher is dropped and closed.
 * _lock covers both the fetcher map and the user set, so user changes and fetcher creation never
 * interleave.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Security.AuthorizationFetcher;

namespace VideoOS.EventServer.Security
{
    public class PermissionFetcher : IPermissionFetcher
    {
        private IServerConfigManager _serverConfigManager;
        private IItemAuthorizationFetcherFactory _itemAuthorizationFetcherFactory;
        /// <summary>
        /// Keyed by GuidHost for access control hosts and by plugin definition Id for plugin
        /// fetchers; both kinds share this one map.
        /// </summary>
        private Dictionary<Guid, IItemAuthorizationFetcher> _itemAuthorizationFetchers;
        /// <summary>
        /// Keyed by user Sid, so AddUser ignores a second user with the same Sid.
        /// </summary>
        private ConcurrentDictionary<string, IUser> _userIds;
        private object _lock = new object(); // lock for _itemAuthorizationFetchers and _userIds

        public PermissionFetcher(IServerConfigManager serverConfigManager, IItemAuthorizationFetcherFactory itemAuthorizationFetcherFactory)
        {
            _serverConfigManager = serverConfigManager;
            _itemAuthorizationFetcherFactory = itemAuthorizationFetcherFactory;
            _itemAuthorizationFetchers = new Dictionary<Guid, IItemAuthorizationFetcher>();
            _userIds = new ConcurrentDictionary<string, IUser>();
        }

        /// <summary>
        /// Event support: Added
        /// </summary>
        private void ConfigHostAddedEvent(object sender, ConfigHost configHost)
        {
            lock (_lock)
            {
                // A host that already has a fetcher, for example one created by Start, is left
                // alone.
                if (!_itemAuthorizationFetchers.ContainsKey(configHost.GuidHost))
                {
                    // Only AccessControlSystem hosts get a fetcher, and every other server type is
                    // ignored.
                    switch (configHost.Type)
                    {
                        case ConfigHost.ServerType.AccessControlSystem:
                            IItemAuthorizationFetcher itemAuthorizationFetcher = _itemAuthorizationFetcherFactory.CreateAccessControlItemAuthorizationFetcher(configHost);
                            _itemAuthorizationFetchers[configHost.GuidHost] = itemAuthorizationFetcher;
                            itemAuthorizationFetcher.Start();
                            // ToArray snapshots the users, and since AddUser and RemoveUser also
                            // take _lock, the set cannot change while the new fetcher is filled.
                            foreach (KeyValuePair<string, IUser> user in _userIds.ToArray())
                            {
                                itemAuthorizationFetcher.AddUser(user.Value);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Event support: Removed
        /// </summary>
        private void ConfigHostRemovedEvent(object sender, ConfigHost configHost)
        {
            lock (_lock)
            {
                // Hosts without a fetcher, such as hosts that are not access control systems, are
                // ignored.
                if (_itemAuthorizationFetchers.TryGetValue(configHost.GuidHost, out IItemAuthorizationFetcher itemAuthorizationFetcher))
                {
                    _itemAuthorizationFetchers.Remove(configHost.GuidHost);
                    itemAuthorizationFetcher.Close();
                }
            }
        }

        /// <summary>
        /// Event support: Changed - do nothing
        /// </summary>
        private void ConfigHostChangedEvent(object sender, ConfigHost configHost)
        {
        }

        /// <summary>
        /// Start configured cache
        /// </summary>
        public void Start()
        {
            // The host list is read outside the lock, and only the map updates are locked.
            var configHosts = _serverConfigManager.GetAllConfigHost();

            lock (_lock)
            {
                foreach (ConfigHost configHost in configHosts)
                {
                    if (!_itemAuthorizationFetchers.ContainsKey(configHost.GuidHost))
                    {
                        switch (configHost.Type)
                        {
                            case ConfigHost.ServerType.AccessControlSystem:
                                IItemAuthorizationFetcher itemAuthorizationFetcher = _itemAuthorizationFetcherFactory.CreateAccessControlItemAuthorizationFetcher(configHost);
                                _itemAuthorizationFetchers[configHost.GuidHost] = itemAuthorizationFetcher;
                                itemAuthorizationFetcher.Start();
                                break;
                        }
                    }
                }
            }

            // Subscription happens after the initial pass, and an added event for a host that
            // already has a fetcher is skipped by the ContainsKey check in the handler.
            _serverConfigManager.ConfigHostAddedEvent += ConfigHostAddedEvent;
            _serverConfigManager.ConfigHostRemovedEvent += ConfigHostRemovedEvent;
            _serverConfigManager.ConfigHostChangedEvent += ConfigHostChangedEvent;
        }

        public void StartDRARIVEL()
        {
            // Clone copies the plugin definition list, so the loop iterates over a snapshot.
            var SnapshotPluginDefinitions = (System.Collections.ArrayList)VideoOS.Platform.Util.PluginManager.GetPluginDefinitions().Clone();
            lock (_lock)
            {
                foreach (VideoOS.Platform.PluginDefinition pluginDefinition in SnapshotPluginDefinitions)
                {
                    // The access control plugin itself and plugins with no background plugins are
                    // skipped.
                    if (pluginDefinition.Id != VideoOS.EventServer.AccessControl.EventServerPluginIntegration.AccessControlPluginDefinition.AccessControlPluginDefinitionId && pluginDefinition.BackgroundPlugins != null && pluginDefinition.BackgroundPlugins.Count > 0)
                    {
                        foreach (VideoOS.Platform.Background.BackgroundPlugin backgroundPlugin in pluginDefinition.BackgroundPlugins)
                        {
                            // The break limits each plugin to one fetcher, at the first background
                            // plugin targeting the Service environment; a plugin with two such
                            // background plugins still gets one.
                            if (backgroundPlugin.TargetEnvironments.Contains(VideoOS.Platform.EnvironmentType.Service))
                            {
                                var itemAuthorizationFetcher = _itemAuthorizationFetcherFactory.CreateDRARIVELItemAuthorizationFetcher(pluginDefinition, _serverConfigManager.DefaultConfigHost);
                                _itemAuthorizationFetchers[pluginDefinition.Id] = itemAuthorizationFetcher;
                                itemAuthorizationFetcher.Start();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stop all caches.
        /// </summary>
        public void Close()
        {
            // Handlers are detached before the fetchers are closed and the map is cleared, and the
            // user set is kept.
            _serverConfigManager.ConfigHostAddedEvent -= ConfigHostAddedEvent;
            _serverConfigManager.ConfigHostRemovedEvent -= ConfigHostRemovedEvent;
            _serverConfigManager.ConfigHostChangedEvent -= ConfigHostChangedEvent;

            lock (_lock)
            {
                foreach (IItemAuthorizationFetcher itemAuthorizationFetcher in _itemAuthorizationFetchers.Values)
                {
                    itemAuthorizationFetcher.Close();
                }
                _itemAuthorizationFetchers.Clear();
            }
        }

        public void AddUser(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            lock (_lock)
            {
                // TryAdd fails for a Sid that is already present, so adding the same user again
                // does not notify the fetchers twice.
                if (_userIds.TryAdd(user.Sid, user))
                {
                    foreach (IItemAuthorizationFetcher itemAuthorizationFetcher in _itemAuthorizationFetchers.Values)
                    {
                        itemAuthorizationFetcher.AddUser(user);
                    }
                }
            }
        }

        public void RemoveUser(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            lock (_lock)
            {
                // The stored IUser, not the argument, is passed to the fetchers, so removal
                // matches by Sid even when the caller passes a different object.
                if (_userIds.TryRemove(user.Sid, out IUser value))
                {
                    foreach (IItemAuthorizationFetcher itemAuthorizationFetcher in _itemAuthorizationFetchers.Values)
                    {
                        itemAuthorizationFetcher.RemoveUser(value);
                    }
                }
            }
        }
    }
}
