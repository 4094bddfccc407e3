using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.CommandService;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// The desktop client's command service, set up as its server command controller sets it up (credentials
    /// upgraded to OAuth with the identity server's token cache), logging in to a management server that is
    /// not there.
    /// </summary>
    public class CommandServiceLoginTests
    {
        [Fact]
        public async Task LoginToAClosedPortEndsInTheUnreachableServerError()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var address = new Uri("http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/");
            socket.Stop();
            var credentials = new ClientCredentials(AuthenticationType.Windows, new NetworkCredential("operator", "secret", "SITE"));
            credentials.UpgradeToOAuth(false);
            using (var service = new CommandService(credentials, new ApiGatewayClientConfigTests.FakeTokenCache(), null, null))
            {
                service.ServerCommandServiceUrl = new Uri(address, "ManagementServer/ServerCommandService.svc");
                service.ServerAddress = address;
                await service.InitializeAsync(CancellationToken.None);

                await Assert.ThrowsAsync<VideoOS.Common.CommandApi.CommandAPIInternalUnreachableServerException>(() => service.LoginAsync(Guid.NewGuid(), CancellationToken.None));
            }
        }
    }
}
