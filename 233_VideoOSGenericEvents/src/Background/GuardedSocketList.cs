using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// Thread aware socket list.
    /// Sockets are added only once, can be removed and closed when the terminating background plug-in is terminated.
    /// </summary>
    internal static class GuardedSocketList
    {
        private static List<Socket> _sockets = new List<Socket>();
        private static object _socketsGuard = new object();

        public static void Add(Socket socket)
        {
            // Allow duplicated registration
            if (_sockets.Contains(socket)) return; // For performance. No harm done if markings happen anyway
            lock (_socketsGuard)
            {
                _sockets.Add(socket);
            }
        }

        /// <summary>
        /// Remove socket from list and release associated system resources
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="lockRemove">For performance, this method is called internally within a try/finally controlled lock.</param>
        public static void RemoveFinalize(Socket socket, bool lockRemove = true)
        {
            bool removed = false;
            try
            {
                if (lockRemove)
                {
                    lock (_socketsGuard)
                    {
                        removed = _sockets.Remove(socket);
                        // This return leaves the lock before any shutdown or close runs.
                        if (!removed) return;
                    }
                }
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
                // Shutdown only applies to a connected socket, and Close still runs afterwards.
                // Every failure is swallowed, so the call never throws to the caller.
                if (socket.Connected)
                {
                    IPEndPoint RemoteClient = (IPEndPoint)socket.RemoteEndPoint;
                    socket.Shutdown(SocketShutdown.Both);
                }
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

            try
            {
                socket.Close();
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
        /// On plug-in termination: Stop sockets, set dereferenced, remove from list.
        /// </summary>
        public static void RemoveFinalizeAll()
        {
            lock (_socketsGuard)
            {
                // Passes false because this loop already holds the lock and clears the list
                // itself. Removing inside the foreach would break the enumeration.
                foreach (Socket socket in _sockets) RemoveFinalize(socket, false);
                _sockets.Clear();
            }
        }
    }
}
