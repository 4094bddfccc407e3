/*
 * Tests that a service channel connection to an address where nothing listens is reported as an
 * error event. The test takes a free loopback port and releases it, builds Windows credentials
 * upgraded to OAuth, connects ServiceChannelCommandService with the fake token cache from
 * ApiGatewayClientConfigTests, and adds a watch. The failure must arrive through
 * ErrorRecievedEvent as a RunningError.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.Shared.ServerAPI;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// The desktop client's service channel command service (over 138's SCH client) connected with OAuth credentials to a
    /// management server that is not there.
    /// </summary>
    public class ServiceChannelCommandServiceTests
    {
        [Fact]
        public void AnUnreachableServiceChannelIsReportedAsARunningError()
        {
            // The port is chosen by the system and released at once, so connections to this
            // address have nothing listening on the other side.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var address = new Uri("http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/");
            socket.Stop();
            var credentials = new ClientCredentials(AuthenticationType.Windows, new NetworkCredential("operator", "secret", "SITE"));
            credentials.UpgradeToOAuth(false);
            var service = new ServiceChannelCommandService(null);
            // The event may be raised on another thread, so the handler stores the message before
            // setting the event and the test reads it only after Wait returns true.
            var reported = new ManualResetEventSlim();
            ServiceChannelErrorRecievedMessage error = null;
            service.ErrorRecievedEvent += (sender, e) => { error = e.RecievedMessage; reported.Set(); };
            service.Connect(credentials, address, new ApiGatewayClientConfigTests.FakeTokenCache(), 23, 1);
            try
            {
                service.AddWatch(ServiceChannelCommandService.Watches.ViewChanged);
                // The 60 second bound makes a missing report fail the test instead of hanging it.
                Assert.True(reported.Wait(TimeSpan.FromSeconds(60)), "no error was reported");
                Assert.Equal(ServiceChannelErrorRecievedMessage.ErrorType.RunningError, error.Type);
            }
            finally
            {
                // Disconnect sits in finally so the service's connection attempts stop even when
                // an assertion fails.
                service.Disconnect();
            }
        }
    }
}
