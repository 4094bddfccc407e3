using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.Central.ServerAPI;
using Xunit;

namespace VideoOS.Tests.CentralServerApi
{
    /// <summary>
    /// The Central server API's proxy reaches the server's command object over .NET Remoting on
    /// 127.0.0.1 at ServerProxy.TcpRemotingPort; the Central server is not in the tree.
    /// </summary>
    public class ServerProxyTests
    {
        [Fact]
        public void ALoginWithNoCentralServerOnItsPortEndsInTheUserNotRegisteredError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var port = ServerProxy.TcpRemotingPort;
            try
            {
                ServerProxy.TcpRemotingPort = closedPort;
                var proxy = new ServerProxy();

                var error = Assert.Throws<Exception>(() => proxy.Authenticate("alert plug-in"));

                Assert.StartsWith("User not registred on system:", error.Message);
            }
            finally
            {
                ServerProxy.TcpRemotingPort = port;
            }
        }
    }
}
