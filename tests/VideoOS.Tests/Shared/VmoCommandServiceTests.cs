using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.Shared.ServerAPI;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// 135's command service over the VMO viewer client facade, as the desktop client creates it:
    /// credentials, the server address, then the connection to the management server.
    /// </summary>
    public class VmoCommandServiceTests
    {
        private sealed class ListLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();

            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                Lines.Add(formatter(state, exception));
            }
        }

        private static Uri ClosedPortAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port + "/");
        }

        [Fact]
        public async Task BasicUserConnectToAManagementServerThatIsNotThereFailsWithTheVmoConnectionError()
        {
            var logger = new ListLogger();
            var credentials = new ClientCredentials(AuthenticationType.Basic, new NetworkCredential("operator", "secret"));
            using (var commandService = new VideoOS.Shared.ServerAPI.CommandService.CommandService(credentials, null, null, logger))
            {
                commandService.ServerAddress = ClosedPortAddress();

                bool connected = await commandService.ConnectMasterSiteAsync(CancellationToken.None);

                Assert.False(connected);
                // A basic user's connection is built with its name and password and tried against
                // the port: the refusal is the VMO client's, not an unknown authentication mode.
                string line = Assert.Single(logger.Lines, l => l.StartsWith("VMOCommandService:Connect failed. ServerName: 127.0.0.1", StringComparison.Ordinal));
                Assert.Contains("ExceptionType: VideoOS.Management.VmoClient.", line);
                Assert.DoesNotContain("NotImplementedException", line);
            }
        }
    }
}
