using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.RemoteRetrievalTasks;
using Xunit;

#pragma warning disable CS0618 // RetrievalTaskManager is marked obsolete and still ships

namespace VideoOS.Tests.RemoteRetrievalTasks
{
    public class RetrievalTaskManagerTests
    {
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // As the SDK's login leaves it: the management server's login settings, with the token
        // cache of the server's own IDP, in the process's login cache under the server's id.
        private static FQID LoggedInServer(string serverType, int port)
        {
            var serverId = new ServerId(serverType, "127.0.0.1", port, Guid.NewGuid());
            var uri = new Uri("http://127.0.0.1:" + port + "/");
            var tokenCache = new TokenCache(new IdentityServerWindowsTokenHandler(
                new IdentityServerClientSettings(new Uri(uri, "Idp"), VideoOS.Management.VmoClient.ClientTokenSettings.ManagementClientId, IdentityServerClientSettings.GrantTypeWindows)));
            LoginSettingsCache.AddLoginSettings(new LoginSettings(uri, new DrarivelTokenCacheInternal(tokenCache), serverId.Id, "ms", false));
            return new FQID(serverId);
        }

        [Fact]
        public void ConnectOfALoggedInServerThatIsNotThereFailsWithTheManagersConnectionError()
        {
            using (var manager = new RetrievalTaskManager(LoggedInServer("XPCO", ClosedPort())))
            {
                // The token is asked of the server's IDP first: the refused connection is what the
                // manager's error carries, down to the socket.
                var error = Assert.Throws<DRARIVELException>(() => manager.Connect());

                Assert.Equal("Failed to connect to management server.", error.Message);
                Assert.Equal(SocketError.ConnectionRefused, Assert.IsType<SocketException>(error.GetBaseException()).SocketErrorCode);
                Assert.False(manager.IsConnected);
                // Task calls reconnect first, and so fail the same way.
                Assert.Throws<DRARIVELException>(() => manager.GetTasks());
            }
        }

        [Fact]
        public void AServerWithoutALoginOrOfAnotherTypeIsRefused()
        {
            var unknown = new FQID(new ServerId("XPCO", "127.0.0.1", 80, Guid.NewGuid()));
            Assert.Contains("LoginSettings not found", Assert.Throws<DRARIVELException>(() => new RetrievalTaskManager(unknown)).Message);

            FQID otherType = LoggedInServer("XPE", ClosedPort());
            Assert.Equal("RetrievalTaskManager not supported for this server",
                Assert.Throws<DRARIVELException>(() => new RetrievalTaskManager(otherType)).Message);
        }

        // Times are checked before the manager reconnects: no server is asked.
        [Theory]
        [InlineData(DateTimeKind.Local, 60000)]
        [InlineData(DateTimeKind.Utc, 0)]
        [InlineData(DateTimeKind.Utc, -1000)]
        public void RetrieveRefusesTimesThatAreNotUtcOrNotInOrder(DateTimeKind kind, int lengthMs)
        {
            var start = new DateTime(2026, 1, 2, 3, 0, 0, kind);
            using (var manager = new RetrievalTaskManager("127.0.0.1", ClosedPort(), "alice", "secret"))
            {
                Assert.Throws<ArgumentException>(() => manager.Retrieve(Guid.NewGuid(), start, start.AddMilliseconds(lengthMs)));
            }
        }

        [Fact]
        public void ADisposedManagerIsNotLoggedIn()
        {
            var manager = new RetrievalTaskManager("127.0.0.1", ClosedPort(), "alice", "secret");
            manager.Dispose();

            Assert.False(manager.IsConnected);
            Assert.Equal("You are not logged in.", Assert.Throws<InvalidOperationException>(() => manager.Connect()).Message);
            Assert.Throws<InvalidOperationException>(() => manager.GetTasks());
            Assert.Throws<InvalidOperationException>(() => manager.Retrieve(Guid.NewGuid(), DateTime.UtcNow, DateTime.UtcNow.AddMinutes(1)));
        }
    }
}
