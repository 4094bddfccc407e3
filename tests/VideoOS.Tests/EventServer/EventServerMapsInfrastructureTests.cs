/*
 * Tests the maps domain against real storage and status infrastructure. Elements inserted through
 * VisualElementManager are saved by VisualElementStorageDatabase as XML and loaded again. GPS area
 * queries filter elements by position. Linked maps on child sites get their state through
 * RemoteStatusRetrieverFactory. Child event servers are in-process WCF services hosted on free
 * loopback ports and registered in ServerRegisteredServices. The version in their registration
 * data decides whether the factory uses the intercommunication channel or the token status
 * channel. Every other collaborator is an InterfaceFake, whose On calls set return values and
 * whose Calls list records the members used.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.LocalizationResources;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Registration;
using VideoOS.EventServer.Maps.Domain.AuditLog;
using VideoOS.EventServer.Maps.Domain.Authorization;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using VideoOS.EventServer.Maps.Infrastructure.Repository;
using VideoOS.EventServer.Shared;
using VideoOS.WebService.Common.ServiceRegistrationService;
using Xunit;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;
using MapFaultType = VideoOS.EventServer.Maps.Domain.Dto.MapFaultType;

namespace VideoOS.Tests.EventServer
{
    public class EventServerMapsInfrastructureTests
    {
        /// <summary>
        /// A single basic user whose Sid and LocalSid are equal. ChildEventServer gives the alarmed
        /// state only to this Sid, so every test that passes Users expects that state.
        /// </summary>
        private static readonly IUser[] Users = { new InterfaceFake<IUser>().On("get_Type", a => UserType.BasicUser).On("get_Sid", a => "S-1-5-21-1").On("get_LocalSid", a => "S-1-5-21-1").On("get_Name", a => "operator").Object };

        /// <summary>
        /// Builds the element manager and its access manager over the same store, sharing one
        /// permission fake and one type-converter fake. Passing the status cache as notifier lets
        /// elements inserted with a relation reach the cache.
        /// </summary>
        private static VisualElementManager Manager(VisualElementStorageDatabase store, IVisualElementRelationNotifier notifier)
        {
            var permissions = new InterfaceFake<IPermissionManager>().Object;
            var types = new InterfaceFake<ITypeConverter>().Object;
            return new VisualElementManager(store, new VisualElementAccessManager(store, permissions, types), notifier, permissions,
                new InterfaceFake<IItemRepository>().Object, types, new InterfaceFake<IMapAuditLogger>().Object);
        }

        /// <summary>
        /// Returns the root element of the parsed text, which is the form LoadConfiguration takes.
        /// </summary>
        private static XmlElement Xml(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        // A map inserted through the maps domain's element manager is saved by the element storage
        // as the event server's configuration, and a storage that loads that configuration holds it
        // again; an element id that a configuration lists twice under one owner is refused.
        [Fact]
        public void MapsAreSavedAndLoadedAgainAndAnIdListedTwiceIsRefused()
        {
            var store = new VisualElementStorageDatabase();
            // InsertElement returns the stored element. Its ID.ID is the key the assertions use to
            // look the map up in a reloaded store.
            var map = Manager(store, new InterfaceFake<IVisualElementRelationNotifier>().Object)
                .InsertElement(Users, new VisualElement(new TypeID(null, VisualElementObjectTypes.Map, Guid.Empty), null, null, null, "Ground floor", null));
            // An insert leaves the store needing a save. A store that has just loaded its
            // configuration does not (checked below).
            Assert.True(store.ShouldSave);

            var saved = store.SaveConfiguration().ConfigXml;
            var loaded = new VisualElementStorageDatabase();
            loaded.LoadConfiguration(Xml(saved));

            Assert.False(loaded.ShouldSave);
            // Elements is indexed first by element id and then by a second key. The reloaded name
            // proves the element survived the round trip.
            Assert.Equal("Ground floor", loaded.Elements[map.ID.ID][""].Name);
            Assert.True(loaded.RootElements.ContainsKey(map.ID.ID));

            // The first visualElement of the saved XML is placed twice under one root, so the same
            // id appears twice under one owner.
            var element = Xml(saved)["visualElement"].OuterXml;
            var fault = Assert.Throws<FaultException<VideoOS.EventServer.Maps.Domain.Dto.MapServiceFault>>(
                () => new VisualElementStorageDatabase().LoadConfiguration(Xml("<visualElements>" + element + element + "</visualElements>")));
            // The refusal is a MapServiceFault whose reason is InvalidID, not a general exception.
            Assert.Equal(MapFaultType.InvalidID, fault.Detail.ErrorReason);
        }

        // A GPS area query returns the single-point elements that lie between its two corners,
        // and none beyond its lower-right corner.
        [Fact]
        public void AGpsAreaHoldsOnlyThePointsBetweenItsCorners()
        {
            var manager = Manager(new VisualElementStorageDatabase(), new InterfaceFake<IVisualElementRelationNotifier>().Object);
            // At builds bounds marked as real GPS with only the upper-left-or-center position set,
            // that is, a single point.
            Bounds At(double latitude, double longitude) => new Bounds { IsRealGPS = true, UpperLeftOrCenterPosition = new Position { Latitude = latitude, Longitude = longitude } };
            var inside = manager.InsertElement(Users, new VisualElement(new TypeID(null, VisualElementObjectTypes.Map, Guid.Empty), null, null, null, "Harbour", At(10, 10)));
            manager.InsertElement(Users, new VisualElement(new TypeID(null, VisualElementObjectTypes.Map, Guid.Empty), null, null, null, "Airport", At(50, 50)));

            // The query area runs from a default Position to latitude and longitude 20. Harbour at
            // 10,10 lies inside it. Airport at 50,50 lies beyond the lower-right corner.
            var found = manager.GetAllElementsWithinGPSArea(Users, new Bounds { UpperLeftOrCenterPosition = new Position(), LowerRightPosition = new Position { Latitude = 20, Longitude = 20 } });

            // Exactly one element comes back, and it is Harbour.
            Assert.Equal(new[] { inside.ID.ID }, Array.ConvertAll(found, e => e.ID.ID));
        }

        /// <summary>
        /// ServiceHost accepts a ready-made service object only when InstanceContextMode is Single,
        /// so the host serves this very instance.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private sealed class ChildEventServer : IInterCommunicationCommand
        {
            /// <summary>
            /// The state the child reports for an alarmed map. It is VisualElementStateTypes.Error,
            /// which the calculator asserts further down.
            /// </summary>
            public static readonly Guid Alarmed = VisualElementStateTypes.Error;

            /// <summary>
            /// Answers with one state per user id: Alarmed for the test user's SID and Guid.Empty
            /// for anyone else. Every answer carries AlarmObjectState(2, 1), and the 2 reappears as
            /// the new-alarm count in the assertions. Asking for removed-map throws an InvalidID
            /// fault, which the cache turns into an Ok state and a dead-link report.
            /// </summary>
            public MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID)
            {
                if (ID == "removed-map")
                {
                    throw new FaultException<MapServiceFault>(new MapServiceFault { ErrorReason = FaultType.InvalidID }, "gone");
                }
                return Array.ConvertAll(userIDs, u => new MapObjectState { ID = ID, State = u.SID == "S-1-5-21-1" ? Alarmed : Guid.Empty, Alarms = new VideoOS.EventServer.Maps.Domain.Dto.AlarmObjectState(2, 1) });
            }

            /// <summary>
            /// The status path must not call the remaining members; if it did, they would throw
            /// NotSupportedException.
            /// </summary>
            public void ReloadConfiguration() => throw new NotSupportedException();
            public bool IsReloadConfigurationStarted() => throw new NotSupportedException();
            public bool IsReloadConfigurationDone() => throw new NotSupportedException();
            public int ReloadConfigurationProgress() => throw new NotSupportedException();
            public InterCommunicationUserID GetServiceAccount() => throw new NotSupportedException();
            public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout) => throw new NotSupportedException();
            public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout) => throw new NotSupportedException();
        }

        /// <summary>
        /// Assigns a free port through a loopback listener bound to port 0, then releases it for a
        /// service host.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Builds one registration record for an event-server service. A null uri gives an empty
        /// address list. The version comes from major, minor and revision 1. As the tests show,
        /// 25.1 is reached over intercommunication and 25.2 over the token status channel.
        /// </summary>
        private static RegisteredServiceInfo[] EventServerAt(string uri, int major, int minor) => new[]
        {
            new RegisteredServiceInfo(new ServiceInfo { type = ServiceTypes.ServiceTypeEventServerService, uri = uri == null ? new string[0] : new[] { uri } },
                EventServerCustomData.GetEventServerServiceData(major, minor, 1))
        };

        // A map element that links to a map of a child site's event server shows that map's status:
        // the status cache asks the event server registered for the child site over the
        // intercommunication channel, for each logged-on user, and the status calculator gives
        // the linking map that state and its alarms; a linked map the child server no longer holds
        // is shown Ok and reported as a dead link, and an id the store does not hold is a fault.
        [Fact]
        public void ALinkedMapShowsItsStatusOnTheChildSitesEventServerAndADeadLinkIsReported()
        {
            var childServerId = Guid.NewGuid();
            var address = "http://127.0.0.1:" + FreePort() + "/";
            // The endpoint is the base address plus Central/InterCommCommand, the same suffix the
            // client-factory fake appends to the address it receives.
            var host = new System.ServiceModel.ServiceHost(new ChildEventServer());
            host.AddServiceEndpoint(typeof(IInterCommunicationCommand), new BasicHttpBinding(), address + "Central/InterCommCommand");
            host.Open();
            var registered = new ServerRegisteredServices();
            registered.UpdateServiceInfo(childServerId, EventServerAt(address, 25, 1));
            // Create's first argument is the registered base address. The fake builds a real WCF
            // client for the intercommunication endpoint at that address.
            var clients = new InterfaceFake<IIntercommunicationCommandClientFactory>()
                .On("Create", a => new InterCommunicationCommandClient(new BasicHttpBinding(), new EndpointAddress((string)a[0] + "Central/InterCommCommand")));
            var store = new VisualElementStorageDatabase();
            var cache = new VisualElementStatusCacheManager(store, new RemoteStatusRetrieverFactory(registered, new ServerChildSites(), clients.Object,
                new InterfaceFake<IStatusCommandToken2ClientFactory>().Object, new InterfaceFake<IXpcoTokenRetrieverFactory>().Object, NullLogger.Instance));
            string deadLink = null;
            // Records the relation id of the dead link the cache reports. It stays null until the
            // cache has asked about removed-map.
            cache.NonExistingRelationElementEvent += (sender, id, owner, relation) => deadLink = relation;
            // The cache is the manager's notifier, so the two linking elements inserted next are
            // known to it.
            var manager = Manager(store, cache);
            var linked = manager.InsertElement(Users, new VisualElement(new TypeID(null, VisualElementObjectTypes.Map, Guid.Empty), null,
                new TypeID("child-map", VisualElementObjectTypes.Map, childServerId), null, "Child site", null));
            var removed = manager.InsertElement(Users, new VisualElement(new TypeID(null, VisualElementObjectTypes.Map, Guid.Empty), null,
                new TypeID("removed-map", VisualElementObjectTypes.Map, childServerId), null, "Old child site", null));
            try
            {
                // Status is only fetched for added users. The answers arrive asynchronously, which
                // is why the loop below polls.
                cache.AddUser(Users[0]);
                var watch = Stopwatch.StartNew();
                // Polls until the linked map shows Alarmed and a dead link has been reported, or
                // until 30 seconds pass. After a timeout, the assertions below show which
                // condition failed.
                while ((cache.GetStatus(Users, linked.ID.ID, "")?.State != ChildEventServer.Alarmed || deadLink == null) && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(200);
                }

                var status = cache.GetStatus(Users, linked.ID.ID, "");
                Assert.Equal(ChildEventServer.Alarmed, status.State);
                Assert.Equal(2, status.NewAlarms);
                // A map the child no longer holds is shown as Ok rather than failing the status
                // query.
                Assert.Equal(VisualElementStateTypes.Ok, cache.GetStatus(Users, removed.ID.ID, "").State);
                Assert.Equal("removed-map", deadLink);

                // The calculator works over the same store and cache. CanRead returns true so
                // access checks pass, and the server controller lists no sessions.
                var calculator = new VisualElementStatusCalculator(store, cache, new VisualElementAccessManager(store, new InterfaceFake<IPermissionManager>().Object, new InterfaceFake<ITypeConverter>().Object),
                    new InterfaceFake<IItemRepository>().Object, new InterfaceFake<IServerController>().On("get_AllServerSessionInfo", a => new ServerSessionInfo[0]).Object,
                    new InterfaceFake<IMapPlugInProvider>().Object, new InterfaceFake<IPermissionManager>().Object, new InterfaceFake<VideoOS.EventServer.Alarms.RestApi.Client.IClient>().Object,
                    new InterfaceFake<VideoOS.EventServer.AccessControl.Common.IAccessControlManager>().Object, new InterfaceFake<IModuleAuthorization>().On("CanRead", a => true).Object,
                    new InterfaceFake<ILocalizationResourceProvider>().Object, new InterfaceFake<IConfigFilterManager>().Object);
                // The first entry is the linked element. Its state is the child map's Error and
                // its new-alarm count is the child's 2.
                var map = calculator.GetStatus(Users, linked.ID.ID, "en-US")[0];
                Assert.Equal(VisualElementStateTypes.Error, map.State);
                Assert.Equal(2, map.Alarms.NewAlarms);
                // A random id held by neither store nor cache ends in a
                // StatusServiceFaultException with the InvalidID reason.
                Assert.Equal(VideoOS.EventServer.Maps.Domain.StatusDto.StatusFaultType.InvalidID, Assert.Throws<VideoOS.EventServer.Maps.Domain.StatusDto.StatusServiceFaultException>(
                    () => calculator.GetStatus(Users, Guid.NewGuid().ToString(), "en-US")).ErrorReason);
            }
            finally
            {
                // The cache is closed before the host, so its lookups stop before the child
                // service goes away.
                cache.Close();
                host.Close();
            }
        }

        /// <summary>
        /// A child on the token status channel. It keeps every token it is given, in order, and
        /// answers Alarmed for every user.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private sealed class NewerChildEventServer : IStatusCommandToken2
        {
            public readonly System.Collections.Generic.List<string> Tokens = new System.Collections.Generic.List<string>();

            public MapObjectState[] GetStatusByUserIds(string token, string ID, MapUserId[] userIds)
            {
                Tokens.Add(token);
                return Array.ConvertAll(userIds, u => new MapObjectState { ID = ID, State = ChildEventServer.Alarmed });
            }
        }

        // A child site's event server from 25.2 on is asked over its token status channel, with a
        // token of the child site's management server fetched afresh for every request; the
        // retriever closes the token source with it.
        [Fact]
        public void ANewerChildEventServerIsAskedWithAFreshTokenForEveryRequest()
        {
            var childServerId = Guid.NewGuid();
            var address = "http://127.0.0.1:" + FreePort() + "/";
            var child = new NewerChildEventServer();
            var host = new System.ServiceModel.ServiceHost(child);
            host.AddServiceEndpoint(typeof(IStatusCommandToken2), new BasicHttpBinding(), address + "Central/StatusServiceToken2");
            host.Open();
            try
            {
                var registered = new ServerRegisteredServices();
                registered.UpdateServiceInfo(childServerId, EventServerAt(address, 25, 2));
                var sites = new ServerChildSites();
                // The child server id is made a known child site, here with an empty address
                // collection. The last test shows that a 25.2 server that is not a known child
                // site gets no retriever.
                sites.UpdateChildSites(new System.Collections.Generic.Dictionary<Guid, VideoOS.Management.VmoClient.ISite>
                {
                    { childServerId, new InterfaceFake<VideoOS.Management.VmoClient.ISite>().On("get_Addresses", a => new VideoOS.Management.VmoClient.ReadOnlyAddressCollection()).Object }
                });
                var issued = 0;
                // Each GetToken call increments issued, so successive requests get token-1,
                // token-2 and so on.
                var tokenSource = new InterfaceFake<IXpcoTokenRetriever>().On("GetToken", a => "token-" + ++issued);
                // The intercommunication client factory has no Create set up; a 25.2 server is
                // reached only through the token client factory configured next.
                var factory = new RemoteStatusRetrieverFactory(registered, sites, new InterfaceFake<IIntercommunicationCommandClientFactory>().Object,
                    new InterfaceFake<IStatusCommandToken2ClientFactory>().On("Create", a => new StatusCommandToken2Client(new BasicHttpBinding(), new EndpointAddress((string)a[0] + "Central/StatusServiceToken2"))).Object,
                    new InterfaceFake<IXpcoTokenRetrieverFactory>().On("Create", a => tokenSource.Object).Object, NullLogger.Instance);

                // One retriever serves both status calls below, yet each call asks the token
                // source again.
                var retriever = factory.Create(childServerId);
                Assert.Equal(ChildEventServer.Alarmed, retriever.GetStatus(Users, "child-map")[0].State);
                retriever.GetStatus(Users, "child-map");
                ((IDisposable)retriever).Dispose();

                // Two requests produced two distinct tokens in the order they were issued, so no
                // token was reused.
                Assert.Equal(new[] { "token-1", "token-2" }, child.Tokens);
                // Disposing the retriever called Close on the token source it took from the
                // factory.
                Assert.Contains(tokenSource.Calls, c => c.Key == "Close");
            }
            finally
            {
                host.Close();
            }
        }

        // No retriever is made for a child site without a registered event server, without an
        // address, or (from event server 25.2 on, which takes a token of the child site's
        // management server) that is not a known child site; only the first of these is logged.
        [Fact]
        public void NoRetrieverIsMadeForAChildSiteThatCannotBeReachedAndOnlyTheFirstIsLogged()
        {
            var registered = new ServerRegisteredServices();
            var noAddress = Guid.NewGuid();
            var newer = Guid.NewGuid();
            // Registered with no uri, so the factory has no address to reach this server at.
            registered.UpdateServiceInfo(noAddress, EventServerAt(null, 25, 1));
            // Registered at 25.2 with an address but never added to ServerChildSites, so it is not
            // a known child site.
            registered.UpdateServiceInfo(newer, EventServerAt("http://127.0.0.1:1/", 25, 2));
            var log = new InterfaceFake<ILogger>();
            var tokens = new InterfaceFake<IXpcoTokenRetrieverFactory>();
            var factory = new RemoteStatusRetrieverFactory(registered, new ServerChildSites(), new InterfaceFake<IIntercommunicationCommandClientFactory>().Object,
                new InterfaceFake<IStatusCommandToken2ClientFactory>().Object, tokens.Object, log.Object);

            // An id with no registration at all yields no retriever.
            Assert.Null(factory.Create(Guid.NewGuid()));
            Assert.Null(factory.Create(noAddress));
            // After the unregistered id and the address-less server, the logger has received
            // exactly one Log call.
            Assert.Single(log.Calls, c => c.Key == "Log");
            Assert.Null(factory.Create(newer));
            // No token source was requested for the unknown child site, so the refusal happens
            // before any token is fetched.
            Assert.Empty(tokens.Calls);
        }
    }
}
