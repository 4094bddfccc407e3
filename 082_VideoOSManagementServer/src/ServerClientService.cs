using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Server.Webservice.Shared;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Hands out pooled ServerWebServiceManager clients; the pool is static, so every instance
    /// shares the same clients and lock.
    /// </summary>
    internal class ServerClientService : IGeminiServerService, IDisposable
    {
        private const string Area = "ServerClientService";
        private const string Layer = "Business";

        private static readonly object _connectionPoolLock = new object();
        private static readonly List<ServerWebServiceManager> _clientPool = new List<ServerWebServiceManager>();
        private bool _isDisposed;

        /// <summary>
        /// Returns a ServerWebServiceManager that is not used.  If none exists, one will be created.
        /// Use <see cref="ReleaseClient"/> to release the ServerWebServiceManager for reuse by another thread.
        /// If a ServerWebServiceManager is not being used, it should be disposed using <see cref="ServerWebServiceManager.Dispose"/>.
        /// </summary>
        /// <returns></returns>
        public ServerWebServiceManager GetClient()
        {
            ServerWebServiceManager client;

            lock (_connectionPoolLock)
            {
                // remove any extra client objects
                if (_clientPool.Count > 50)
                {
                    for (int i = 0; i < _clientPool.Count; i++)
                    {
                        if (!_clientPool[i].Active)
                        {
                            _clientPool[i].Dispose();
                            // After RemoveAt the next item moves into index i and the loop then
                            // increments past it, so one pass can skip idle clients; trimming
                            // stops as soon as the count reaches 50.
                            _clientPool.RemoveAt(i);
                            if (_clientPool.Count <= 50)
                                break;
                        }
                    }
                }

                // Reuses the first idle client; a new one is created only when every pooled client
                // is busy.
                client = _clientPool.FirstOrDefault(x => !x.Active);
                if (client == null)
                {
                    client = new ServerWebServiceManager(
                        new WcfWebServiceManagerExceptionHandler(),
                        int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"),
                        CultureInfo.InvariantCulture));
                    _clientPool.Add(client);
                }
                // The client is marked Active while the lock is still held, so two threads can
                // never take the same client.
                client.Active = true;
            }

            return client;
        }

        /// <summary>
        /// Releases a ServerWebServiceManager, making it available for reuse by another thread.
        /// </summary>
        /// <param name="client"><see cref="ServerWebServiceManager"/></param>
        public void ReleaseClient(ServerWebServiceManager client)
        {
            if (client == null)
            {
                return;
            }

            lock (_connectionPoolLock)
            {
                // Active is cleared under the same lock GetClient uses, keeping the pool scan
                // consistent.
                client.Active = false;
            }
        }

        /// <summary>
        /// Start the VMS server service
        /// </summary>
        /// <param name="requestContext">request context</param>
        public void StartService(IGeminiRequestContext requestContext)
        {
        }

        /// <summary>
        /// Stop the VMS server service
        /// </summary>
        /// <param name="requestContext">request context</param>
        public void StopService(IGeminiRequestContext requestContext)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposing only sets the flag; pooled clients are static and are not released here.
            _isDisposed = true;
        }
    }
}
