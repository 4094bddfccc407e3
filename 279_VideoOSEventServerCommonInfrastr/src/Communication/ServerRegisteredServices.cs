using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    /// <summary>
    /// Class for storing registered service info for the masterserver.
    /// </summary>
    public class ServerRegisteredServices : IRegisteredServicesProvider
    {
        /// <summary>
        /// Called when the registered service info has been changed/updated. All registered events will be notified.
        /// </summary>
        public event EventHandler RegisteredServicesChangedEvent = delegate { };

        /// <summary>
        /// Maps each server id to the last array registered for it. The arrays are stored and
        /// returned by reference, not copied.
        /// </summary>
        protected Dictionary<Guid, RegisteredServiceInfo[]> _servers;
        /// <summary>
        /// -1 passed to Acquire* below means wait with no timeout.
        /// </summary>
        protected ReaderWriterLock _serversLock;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ServerRegisteredServices()
        {
            _servers = new Dictionary<Guid, RegisteredServiceInfo[]>();
            _serversLock = new ReaderWriterLock();
        }

        /// <summary>
        /// Updates/Inserts the existing info for the specified server.
        /// </summary>
        public virtual void UpdateServiceInfo(Guid serverId, RegisteredServiceInfo[] registeredServiceInfo)
        {
            // Add and replace are done under one writer lock, so readers never see a half-updated
            // map.
            _serversLock.AcquireWriterLock(-1);
            try
            {
                if (_servers.ContainsKey(serverId))
                    _servers[serverId] = registeredServiceInfo;
                else
                    _servers.Add(serverId, registeredServiceInfo);
            }
            finally
            {
                _serversLock.ReleaseWriterLock();
            }

            // Raised after the lock is released, so handlers run without holding it. It fires on
            // every update, even when the array is unchanged.
            RegisteredServicesChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Gets all the existing info on the specified server.
        /// </summary>
        /// <returns>An array of all service infos.</returns>
        public virtual RegisteredServiceInfo[] GetServiceInfo(Guid serverId)
        {
            _serversLock.AcquireReaderLock(-1);
            try
            {
                // Returns null for an unknown server. This differs from the typed overload, which
                // returns an empty array.
                if (_servers.TryGetValue(serverId, out var array))
                    return array;
                return null;
            }
            finally
            {
                _serversLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Gets all the existing service info of a specific type on the specified server.
        /// </summary>
        /// <returns>An array of all service infos.</returns>
        public virtual RegisteredServiceInfo[] GetServiceInfo(Guid serverId, Guid serviceType)
        {
            _serversLock.AcquireReaderLock(-1);

            try
            {
                List<RegisteredServiceInfo> servicesFound = new List<RegisteredServiceInfo>();
                // An unknown server and a server with no matching service type both yield an empty
                // array, never null.
                if (_servers.TryGetValue(serverId, out var array))
                {
                    foreach (RegisteredServiceInfo rsi in array)
                    {
                        if (rsi.ServiceType.Equals(serviceType))
                            servicesFound.Add(rsi);
                    }
                }
                return servicesFound.ToArray();
            }
            finally
            {
                _serversLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Removes all existing info on a specific server.
        /// </summary>
        public virtual void RemoveServiceInfo(Guid serverID)
        {
            _serversLock.AcquireWriterLock(-1);
            try
            {
                // Removing an unknown id is a no-op. RegisteredServicesChangedEvent is not raised
                // here.
                _servers.Remove(serverID);
            }
            finally
            {
                _serversLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Checks if any info exists for a specific server.
        /// </summary>
        /// <returns>True if any info exists for a specific server.</returns>
        public virtual bool ServiceInfoExists(Guid serverID)
        {
            _serversLock.AcquireReaderLock(-1);
            try
            {
                return _servers.ContainsKey(serverID);
            }
            finally
            {
                _serversLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Checks if any info of a specific type exists for a specific server.
        /// </summary>
        public virtual bool ServiceInfoExists(Guid serverID, Guid serviceType)
        {
            _serversLock.AcquireReaderLock(-1);
            try
            {
                if (_servers.TryGetValue(serverID, out var array))
                {
                    foreach (RegisteredServiceInfo rsi in array)
                    {
                        if (rsi.ServiceType.Equals(serviceType))
                            return true;
                    }
                }
                return false;
            }
            finally
            {
                _serversLock.ReleaseReaderLock();
            }
        }
    }
}
