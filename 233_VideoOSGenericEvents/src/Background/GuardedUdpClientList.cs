using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// Thread aware UDP list.
    /// UDP clients are added only once, can be removed and closed when the terminating background plug-in is terminated.
    /// </summary>
    internal static class GuardedUdpClientList
    {
        private static List<UdpClient> _clients = new List<UdpClient>();
        private static object _clientsGuard = new object();

        public static void Add(UdpClient client)
        {
            // Allow duplicated registration
            if (_clients.Contains(client)) return; // For performance. No harm done if markings happen anyway
            lock (_clientsGuard)
            {
                _clients.Add(client);
            }
        }

        /// <summary>
        /// Remove client from list and release associated system resources
        /// </summary>
        /// <param name="client"></param>
        /// <param name="lockRemove">For performance, this method is called internally within a try/finally controlled lock.</param>
        public static void RemoveFinalize(UdpClient client, bool lockRemove = true)
        {
            bool removed = false;
            try
            {
                try
                {
                    IPEndPoint RemoteClient = (IPEndPoint)client.Client.LocalEndPoint;
                }
                catch { }
                if (lockRemove)
                {
                    lock (_clientsGuard)
                    {
                        removed = _clients.Remove(client);
                        // This return leaves the lock before the client is closed.
                        if (!removed) return;
                    }
                }
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (Exception)
            {
                return;
            }

            try
            {
                IPEndPoint RemoteClient = (IPEndPoint)client.Client.LocalEndPoint;
                // Close failures are swallowed, so the method never throws to the caller.
                client.Close();
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On plug-in termination: Stop UDP clients, set dereferenced, remove from list.
        /// </summary>
        public static void RemoveFinalizeAll()
        {
            lock (_clientsGuard)
            {
                // Passes false because the lock is already held. The list is cleared after the
                // loop, not during it.
                foreach (UdpClient client in _clients) RemoveFinalize(client, false);
                _clients.Clear();
            }
        }
    }
}
