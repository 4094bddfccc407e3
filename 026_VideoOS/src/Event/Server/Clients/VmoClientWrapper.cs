/*
 * Lazily creates one shared management-server client through EventServerVmoClientFactory and runs
 * caller callbacks against it while holding a single lock, reopening the connection first if it
 * has closed. WithManagementServerProxy and TriggerUserDefinedEvent both route through
 * WithVmoClient, so they share the same lock and the same reconnect check. Stop disconnects and
 * drops the client, so the next call builds a new one.
 */
using System;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using IVmoClientWrapper = VideoOS.EventServer.Common.Infrastructure.Clients.IVmoClient;

namespace VideoOS.Event.Server.Clients
{
    /// <summary>
    /// Implementation responsible for providing the IVmoClient to Infrastructure
    /// </summary>
    internal class VmoClientWrapper : IVmoClientWrapper, IDisposable
    {
        /// <summary>
        /// Null until first use and again after Stop; it is created and cleared under
        /// _vmoClientLock.
        /// </summary>
        private IVmoClient _vmoClient;

        private object _vmoClientLock = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        public VmoClientWrapper()
        {
        }

        public T WithVmoClient<T>(Func<IVmoClient, T> action)
        {
            try
            {
                // The callback runs while the lock is held, so calls run one at a time and a slow
                // action also delays Stop.
                lock (_vmoClientLock)
                {
                    if (null == _vmoClient)
                    {
                        _vmoClient = EventServerVmoClientFactory.CreateVmoClient();
                    }

                    // An existing client whose connection has closed is reconnected instead of
                    // being replaced.
                    if (!_vmoClient.ServerConnection.IsOpen)
                    {
                        _vmoClient.ServerConnection.Connect();
                    }

                    return action(_vmoClient);
                }
            }
            catch (VmoException)
            {
                throw;
            }
        }

        public T WithManagementServerProxy<T>(Func<ManagementServerProxy, T> action)
        {
            try
            {
                // The proxy is fetched inside the lock, from the connection that was just checked
                // or reopened.
                return WithVmoClient(vmoClient => action(vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>()));
            }
            catch (VmoException)
            {
                throw;
            }
        }

        public void TriggerUserDefinedEvent(Guid eventTypeId)
        {
            WithManagementServerProxy(proxy =>
            {
                proxy.TriggerUserDefinedEvent2(eventTypeId.ToString());
                // The return value only satisfies the generic signature and is discarded.
                return true;
            });
        }

        public void Stop()
        {
            lock (_vmoClientLock)
            {
                if (null == _vmoClient)
                {
                    return;
                }

                // Clearing the field after disposal makes the next WithVmoClient call create a
                // fresh client.
                _vmoClient.ServerConnection.Disconnect();
                _vmoClient.Dispose();
                _vmoClient = null;
            }
        }

        public void Dispose()
        {
            _vmoClient?.Dispose();
        }
    }
}
