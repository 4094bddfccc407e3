extern alias FailoverServer;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using FailoverServer::VideoOS.Failover.Service;
using FailoverServer::VideoOS.Failover.WebApi;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using Xunit;

namespace VideoOS.Tests.FailoverServer
{
    public sealed class FailoverStatusTests
    {
        /// <summary>
        /// The failover service's configuration as its start loads it (FailoverServerConfig.xml): this failover
        /// server, and the management server and authorization server at closed ports of this machine.
        /// </summary>
        public FailoverStatusTests()
        {
            var document = new XmlDocument();
            document.LoadXml("<recorderfailoverconfig><failoverservice><guid>" + Guid.NewGuid() + "</guid><displayname>Failover</displayname>"
                + "<recorderresponsetime>2000</recorderresponsetime><failoverserverresponsetime>2000</failoverserverresponsetime><checkrecordersevery>1000</checkrecordersevery>"
                + "<RecorderConnectionCheckInSeconds>5</RecorderConnectionCheckInSeconds><MaxUnSuccessfulRecorderStartupCount>3</MaxUnSuccessfulRecorderStartupCount>"
                + "<MaxUnSuccessfulRecorderStartupTime>60000</MaxUnSuccessfulRecorderStartupTime><enablenetworktests>false</enablenetworktests>"
                + "<ClientRegistrationId>" + Guid.NewGuid() + "</ClientRegistrationId><shutdownProcedure maxTimeToWait=\"30\" /></failoverservice>"
                + "<server><address>127.0.0.1</address><authorizationserveraddress>http://127.0.0.1:1/IDP</authorizationserveraddress>"
                + "<port>1</port><timerecurrence>30</timerecurrence><SecureCommunicationEnabled>false</SecureCommunicationEnabled></server></recorderfailoverconfig>");
            FailoverConfig.Instance.Failover.Initialize(document.DocumentElement["failoverservice"]);
            FailoverConfig.Instance.Server.Initialize(document.DocumentElement["server"]);
            FailoverModule.Logger = LogManager.GetLogger("FailoverStatusTests");
        }

        /// <summary>
        /// The REST API that the management server polls, started as the failover module starts it, on the port
        /// the management server's status client names: a request without a failover token is refused.
        /// </summary>
        [Fact]
        public async Task RestApiRefusesTheStatusWithoutAToken()
        {
            var restApi = new FailoverRestApi(FailoverConfig.Instance, NullLogger.Instance);
            restApi.Start();
            try
            {
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync("http://127.0.0.1:" + FailoverConfig.Instance.Failover.RestApiPort + "/api/failover/getfailoverstatus");
                    Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                }
            }
            finally
            {
                restApi.Stop();
            }
        }

        /// <summary>
        /// A session's first poll gets the whole status; the next waits for a change of the service's state and gets
        /// it; a poll without a change ends empty when its wait (the client's timeout less the network margin) ends.
        /// </summary>
        [Fact]
        public async Task StatusUpdatesWaitForAChangeOfTheState()
        {
            var session = Guid.NewGuid();
            var state = FailoverServiceState.Instance.State;
            Assert.NotNull(await FailoverStatusProvider.GetFailoverStatusUpdates(session, TimeSpan.FromSeconds(30)));

            var next = FailoverStatusProvider.GetFailoverStatusUpdates(session, TimeSpan.FromSeconds(30));
            await Task.Delay(500);
            Assert.False(next.IsCompleted);
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                state.WatchingState = state.WatchingState == WatchingState.HotStandbyActive ? WatchingState.Failover : WatchingState.HotStandbyActive;
            }
            Assert.Equal(state.WatchingState.ToString(), (await next).WatchingState);

            Assert.Null(await FailoverStatusProvider.GetFailoverStatusUpdates(session, TimeSpan.FromSeconds(11)));
        }

        /// <summary>
        /// The server module with the management server down: the connection goes from connecting to disconnected
        /// and the status message says that the connection failed.
        /// </summary>
        [Fact]
        public void ServerModuleReportsTheManagementServerDown()
        {
            var state = FailoverServiceState.Instance;
            ServerModule.Instance.Start();
            try
            {
                var watch = Stopwatch.StartNew();
                while (watch.Elapsed < TimeSpan.FromSeconds(60) && !Messages(state).Any(m => m.StartsWith("Connection to server", StringComparison.Ordinal)))
                {
                    Thread.Sleep(100);
                }
                Assert.Contains(Messages(state), m => m.StartsWith("Connection to server", StringComparison.Ordinal));
                Assert.Equal(ConnectStatus.Disconnected, state.State.ConnectStatus);
            }
            finally
            {
                ServerModule.Instance.Stop();
            }
        }

        private static string[] Messages(FailoverServiceState state)
        {
            lock (state.SyncRoot)
            {
                return state.StatusMessageState.MessageQueue.Cast<MessageEntry>().Select(e => e.Message).ToArray();
            }
        }
    }
}
