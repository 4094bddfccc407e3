using System;
using System.Net;
using System.Net.Sockets;
using System.IdentityModel.Tokens.Jwt;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.SCH.Clients.Generic;
using Xunit;

namespace VideoOS.Tests.ServiceChannel
{
    /// <summary>
    /// The generic Service Channel client (032) pointed at a closed port of this machine. Its
    /// binding comes from 148's factory: Windows sign-in gets WSHttp message security, which Mono's
    /// WCF lacks, and Basic sign-in asks for TLS certificate settings that Mono does not implement;
    /// OAuth over HTTP, chosen by handing in a token cache as the client's programs do, gets a plain
    /// BasicHttp binding.
    /// </summary>
    public class GenericClientTests
    {
        /// <summary>The caller's token cache, as a sign-in would hand it in: an unsigned token.</summary>
        internal sealed class TokenCache : ITokenCache
        {
            private readonly JwtSecurityToken _token = new JwtSecurityToken(
                new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("tests", "sch")));
            public Task<JwtSecurityToken> RefreshToken() => Task.FromResult(_token);
            public Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken) => RefreshToken();
            public bool IsTokenExpired() => false;
            public Task Start() => Task.CompletedTask;
            public Task Start(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task Stop() => Task.CompletedTask;
            public string GetClaimValue(string key) => null;
            public string UserName => "operator";
            public void Dispose() { }
        }

        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static IGenericClient CreateClient()
        {
            IGenericClient client = new GenericClient(new TokenCache(), false);
            client.ServiceChannelBaseUrl = "http://127.0.0.1:" + ClosedPort() + "/ManagementServer/";
            client.TimeoutInSeconds = 5;
            return client;
        }

        [Fact]
        public void MessageWatchReportsTheUnreachableServiceAsClientErrorAndRunsInErrorState()
        {
            var client = CreateClient();
            var reported = new ManualResetEventSlim();
            ClientErrorEventArgs error = null;
            client.ClientError += (sender, e) => { error = e; reported.Set(); };

            client.MessageWatchers.Add("ViewChanged");
            client.StartMessageCheck();

            Assert.True(reported.Wait(TimeSpan.FromSeconds(60)), "no ClientError was reported");
            Assert.IsAssignableFrom<EndpointNotFoundException>(error.ClientException);
            Assert.Equal("BeginSession", error.ErrorContext);
            // The client raises the error before it moves to the error state.
            Assert.True(SpinWait.SpinUntil(() => client.MsgChkState == MsgChkStateEnum.RunningError, TimeSpan.FromSeconds(10)));
            client.ForceStopMessageCheck(true);
        }
    }
}
