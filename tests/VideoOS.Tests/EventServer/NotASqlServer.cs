using System;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Tests.EventServer
{
    /// <summary>
    /// A port on this machine where no SQL Server answers: each connection is accepted and closed
    /// at once, so a client ends with its connection error without waiting for a timeout.
    /// </summary>
    internal sealed class NotASqlServer : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public NotASqlServer()
        {
            _listener.Start();
            Accept();
        }

        public string DataSource => "127.0.0.1," + ((IPEndPoint)_listener.LocalEndpoint).Port;

        private void Accept()
        {
            _listener.BeginAcceptTcpClient(result =>
            {
                try
                {
                    _listener.EndAcceptTcpClient(result).Close();
                    Accept();
                }
                catch (ObjectDisposedException)
                {
                }
            }, null);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
