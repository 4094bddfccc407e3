/*
 * Tests the map client layer against a simulated site. GisSiteConfiguration registers the event
 * server's address or leaves it out, LogOn installs it as Configuration.Instance together with
 * login settings carrying an unsigned token, and MapClientManager builds clients from both.
 * BrokenEventServer records every HTTP request and answers 404, which reveals the path, body and
 * retry count of a map request. A separate test checks how a service fault turns into an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using Xunit;

namespace VideoOS.Tests.Gis
{
    /// <summary>
    /// The configuration of a site logged on to, as the host hands it to plug-ins: the management
    /// server lists the event server (whose GIS service the map clients use) at the given address.
    /// </summary>
    internal class GisSiteConfiguration : VideoOS.Platform.Configuration
    {
        /// <summary>
        /// Holds at most one entry, of the event server service type, and stays empty when no
        /// address is given.
        /// </summary>
        private readonly List<VideoOS.Platform.Configuration.ServiceURIInfo> _eventServers = new List<VideoOS.Platform.Configuration.ServiceURIInfo>();

        public GisSiteConfiguration(ServerId site, Uri eventServer)
        {
            ServerFQID = new FQID(site, FolderType.No, Kind.Server);
            if (eventServer != null)
                _eventServers.Add(new VideoOS.Platform.Configuration.ServiceURIInfo { Type = ServiceTypes.ServiceType_EventServerService, UriArray = new List<string> { eventServer.ToString() } });
        }

        public override FQID ServerFQID { get; }
        public override string ServerName => "site";
        public override List<Item> GetItems() => new List<Item>();
        public override Item GetItem(FQID fqid) => null;
        public override Item GetItem(Guid objectId, Guid kind) => null;
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
        public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();
        /// <summary>
        /// Filters by service type only; the serverId argument is not consulted.
        /// </summary>
        public override List<VideoOS.Platform.Configuration.ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId) => _eventServers.FindAll(s => s.Type == serviceType);
    }

    /// <summary>An event server on this machine that records each request and answers 404 (no such service).</summary>
    internal sealed class BrokenEventServer : IDisposable
    {
        /// <summary>
        /// Closing the listener in Dispose is what ends the Serve loop, because GetContextAsync
        /// then throws.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();

        public List<(string Path, string Body)> Requests { get; } = new List<(string, string)>();

        public Uri Uri { get; }

        public BrokenEventServer()
        {
            // Takes a port that was free a moment earlier. The trailing slash is required by
            // HttpListener prefixes.
            Uri = new Uri("http://127.0.0.1:" + GisMapClientTests.FreePort() + "/");
            _listener.Prefixes.Add(Uri.ToString());
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Any failure to get a context, including the listener being closed, ends the
                // loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // Requests is locked because this loop runs on a pool thread while the test reads
                // the list.
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    lock (Requests)
                        Requests.Add((context.Request.Url.AbsolutePath, reader.ReadToEnd()));
                // Answering 404 makes every call fail, but only after its request has been
                // recorded.
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }

    [Collection("EnvironmentManager.Instance")]
    public class GisMapClientTests
    {
        /// <summary>An identity token as the identity provider hands it out after the login (a JWT; unsigned here).</summary>
        private static readonly string Token = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url("{\"name\":\"operator\"}") + ".";

        /// <summary>
        /// Base64url is standard Base64 with the '=' padding removed, '+' written as '-' and '/'
        /// written as '_'.
        /// </summary>
        private static string Base64Url(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Logs on to a site whose event server stands at the given address, as the Smart Client does before the map opens.</summary>
        private static ServerId LogOn(Uri eventServer, bool withLoginSettings = true)
        {
            // A new Guid and a free port make every logon a distinct site.
            var site = new ServerId("XPCO", "127.0.0.1", FreePort(), Guid.NewGuid());
            VideoOS.Platform.Configuration.Instance = new GisSiteConfiguration(site, eventServer);
            // Clearing the cache first keeps login settings from an earlier logon from applying
            // here. When withLoginSettings is false, the cache stays empty.
            LoginSettingsCache.Clear();
            if (withLoginSettings)
                LoginSettingsCache.AddLoginSettings(new LoginSettings(site.Uri, new VideoOS.Platform.Common.OAuth.ManualDrarivelTokenCache(Token), site.Id, "site", false) { Token = Token });
            return site;
        }

        [Fact]
        public void GettingAMapFromAnEventServerThatIsNotThereEndsInTheConnectionError()
        {
            var manager = new MapClientManager();
            // The address names a free port that nobody listens on, so the call fails while
            // connecting.
            IMapClient client = manager.GetClient(LogOn(new Uri("http://127.0.0.1:" + FreePort() + "/")));

            Assert.ThrowsAny<CommunicationException>(() => client.GetMap(new GetMapParams { Key = Guid.NewGuid() }));
            manager.Close();
        }

        [Fact]
        public void AMapRequestGoesToTheMapServicePathWithTheLoginTokenAndIsTriedTwice()
        {
            using (var server = new BrokenEventServer())
            {
                var manager = new MapClientManager();
                IMapClient client = manager.GetClient(LogOn(server.Uri));

                // ThrowsAny also accepts exceptions derived from CommunicationException.
                Assert.ThrowsAny<CommunicationException>(() => client.GetMap(new GetMapParams { Key = Guid.NewGuid() }));
                manager.Close();

                // One retry after a communication error: two requests, both to the token client's path.
                Assert.Equal(2, server.Requests.Count);
                foreach (var request in server.Requests)
                {
                    // Both tries use the same path and carry the GetMap action and the token in
                    // the message body.
                    Assert.Equal("/MapService/GisMapService/None", request.Path);
                    Assert.Contains("IGisMapCommand/GetMap</", request.Body);
                    Assert.Contains(">" + Token + "</Token>", request.Body);
                }
            }
        }

        [Fact]
        public void ClientsAreCachedPerServerAndNeedARegisteredEventServerAndALogin()
        {
            var manager = new MapClientManager();
            ServerId site = LogOn(new Uri("http://127.0.0.1:" + FreePort() + "/"));
            IMapClient first = manager.GetClient(site);
            // Asking for the same site returns the cached client. Asking with a timeout gives a
            // different client, and after Close the cache is empty, so a new client is made.
            Assert.Same(first, manager.GetClient(site));
            Assert.NotSame(first, manager.GetClient(site, TimeSpan.FromSeconds(5)));
            manager.Close();
            Assert.NotSame(first, manager.GetClient(site));
            manager.Close();

            // Without a registered event server the manager throws ServiceNotRegisteredException.
            // With one but no login settings for the site, it throws
            // LoginSettingsNotFoundException.
            Assert.Throws<ServiceNotRegisteredException>(() => new MapClientManager().GetClient(LogOn(null)));
            Assert.Throws<LoginSettingsNotFoundException>(() => new MapClientManager().GetClient(LogOn(new Uri("http://127.0.0.1:1/"), withLoginSettings: false)));
        }

        [Fact]
        public void AServiceFaultBecomesTheExceptionOfItsReasonWithItsData()
        {
            var fault = new GisMapServiceFault
            {
                ErrorReason = MapCommandErrorReason.MapNotFound,
                ErrorDescription = "no such map",
                Data = new[] { new GisMapServiceFaultData { Key = "MapId", Value = "42" } }
            };

            // The fault's ErrorReason selects the exception type. ErrorDescription becomes the
            // message, and each Key/Value pair of Data lands in the exception's Data.
            var ex = Assert.Throws<MapCommandMapNotFoundException>(() => FaultExceptionHandler.HandleFaultException(new FaultException<GisMapServiceFault>(fault)));
            Assert.Equal("no such map", ex.Message);
            Assert.Equal("42", ex.Data["MapId"]);

            // An unknown reason falls back to the base MapCommandException, and the exact type
            // check rules out any subclass.
            fault.ErrorReason = "SomethingNew";
            var unknown = Assert.Throws<MapCommandException>(() => FaultExceptionHandler.HandleFaultException(new FaultException<GisMapServiceFault>(fault)));
            Assert.Equal(typeof(MapCommandException), unknown.GetType());
        }
    }
}
