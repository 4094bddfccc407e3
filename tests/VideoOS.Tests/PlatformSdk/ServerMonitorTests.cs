/*
 * Starts the SDK's server monitor against a loopback port on which nothing listens. It waits for
 * the monitor's connection-state event and checks that the state reported is Disconnected. It also
 * checks that IsConnected is false after Close.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Config;
using Xunit;
using SdkEnvironment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Tests.PlatformSdk
{
    /// <summary>
    /// The SDK's server monitor polls a management server that is not there.
    /// </summary>
    public class ServerMonitorTests
    {
        [Fact]
        public void AServerThatIsNotThereIsReportedDisconnected()
        {
            SdkEnvironment.Initialize();
            // Binding port 0 and stopping again yields a port that was free a moment ago, so
            // connections to it are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var uri = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();

            using (var monitor = new ServerMonitor(false, uri, "user", "password", false))
            using (var reported = new ManualResetEventSlim())
            {
                ConnectStates? state = null;
                // Records the state and wakes the test, which waits at most 30 seconds.
                monitor.ConnectionStateChangedEvent += (sender, e) =>
                {
                    state = e.ConnectionState;
                    reported.Set();
                };

                monitor.Init();
                // Running is already true right after Init, before any state has been reported.
                Assert.True(monitor.Running);
                Assert.True(reported.Wait(TimeSpan.FromSeconds(30)));
                monitor.Close();

                Assert.Equal(ConnectStates.Disconnected, state);
                Assert.False(monitor.IsConnected);
            }
        }
    }
}
