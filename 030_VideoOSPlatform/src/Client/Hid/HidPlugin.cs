using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;

namespace VideoOS.Platform.Client.Hid
{
    [PublicAPI]
    internal sealed class InstanceDiscoveryEventArgs : EventArgs
    {
        public Guid InstanceId { get; }

        [DebuggerStepThrough]
        internal InstanceDiscoveryEventArgs(Guid instanceId)
        {
            InstanceId = instanceId;
        }
    }

    /// <summary>
    /// This is the base plugin class from which HID Client Plugins must inherit from.
    /// </summary>
    [PublicAPI]
    public abstract class HidPlugin
    {
        /// <summary>
        /// This is the HID Client Plugin BaseId. You must never change this property.
        /// </summary>
        [PublicAPI]
        public abstract System.Guid Id { get; }

        /// <summary>
        /// This is the name that is shown in list of HID plugins.
        /// PluginName and Id pair must be unique for HID Plugin.
        /// </summary>
        [PublicAPI]
        public abstract string Name { get; }

        /// <summary>
        /// Called when Plugin is loaded.
        /// </summary>
        [PublicAPI]
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called when Plugin is closed.
        /// </summary>
        [PublicAPI]
        public virtual void Close()
        {
        }

        /// <summary>
        /// Called to instantiate an instance.
        /// </summary>
        /// <param name="id">The id to be used for the instance.</param>
        /// <returns>The instantiated HID instance. This method must not return null.</returns>
        [PublicAPI]
        public abstract HidInstance GenerateHidInstance(System.Guid id);

        /// <summary>
        /// Subscribing replays every instance discovered before any subscriber existed, so
        /// discoveries reported early are not lost.
        /// </summary>
        internal event EventHandler<InstanceDiscoveryEventArgs> InstanceDiscoveredEvent
        {
            add
            {
                lock (_instanceDiscoveredLock)
                {
                    _instanceDiscoveredSubscribers.Add(value);

                    // Runs under the same lock as InstanceDiscovered, so no discovery can slip in
                    // between adding the subscriber and replaying the backlog.
                    NotifyEarlyDiscoveredInstances();
                }
            }
            remove
            {
                lock (_instanceDiscoveredLock)
                {
                    _instanceDiscoveredSubscribers.Remove(value);
                }
            }
        }

        /// <summary>
        /// Unlike the discovered event, this one keeps no backlog; undiscoveries raised with no
        /// subscriber are dropped.
        /// </summary>
        internal event EventHandler<InstanceDiscoveryEventArgs> InstanceUndiscoveredEvent;

        private readonly object _instanceDiscoveredLock = new object();
        private readonly List<EventHandler<InstanceDiscoveryEventArgs>> _instanceDiscoveredSubscribers = new List<EventHandler<InstanceDiscoveryEventArgs>>();
        /// <summary>
        /// Holds ids only while there are no subscribers; it is cleared after each replay.
        /// </summary>
        private readonly List<Guid> _instancesDiscoveredBeforeSubscription = new List<Guid>();

        /// <summary>
        /// Indicates that the plugin supports manual connection.
        /// </summary>
        [PublicAPI]
        public virtual bool IsManualConnectSupported => false;

        /// <summary>
        /// Called on manual connect to HID Instance. Supported only when IsManualConnectSupported property value is True.
        /// </summary>
        /// <returns>The properties required for connecting to the instance.</returns>
        [PublicAPI]
        public virtual IEnumerable<HidConfigurationProperty> GetManualConnectProperties()
        {
            return Enumerable.Empty<HidConfigurationProperty>();
        }

        /// <summary>
        /// Called after instance has been discovered.
        /// </summary>
        [PublicAPI]
        protected void InstanceDiscovered(System.Guid instanceId)
        {
            lock (_instanceDiscoveredLock)
            {
                // With at least one subscriber the id goes straight to all of them and is not
                // queued.
                if (_instanceDiscoveredSubscribers.Any())
                {
                    foreach (var subscriber in _instanceDiscoveredSubscribers)
                    {
                        // Handlers run while the lock is held, so a handler that blocks also
                        // blocks other discovery calls and subscription changes.
                        subscriber.Invoke(this, new InstanceDiscoveryEventArgs(instanceId));
                    }
                }
                else
                {
                    // Duplicates are not filtered here, so an id reported twice before
                    // subscription is replayed twice.
                    _instancesDiscoveredBeforeSubscription.Add(instanceId);
                }
            }
        }

        /// <summary>
        /// Can be called after has an instance become undiscovered.
        /// </summary>
        [PublicAPI]
        protected void InstanceUndiscovered(System.Guid instanceId)
        {
            lock (_instanceDiscoveredLock)
            {
                if (!_instanceDiscoveredSubscribers.Any())
                {
                    // Only the backlog is pruned, so an instance that came and went before anyone
                    // subscribed is never replayed; List.Remove drops just the first match of a
                    // duplicated id.
                    _instancesDiscoveredBeforeSubscription.Remove(instanceId);
                }
            }

            // Raised outside the lock and whether or not discovered subscribers exist.
            InstanceUndiscoveredEvent?.Invoke(this, new InstanceDiscoveryEventArgs(instanceId));
        }

        private void NotifyEarlyDiscoveredInstances()
        {
            lock (_instanceDiscoveredLock)
            {
                foreach (var subscriber in _instanceDiscoveredSubscribers)
                {
                    // Every current subscriber receives the whole backlog, after which it is
                    // cleared, so each queued id is replayed once.
                    _instancesDiscoveredBeforeSubscription.ForEach(i => subscriber.Invoke(this, new InstanceDiscoveryEventArgs(i)));
                }

                _instancesDiscoveredBeforeSubscription.Clear();
            }
        }
    }
}
