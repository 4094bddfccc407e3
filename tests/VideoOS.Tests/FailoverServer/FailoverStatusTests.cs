/*
 * Exercises the failover service's status paths while the management server and authorization
 * server it is configured for are absent. The constructor loads an inline FailoverServerConfig
 * into the FailoverConfig singleton and sets the module logger before each test. The tests start
 * the REST API and check that a request without a token is refused, and long-poll
 * FailoverStatusProvider. They also run ServerModule until it records a failed connection, and
 * call the module's status-change and recorder-update methods through reflection. That last call
 * goes to an HttpListener answering as the management server's SOAP service. State is shared
 * through FailoverConfig.Instance, FailoverServiceState.Instance, ServerModule.Instance and
 * OemResources.Instance, so tests stop what they start and restore resources in finally blocks.
 */
extern alias FailoverServer;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using FailoverServer::VideoOS.Failover.Service;
using FailoverServer::VideoOS.Failover.WebApi;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Utilities.OemResource;
using Xunit;
using VmoFailoverServer = VideoOS.Management.VmoClient.FailoverServer;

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
            // Each section is initialized from its own child element; the XmlElement indexer
            // returns the first child with that name. xUnit runs this constructor before every
            // test, so every test starts from the same settings.
            FailoverConfig.Instance.Failover.Initialize(document.DocumentElement["failoverservice"]);
            FailoverConfig.Instance.Server.Initialize(document.DocumentElement["server"]);
            // The logger is static, so it is set here before any module code can log.
            FailoverModule.Logger = LogManager.GetLogger("FailoverStatusTests");
        }

        /// <summary>
        /// The REST API that the management server polls, started as the failover module starts it, on the port
        /// the management server's status client names: a request without a failover token is refused.
        /// </summary>
        [Fact]
        public async Task RestApiRefusesTheStatusWithoutAToken()
        {
            // NullLogger discards the API's own log output.
            var restApi = new FailoverRestApi(FailoverConfig.Instance, NullLogger.Instance);
            restApi.Start();
            try
            {
                using (var client = new HttpClient())
                {
                    // The port is read from the configuration's Failover section. The XML above
                    // has no element for it, so the value comes from that section as initialized.
                    var response = await client.GetAsync("http://127.0.0.1:" + FailoverConfig.Instance.Failover.RestApiPort + "/api/failover/getfailoverstatus");
                    // The request carries no Authorization header, so 401 is the expected answer.
                    Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                }
            }
            finally
            {
                // Stopping in finally releases the port even when the assertion fails.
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
            // The first poll of a new session id returns the whole status at once, so it is not
            // null.
            Assert.NotNull(await FailoverStatusProvider.GetFailoverStatusUpdates(session, TimeSpan.FromSeconds(30)));

            // The second poll uses the same session and is left pending, not awaited yet.
            var next = FailoverStatusProvider.GetFailoverStatusUpdates(session, TimeSpan.FromSeconds(30));
            await Task.Delay(500);
            // Still pending after half a second, which shows that it waits for a change rather
            // than answering at once.
            Assert.False(next.IsCompleted);
            // The state is changed under SyncRoot, the same lock that Messages takes to read the
            // state.
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                // The toggle always produces a different value: HotStandbyActive becomes Failover,
                // and any other state becomes HotStandbyActive.
                state.WatchingState = state.WatchingState == WatchingState.HotStandbyActive ? WatchingState.Failover : WatchingState.HotStandbyActive;
            }
            // The pending poll completes and carries the new watching state, as its enum name.
            Assert.Equal(state.WatchingState.ToString(), (await next).WatchingState);

            // Nothing changes during this poll, so after its shorter wait it ends with null. The
            // eleven-second timeout keeps that wait brief.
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
                // Checks every 100 ms, for up to 60 seconds, until any message starts with
                // "Connection to server"; each check takes a fresh snapshot of the queue.
                while (watch.Elapsed < TimeSpan.FromSeconds(60) && !Messages(state).Any(m => m.StartsWith("Connection to server", StringComparison.Ordinal)))
                {
                    Thread.Sleep(100);
                }
                // The exact text must name the configured address and say that it will retry.
                Assert.Contains("Connection to server '127.0.0.1' failed, will retry.", Messages(state));
                Assert.Equal(ConnectStatus.Disconnected, state.State.ConnectStatus);
            }
            finally
            {
                // Stopping in finally ends the singleton's connection attempts before the next
                // test uses it.
                ServerModule.Instance.Stop();
            }
        }

        /// <summary>
        /// While the failover module waits, the server module's update of this failover server sends the local
        /// recording server's address (from its RecorderConfig.xml) to the management server; while it starts,
        /// it sends nothing.
        /// </summary>
        [Fact]
        public void StatusUpdateSendsTheLocalRecorderWhileTheModuleWaits()
        {
            // A folder with a unique name receives the resource package that OemResources is built
            // from.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var document = new XmlDocument();
            // A minimal package document with no items and a signature element; the two string
            // items are added to it below.
            document.LoadXml("<OemResourcePackage><ResourceItems/><Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo><SignatureMethod Algorithm=\"none\"/></SignedInfo></Signature></OemResourcePackage>");
            var package = new OemResourcePackage(document);
            package.Add(new OemResourceItemString { Name = "CompanyName", ResourceValue = "FailoverServerTests" });
            package.Add(new OemResourceItemString { Name = "RecorderInstallDir", ResourceValue = "Recorder" });
            package.GetOemPackageXml().Save(Path.Combine(folder, "resources.xml"));
            File.WriteAllText(Path.Combine(folder, "SNMPAGNT.dll.config"), "<configuration/>");
            // The constructed object is not kept: the next line reads it back through
            // OemResources.Instance.
            new OemResources(new Folder { Path = folder });
            string recorderConfigPath = OemResources.Instance.Recorder.ConfigFilePath;
            // The directory holding RecorderConfig.xml is created here. Its parent directory is
            // deleted in finally.
            Directory.CreateDirectory(Path.GetDirectoryName(recorderConfigPath));
            // The recording server's shipped settings (243), its web server named recorder.test.
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(FailoverStatusTests).Assembly.Location), "..", "..", "..", "..", "..", "243_VideoOS", "RecorderConfig.xml");
            File.WriteAllText(recorderConfigPath, File.ReadAllText(shipped).Replace("<host>0.0.0.0</host>", "<host>recorder.test</host>"));
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash, so the address ends with one. The same
            // address is the endpoint every proxy below calls.
            var connection = new ManagementServerConnection { Address = "http://127.0.0.1:" + IdentityServer.IdpStub.FreePort() + "/" };
            listener.Prefixes.Add(connection.Address);
            listener.Start();
            try
            {
                // The management server's service answers the call and hands on what it was sent.
                var sent = listener.GetContextAsync().ContinueWith(call =>
                {
                    string request = new StreamReader(call.Result.Request.InputStream).ReadToEnd();
                    // An empty ExecuteResponse inside a SOAP envelope lets the client call return
                    // without a fault.
                    byte[] reply = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                        + "<ExecuteResponse xmlns=\"http://schemas.videoos/ManagementServerService/2008/06/Vmo/01\"/></s:Body></s:Envelope>");
                    call.Result.Response.ContentType = "text/xml; charset=utf-8";
                    call.Result.Response.OutputStream.Write(reply, 0, reply.Length);
                    call.Result.Response.Close();
                    return request;
                });
                // VmoPropertyCollection and its Add method are non-public, so both are reached by
                // reflection. WebServerUri starts as failover.test on port 7563.
                var properties = Activator.CreateInstance(typeof(VmoFailoverServer).Assembly.GetType("VideoOS.Management.VmoClient.VmoPropertyCollection"));
                properties.GetType().GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(string) }, null)
                    .Invoke(properties, new object[] { "WebServerUri", "http://failover.test:7563/" });
                // The non-public constructor receives a new id, the properties, null, the
                // repositories of a VmoClient over the listener-backed connection, and true.
                var failoverServer = Activator.CreateInstance(typeof(VmoFailoverServer), BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { Guid.NewGuid().ToString(), properties, null, new VmoClient(connection).Repositories, true }, null);
                var changeStatus = typeof(FailoverModule).GetMethod("ChangeStatus", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(WatchingState) }, null);
                var update = typeof(ServerModule).GetMethod("UpdateRecordingServerServiceInformation", BindingFlags.NonPublic | BindingFlags.Instance);

                // In the Starting state the update sends nothing. The listener's task is checked
                // right after the call returns.
                changeStatus.Invoke(null, new object[] { WatchingState.Starting });
                update.Invoke(ServerModule.Instance, new[] { failoverServer });
                Assert.False(sent.IsCompleted);

                // After the switch to Waiting, the same update must reach the listener within ten
                // seconds.
                changeStatus.Invoke(null, new object[] { WatchingState.Waiting });
                update.Invoke(ServerModule.Instance, new[] { failoverServer });
                Assert.True(sent.Wait(TimeSpan.FromSeconds(10)));
                // The SOAP body names the method that was called and carries the recorder's host.
                Assert.Contains("SetFailoverRecorderInformation", sent.Result);
                Assert.Contains("recorder.test", sent.Result);
                Assert.Equal("http://recorder.test:7563/", ((VmoFailoverServer)failoverServer).WebServerUri.AbsoluteUri);
            }
            finally
            {
                listener.Close();
                // OemResources.Refresh runs before the folder those resources were loaded from is
                // deleted.
                OemResources.Refresh();
                Directory.Delete(folder, true);
                // Deletes two directory levels above RecorderConfig.xml, the tree created for the
                // recorder's configuration.
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(recorderConfigPath)), true);
            }
        }

        private static string[] Messages(FailoverServiceState state)
        {
            // The snapshot is taken under SyncRoot, so enumerating the queue does not overlap with
            // the module adding messages to it.
            lock (state.SyncRoot)
            {
                return state.StatusMessageState.MessageQueue.Cast<MessageEntry>().Select(e => e.Message).ToArray();
            }
        }

        private sealed class Folder : IApplicationFolderLocater
        {
            public string Path { get; set; }
            /// <summary>
            /// Answers every file name with the same folder, so OemResources finds resources.xml in
            /// that folder.
            /// </summary>
            public string GetApplicationFolder(string fileName) => Path;
        }

        /// <summary>
        /// A management server connection of the current version whose services answer at <see cref="Address"/>.
        /// </summary>
        private sealed class ManagementServerConnection : IServerConnection
        {
            public string Address { get; set; }
            public T GetClientProxy<T>() where T : ProxyClientBase
            {
                // Each proxy is built through its non-public constructor and then initialized with
                // a BasicHttpBinding client for Address. As a result, every call from any proxy
                // goes over plain HTTP to the listener.
                var proxy = (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new ServerConnection() }, null);
                typeof(T).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ManagementServerServiceClient) }, null)
                    .Invoke(proxy, new object[] { new ManagementServerServiceClient(new BasicHttpBinding(), new EndpointAddress(Address)) });
                return proxy;
            }
            /// <summary>
            /// Every required version is accepted and v22_2 is reported, so version checks never
            /// stop a call.
            /// </summary>
            public bool CheckVersion(ServerVersion requiredVersion) => true;
            public ServerVersion ServerVersion => ServerVersions.v22_2;
            /// <summary>
            /// Copy returns this same instance, so copies share the one Address.
            /// </summary>
            public IServerConnection Copy() => this;
            public void Connect() { }
            public void Disconnect() { }
            public void Dispose() { }
            public string LogOnName => null;
            public bool IsOpen => true;
            public string ServerName { get; set; }
            public int ServerPort { get; set; }
            public bool ConnectAsUser { get; set; }
            public string ConnectAsUserPassword { get; set; }
            public NetworkProtocol NetworkProtocol { get; set; }
            public ITokenCache TokenCache => null;
            public Uri ServerUri => null;
            public string ConnectAsUserName => null;
        }
    }
}
