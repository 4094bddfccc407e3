using System;
using System.ServiceModel;
using System.Threading;
using VideoOS.RemoteClient.ServiceChannel;
using VideoOS.RemoteClient.ServiceChannel.GenericClient;
using Xunit;

namespace VideoOS.Tests.ServiceChannel
{
    /// <summary>
    /// The client's Service Channel (138) as the desktop client builds it: a SmartClientClient over
    /// the caller's token cache (OAuth over HTTP, a BasicHttp binding), pointed at a closed port.
    /// </summary>
    public class SmartClientClientTests
    {
        [Fact]
        public void TheViewWatchReportsTheUnreachableServiceAsClientErrorAndRunsInErrorState()
        {
            var client = new SmartClientClient(new GenericClientTests.TokenCache(), false);
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            client.CommSettings.ServiceChannelBaseUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + "/ManagementServer/";
            listener.Stop();
            var reported = new ManualResetEventSlim();
            ClientErrorEventArgs error = null;
            client.ClientError += (sender, e) => { error = e; reported.Set(); };

            client.Watchers.Add(new WatchViewChanged());
            client.StartMessageCheck();

            Assert.True(reported.Wait(TimeSpan.FromSeconds(60)), "no ClientError was reported");
            Assert.True(error.ClientException is EndpointNotFoundException, error.ClientException.ToString());
            // The client raises the error before it moves to the error state.
            Assert.True(SpinWait.SpinUntil(() => client.MsgChkState == MsgChkStateEnum.RunningError, TimeSpan.FromSeconds(10)));
            client.ForceStopMessageCheck(true);
        }
    }
}
