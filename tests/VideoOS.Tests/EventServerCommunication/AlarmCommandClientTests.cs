/*
 * Installs a fake site configuration and a cached basic-user login, so that the alarm command
 * client manager can look up the event server registered for a site. The tests then check which
 * client the manager hands out, and how it fails when the server is unreachable or not registered.
 * They also check how the event server version is read from a service record. LogOn must run
 * before the manager is asked for a client, because it replaces the global configuration and the
 * login cache that the lookup reads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.Alarm;
using Xunit;

namespace VideoOS.Tests.EventServerCommunication
{
    /// <summary>
    /// The configuration of a site logged on to, as the host hands it to plug-ins: the management
    /// server lists the event server (with its version record) at the given address.
    /// </summary>
    internal class EventServerSiteConfiguration : VideoOS.Platform.Configuration
    {
        /// <summary>
        /// Holds at most one record, added by the constructor. GetRegisteredServiceUriInfo filters
        /// it by service type, so a site built without an event server answers every lookup with an
        /// empty list.
        /// </summary>
        private readonly List<ServiceURIInfo> _eventServers = new List<ServiceURIInfo>();

        public EventServerSiteConfiguration(ServerId site, Uri eventServer, string serviceData = null)
        {
            ServerFQID = new FQID(site, FolderType.No, Kind.Server);
            // A null address registers nothing, which the ServiceNotRegisteredException test
            // relies on.
            if (eventServer != null)
                _eventServers.Add(new ServiceURIInfo { Type = ServiceTypes.ServiceType_EventServerService, UriArray = new List<string> { eventServer.ToString() }, ServiceData = serviceData });
        }

        public override FQID ServerFQID { get; }
        public override string ServerName => "site";
        public override List<Item> GetItems() => new List<Item>();
        public override Item GetItem(FQID fqid) => null;
        public override Item GetItem(Guid objectId, Guid kind) => null;
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
        public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();
        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId) => _eventServers.FindAll(s => s.Type == serviceType);

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused loopback port, which is then released.
        /// Nothing holds the port afterwards, so it is only likely still free when used.
        /// </summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Logs on as a basic user to a site whose event server stands at the given address.</summary>
        internal static ServerId LogOn(Uri eventServer, string serviceData = "<EventServer><Version>3.3</Version></EventServer>")
        {
            // Each log-on gets its own port and a new Guid, so no two tests share a site identity.
            var site = new ServerId("XPCO", "127.0.0.1", FreePort(), Guid.NewGuid());
            VideoOS.Platform.Configuration.Instance = new EventServerSiteConfiguration(site, eventServer, serviceData);
            // Clearing the cache before adding means login settings left by an earlier test never
            // answer for this site.
            LoginSettingsCache.Clear();
            LoginSettingsCache.AddLoginSettings(new LoginSettings(site.Uri, new NetworkCredential("basic", "pw"), site.Id, "site", false) { IsBasicUser = true, Token = "token" });
            return site;
        }

        /// <summary>
        /// The port was released by FreePort and nothing listens on it, so any connection attempt
        /// to this address fails.
        /// </summary>
        internal static Uri ClosedPort() => new Uri("http://127.0.0.1:" + FreePort() + "/");
    }

    /// <summary>
    /// Tests that replace process-wide static state share this collection, so xUnit never runs them
    /// in parallel with each other.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class AlarmCommandClientTests
    {
        [Fact]
        public void TheAlarmClientOfAnEventServerThatIsNotThereEndsInTheConnectionError()
        {
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            var manager = new AlarmCommandClientManager();

            // The manager returns a client even though nothing listens at the address; the
            // connection error only shows up on the first call.
            AlarmClient client = manager.GetAlarmCommandClient(site);

            Assert.IsType<AlarmClientToken>(client);
            // A second request for the same site returns the very same instance.
            Assert.Same(client, manager.GetAlarmCommandClient(site));
            Assert.ThrowsAny<EndpointNotFoundException>(() => client.GetEventLines(0, 10, new EventFilter()));
            manager.Close();
        }

        [Fact]
        public void ASiteWithNoEventServerRegisteredGetsNoAlarmClient()
        {
            ServerId site = EventServerSiteConfiguration.LogOn(null);

            Assert.Throws<ServiceNotRegisteredException>(() => new AlarmCommandClientManager().GetAlarmCommandClient(site));
        }

        /// <summary>
        /// The three cases trace as: "2.1a" gives 2, while "2.1.3" and an empty record both give 1.
        /// </summary>
        [Theory]
        [InlineData("<EventServer><Version>2.1a</Version></EventServer>", 2)]
        [InlineData("<EventServer><Version>2.1.3</Version></EventServer>", 1)]
        [InlineData("", 1)]
        public void TheEventServerVersionIsTheMajorNumberOfItsRecord(string serviceData, int version)
        {
            var record = new VideoOS.Platform.Configuration.ServiceURIInfo { ServiceData = serviceData };

            Assert.Equal(version, ServerReceiver.GetEventServerVersion(record));
        }

        [Fact]
        public void TheMajorMinorEventServerVersionMeetsTheSameMinimum()
        {
            var record = new VideoOS.Platform.Configuration.ServiceURIInfo { ServiceData = "<EventServer><Version>3.3</Version></EventServer>" };

            Assert.True(ServerReceiver.GetEventServerVersion2(record) >= new Version(3, 3, 0, 0));
            // A record with no service data compares below 3.3.0.0.
            Assert.True(ServerReceiver.GetEventServerVersion2(new VideoOS.Platform.Configuration.ServiceURIInfo()) < new Version(3, 3, 0, 0));
        }
    }
}
