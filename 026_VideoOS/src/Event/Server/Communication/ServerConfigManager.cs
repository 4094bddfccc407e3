/*
 * Keeps an in-memory registry of ConfigHost objects keyed by their host Guid, guarded by a
 * reader-writer lock and reached through a static instance that Init creates. SetConfigHost either
 * adds a new host or copies changed fields into the stored one. DeleteConfigHost removes a host
 * only after recursively removing the hosts whose parent it is, then clears its items and status.
 * Add, change and remove events and the server controller notification happen after the lock is
 * released, so handlers can call the read methods without re-entering the lock. Read methods
 * return snapshot lists rather than the live dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.Communication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Manages ConfigHost instance for different Server
    /// </summary>
    public class ServerConfigManager : IDisposable, IServerConfigManager
    {
        /// <summary>
        /// Every read and write of this dictionary happens inside _lock.
        /// </summary>
        private readonly Dictionary<Guid, ConfigHost> _configHosts;
        private bool _disposed = false;
        /// <summary>
        /// Built with the default no-recursion policy, so a thread that already holds the lock and
        /// tries to enter it again gets a LockRecursionException. This is why DeleteConfigHost
        /// releases it before recursing.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private readonly IStatusRepository _statusRepository;
        private readonly IServerController _serverController;
        private readonly IItemRepository _itemStatus;
        /// <summary>
        /// Set only by Init. Instance throws until then, and each further Init call replaces it.
        /// </summary>
        private static IServerConfigManager _instance;

        public ServerConfigManager(IStatusRepository statusRepository, IServerController serverController, IItemRepository itemStatus)
        {
            _configHosts = new Dictionary<Guid, ConfigHost>();
            // A null dependency fails here at construction rather than at first use.
            _statusRepository = statusRepository ?? throw new ArgumentNullException(nameof(statusRepository));
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
        }

        /// <summary>
        /// Fire the ConfigHostAddedEvent event
        /// </summary>
        /// <param name="configHost">Parameter to the event</param>
        protected void FireConfigHostAddedEvent(ConfigHost configHost)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot leave a null to invoke.
            EventHandler<ConfigHost> eventHandler = _configHostAddedEventHandler;
            if (eventHandler != null)
            {
                try
                {
                    // A throwing handler is only logged at debug level, and the handlers after it
                    // in the invocation list do not run, because multicast invocation stops at the
                    // first exception.
                    eventHandler(this, configHost);
                }
                catch (Exception ex)
                {
                    Log.Debug("ServerConfigManager", string.Format(CultureInfo.InvariantCulture, "Error in FireConfigHostAddedEvent with message: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Fire the ConfigHostRemovedEvent event
        /// </summary>
        /// <param name="configHost">Parameter to the event</param>
        protected void FireConfigHostRemovedEvent(ConfigHost configHost)
        {
            // Same copy, invoke and log pattern as the added event.
            EventHandler<ConfigHost> eventHandler = _configHostRemovedEventHandler;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, configHost);
                }
                catch (Exception ex)
                {
                    Log.Debug("ServerConfigManager", string.Format(CultureInfo.InvariantCulture, "Error in FireConfigHostRemovedEvent with message: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Fire the ConfigHostChangedEvent event
        /// </summary>
        /// <param name="configHost">Parameter to the event</param>
        protected void FireConfigHostChangedEvent(ConfigHost configHost)
        {
            // Same copy, invoke and log pattern as the added event.
            EventHandler<ConfigHost> eventHandler = _configHostChangedEventHandler;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, configHost);
                }
                catch (Exception ex)
                {
                    Log.Debug("ServerConfigManager", string.Format(CultureInfo.InvariantCulture, "Error in FireConfigHostChangedEvent with message: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Backing delegate behind the public ConfigHostAddedEvent. The Fire method reads it
        /// directly.
        /// </summary>
        protected event EventHandler<ConfigHost> _configHostAddedEventHandler;

        protected event EventHandler<ConfigHost> _configHostRemovedEventHandler;

        protected event EventHandler<ConfigHost> _configHostChangedEventHandler;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="VideoOS.Event.Server.Communication.ServerConfigManager"/> and
        /// its resources.
        /// <param name="disposing">Whether or not the dispose is from Dispose or finalizer</param>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call does nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the lock is released. After this, every method that takes the lock
                    // throws ObjectDisposedException.
                    _lock.Dispose();
                }

                _disposed = true;
            }
        }

        internal static IServerConfigManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException("You must call Init before accessing the instance.");
                }

                return _instance;
            }
        }

        internal static void Init(IStatusRepository statusRepository, IServerController _serverController, IItemRepository itemStatus)
        {
            // Not synchronized. Each call builds a fresh manager with an empty registry, and the
            // previous manager's hosts and subscribers are no longer reachable through Instance.
            _instance = new ServerConfigManager(statusRepository, _serverController, itemStatus);
        }

        /// <summary>
        /// Sets the config host.
        /// </summary>
        /// <param name="configHost">The config host.</param>
        public void SetConfigHost(ConfigHost configHost)
        {
            // These flags carry the outcome out of the locked section, so that logging, events and
            // controller notification all run after ExitWriteLock.
            bool added = false, updated = false;
            _lock.EnterWriteLock();
            try
            {
                ConfigHost ch;
                // Hosts are matched only by GuidHost.
                if (_configHosts.TryGetValue(configHost.GuidHost, out ch))
                {
                    // Equals decides whether anything changed. The early return still runs the
                    // finally block, so the lock is released, and no event fires.
                    if (ch.Equals(configHost))
                    {
                        // no changed data done, so nothing to do here
                        return;
                    }
                    // The stored object is updated in place rather than replaced, so references
                    // others already hold see the new values.
                    ch.EngineName = configHost.EngineName;
                    ch.UserName = configHost.UserName;
                    ch.Password = configHost.Password;
                    ch.Type = configHost.Type;
                    ch.Credentials = configHost.Credentials;
                    // The old URIs are disposed before the incoming ones are adopted. From here on
                    // the stored host and the caller's object share the same URIs instance.
                    if (ch.URIs != null)
                        ch.URIs.Dispose();
                    ch.URIs = configHost.URIs;
                    // Rebinding makes the log lines and the changed event receive the stored
                    // instance, not the caller's object.
                    configHost = ch;
                    updated = true;
                }
                else
                {
                    _configHosts.Add(configHost.GuidHost, configHost);
                    added = true;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
            if (added)
            {
                // ACS hosts are logged by name only. Other types read URIs.Default.Authority, so
                // they need URIs set.
                if (configHost.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.ACS)
                {
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Access Control system '{0}' created.",
                        configHost.EngineName));
                }
                else
                {
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Server '{0}[{1}]' created.",
                        configHost.EngineName, configHost.URIs.Default.Authority));
                }

                // Subscribers are notified before the server controller.
                FireConfigHostAddedEvent(configHost);
                _serverController.NewHostConfigEvent(configHost.GuidHost);

                // Added and updated are never both set. The return just ends the method here.
                return;
            }
            if (updated)
            {
                if (configHost.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.ACS)
                {
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Access Control '{0}' updated.",
                        configHost.EngineName));
                }
                else
                {
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Server '{0}[{1}]' updated.",
                        configHost.EngineName, configHost.URIs.Default.Authority));
                }

                FireConfigHostChangedEvent(configHost);
                _serverController.NewHostConfigEvent(configHost.GuidHost);
            }
        }

        /// <summary>
        /// Deletes the config host based on id.
        /// </summary>
        /// <param name="id">The id.</param>
        public void DeleteConfigHost(Guid id)
        {
            // For example, deleting A with children B and C removes B's and C's subtrees first,
            // with each recursive call repeating this process. Then A's items, its status and its
            // entry are removed.
            List<ConfigHost> removeFirstMe = new List<ConfigHost>();
            _lock.EnterWriteLock();
            try
            {
                // An unknown id returns at once, with no item or status cleanup and no event.
                if (!_configHosts.ContainsKey(id))
                {
                    return;
                }
                // Only direct children are collected here. Grandchildren are reached by the
                // recursive calls.
                foreach (ConfigHost item in _configHosts.Values)
                {
                    if (item.GuidParent.Equals(id))
                    {
                        removeFirstMe.Add(item);
                    }
                }
            }
            finally
            {
                // The write lock must be released before recursing, because the lock does not
                // allow re-entry.
                _lock.ExitWriteLock();
            }

            foreach (ConfigHost child in removeFirstMe)
            {
                DeleteConfigHost(child.GuidHost);
            }
            // Removes the items recorded under this host as their parent.
            _itemStatus.DeleteAllItemsForParent(id);

            ConfigHost ch = null;
            _lock.EnterWriteLock();
            try
            {
                // Checked again because the entry may have been removed between the two locked
                // sections. In that case ch stays null and no removed event fires, but the status
                // deletion below still runs.
                if (_configHosts.TryGetValue(id, out ch))
                {
                    _configHosts.Remove(id);
                    if (ch.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.ACS)
                    {
                        Log.Info(nameof(ServerConfigManager), string.Format(CultureInfo.InvariantCulture, "Access Control system '{0}' deleted.", ch.EngineName));
                    }
                    else
                    {
                        Log.Info(nameof(ServerConfigManager), string.Format(CultureInfo.InvariantCulture, "Server '{0}[{1}]' deleted.", ch.EngineName, ch.URIs.Default.Authority));
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
            // Status entries are keyed by the string form of the Guid.
            _statusRepository.DeleteStatus(id.ToString());
            if (ch != null)
            {
                FireConfigHostRemovedEvent(ch);
            }
        }

        /// <summary>
        /// Gets default config host instance.
        /// </summary>
        /// <value>The default config host.</value>
        public ConfigHost DefaultConfigHost
        {
            // Reads DefaultHostGuid from the static Instance rather than from this object, so this
            // throws if Init has not been called.
            get => GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);
        }

        /// <summary>
        /// Gets config host instance by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public virtual ConfigHost GetConfigHost(Guid id)
        {
            _lock.EnterReadLock();
            try
            {
                // Returns null when no host has this id.
                _configHosts.TryGetValue(id, out ConfigHost ch);
                return ch;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// GetAllConfigHost.
        /// </summary>
        /// <returns></returns>
        public virtual IReadOnlyCollection<ConfigHost> GetAllConfigHost()
        {
            // The copy is a snapshot. Later adds and removes do not show in it, but its elements
            // are the live stored objects.
            List<ConfigHost> ch = new List<ConfigHost>();
            _lock.EnterReadLock();
            try
            {
                ch.AddRange(_configHosts.Values);
            }
            finally
            {
                _lock.ExitReadLock();
            }

            return ch.AsReadOnly();
        }

        /// <summary>
        /// GetAllConfigHost by type.
        /// </summary>
        /// <returns></returns>
        public virtual IReadOnlyCollection<ConfigHost> GetAllConfigHost(
            ConfigHost.ServerType serverType)
        {
            // Linear scan under the read lock, keeping only hosts of the requested type.
            List<ConfigHost> ch = new List<ConfigHost>();
            _lock.EnterReadLock();
            try
            {
                foreach (ConfigHost host in _configHosts.Values)
                {
                    if (host.Type == serverType)
                    {
                        ch.Add(host);
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            return ch.AsReadOnly();
        }

        /// <summary>
        /// Gets all child hosts based on id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public virtual IReadOnlyCollection<ConfigHost> GetAllChildHosts(Guid id)
        {
            List<ConfigHost> ch = new List<ConfigHost>();
            _lock.EnterReadLock();
            try
            {
                foreach (ConfigHost host in _configHosts.Values)
                {
                    // Matches direct children only. Deeper descendants are not included.
                    if (host.GuidParent == id)
                    {
                        ch.Add(host);
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            return ch.AsReadOnly();
        }

        /// <summary>
        /// Not guarded by the lock. It is Guid.Empty until something sets it.
        /// </summary>
        public virtual Guid DefaultHostGuid { get; set; }


        public event EventHandler<ConfigHost> ConfigHostAddedEvent
        {
            add
            {
                // Subscribing stores the handler in the protected delegate that
                // FireConfigHostAddedEvent invokes.
                this._configHostAddedEventHandler += value;
            }
            remove
            {
                this._configHostAddedEventHandler -= value;
            }
        }

        public event EventHandler<ConfigHost> ConfigHostRemovedEvent
        {
            add
            {
                // Stored in the delegate that FireConfigHostRemovedEvent invokes.
                this._configHostRemovedEventHandler += value;
            }
            remove
            {
                this._configHostRemovedEventHandler -= value;
            }
        }

        public event EventHandler<ConfigHost> ConfigHostChangedEvent
        {
            add
            {
                // Stored in the delegate that FireConfigHostChangedEvent invokes.
                this._configHostChangedEventHandler += value;
            }
            remove
            {
                this._configHostChangedEventHandler -= value;
            }
        }

        public void Dispose()
        {
            // Passing true means the lock is disposed. This class declares no finalizer, so the
            // false path is not reached from here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
