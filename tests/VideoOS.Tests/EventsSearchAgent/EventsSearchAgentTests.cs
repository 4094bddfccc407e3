/*
 * Runs the events search agent against an event server that cannot be reached. A site is logged on
 * at a closed port, and the plugin is built from that site's management server settings and an
 * alarm command client manager. A search definition is then created over one camera and started
 * through the non-public CallSearch method. The connection failure must come out wrapped twice:
 * first in the TargetInvocationException that reflection raises, then in an AggregateException
 * holding exactly one EndpointNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using VideoOS.Common.SearchAgents;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.Event.SearchAgent;
using VideoOS.Tests.EventServerCommunication;
using Xunit;

namespace VideoOS.Tests.EventsSearchAgent
{
    /// <summary>The scope that the desktop client's search workspace hands to a search definition.</summary>
    internal class EventsCameraScope : SearchScope
    {
        /// <summary>
        /// Only the items are set; From and To keep their default values, because the search call
        /// below is given its own time range.
        /// </summary>
        public EventsCameraScope(params Item[] items)
        {
            Items = items;
        }

        public override IEnumerable<Item> Items { get; protected set; }
        public override DateTime From { get; protected set; }
        public override DateTime To { get; protected set; }
    }

    /// <summary>
    /// Tests in this named collection run one after another, because they share the
    /// EnvironmentManager.Instance singleton.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class EventsSearchAgentTests
    {
        [Fact]
        public void AnEventSearchOfACameraWhoseEventServerIsNotThereEndsInTheConnectionError()
        {
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            // The dictionary is keyed by the site's Id, the same ServerId the camera item below
            // carries.
            var servers = new Dictionary<Guid, ManagementServerSettings> { { site.Id, new ManagementServerSettings(new FQID(site, FolderType.No, Kind.Server), "site", site) } };
            var manager = new AlarmCommandClientManager();
            var agent = new EventsSearchAgentPlugin(servers, manager);
            agent.Init();
            Assert.Equal("Events", agent.SearchFilterCategory.Name);
            var camera = new Item(site, Guid.Empty, Guid.NewGuid(), "Camera 1", FolderType.No, Kind.Camera);

            // As the platform's search runner starts it (the runner is internal to the platform).
            SearchDefinition definition = agent.CreateSearchDefinition(new EventsCameraScope(camera));
            // CallSearch is non-public, so it is looked up by name and binding flags. If the
            // method is renamed, GetMethod returns null and the Invoke below fails before any
            // search runs.
            MethodInfo callSearch = typeof(SearchDefinition).GetMethod("CallSearch", BindingFlags.Instance | BindingFlags.NonPublic);
            // The range is the last hour in UTC. Reflection wraps whatever CallSearch throws in a
            // TargetInvocationException.
            var error = Assert.Throws<TargetInvocationException>(() => callSearch.Invoke(definition, new object[] { Guid.NewGuid(), DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, new[] { camera }, SearchSortOrder.Unspecified, CancellationToken.None }));

            var failure = Assert.IsType<AggregateException>(error.InnerException);
            // Exactly one inner failure is allowed, and it must be an EndpointNotFoundException or
            // a subclass of it.
            Assert.IsAssignableFrom<EndpointNotFoundException>(Assert.Single(failure.InnerExceptions));
            // Closes the client manager that was handed to the plugin.
            manager.Close();
        }
    }
}
