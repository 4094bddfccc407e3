using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data.Speaker;
using Xunit;

namespace VideoOS.Tests.OutgoingAudio
{
    /// <summary>
    /// The outgoing audio relay (220) talks to each recording server through 030's ImageServerClient, which it
    /// sets up as below (OutgoingAudioRelay.ConnectClients); its client state events drive the relay's state.
    /// </summary>
    public class OutgoingAudioConnectionTests
    {
        [Fact]
        public void AConnectionToAClosedPortEndsInTheClientsOwnError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The desktop client sets its environment, which the client logs its socket errors to.
            EnvironmentManager host = EnvironmentManager.Instance;
            EnvironmentManager.Instance = new VideoOS.Tests.AlarmPlugins.DesktopClientHost();
            var client = new ImageServerClient(1, 16, 8000);
            var states = new List<ImageServerClient.ClientStateEventArgs>();
            var ended = new ManualResetEventSlim();
            client.ClientStateEvent += (sender, e) => { states.Add(e); ended.Set(); };
            client.RecorderName = "Recorder";
            client.ServerUri = new Uri("http://127.0.0.1:" + closedPort + "/");
            client.Token = "token";
            client.ServerId = Guid.NewGuid();
            client.DeviceIds = new List<Guid> { Guid.NewGuid() };

            Assert.True(client.Connect());
            bool settled = ended.Wait(TimeSpan.FromSeconds(30));
            EnvironmentManager.Instance = host;
            Assert.True(settled);

            var error = Assert.Single(states);
            // The relay takes Failed as a settled client (HandleClientState).
            Assert.Equal(ClientState.Failed, error.ClientState);
            Assert.Equal("Not able to connect to socket.", error.ErrorMessage);
            Assert.False(client.IsConnected());
            client.Disconnect();
        }
    }
}
