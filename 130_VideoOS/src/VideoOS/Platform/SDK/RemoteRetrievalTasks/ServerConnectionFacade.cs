/*
 * Wraps a VMO ServerConnection that this class creates and owns, and forwards connect, disconnect
 * and status queries to it. Callers build it from a server name, optionally with credentials and a
 * port, and call Connect. They then use CreateManagementServer to get a management-server wrapper
 * over a VmoClient built on this same connection. Disposing disconnects an open connection before
 * disposing it.
 */
using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    internal class ServerConnectionFacade : IDisposable
    {
        private readonly ServerConnection _serverConnection;

        private bool _disposed;

        internal ServerConnectionFacade(string serverName)
        {
            _serverConnection = new ServerConnection(serverName);
        }

        internal ServerConnectionFacade(string serverName, string userName, string password)
        {
            _serverConnection = new ServerConnection(serverName, userName, password);
        }

        internal ServerConnectionFacade(string serverName, int port, string userName, string password)
        {
            _serverConnection = new ServerConnection(serverName, userName, password);
            // The port is set on the connection after it is constructed, ahead of any Connect
            // call.
            _serverConnection.ServerPort = port;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // After the first call, further Dispose calls do nothing.
            if (_disposed) return;

            if (disposing && _serverConnection != null)
            {
                if (_serverConnection.IsOpen)
                {
                    Disconnect();
                }
                _serverConnection.Dispose();
            }

            _disposed = true;

            // Note disposing has been done.
        }

        public bool IsConnected => _serverConnection.IsOpen;

        public string LoginName => _serverConnection.LogOnName;

        public ServerVersion ServerVersion => _serverConnection.ServerVersion;

        public void Connect()
        {
            _serverConnection.Connect();
        }

        public void Disconnect()
        {
            _serverConnection.Disconnect();
        }

        public IManagementServer CreateManagementServer()
        {
            // Each call builds a new VmoClient that shares the connection this class owns, rather
            // than opening a new one.
            return new ManagementServerFacade(new VmoClient(_serverConnection));
        }
    }
}
