/*
 * Exercises the alarm search agent against a site whose event server cannot be reached. Each test
 * first logs on to a site whose event server sits at a closed port. It then builds the agent from
 * the site's management server settings, a settings service and an AlarmCommandClientManager. It
 * either constructs the agent with the live settings service or runs a search through RunSearch.
 * The tests share the platform's static configuration and login cache, so the collection attribute
 * keeps them from running in parallel with other tests of that collection, and every test closes
 * its manager at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using VideoOS.Common.SearchAgents;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Alarm.AlarmSettingsService;
using VideoOS.SearchAgents.Alarm.SearchAgent;
using VideoOS.Tests.EventServerCommunication;
using Xunit;

namespace VideoOS.Tests.AlarmPlugins
{
    /// <summary>The scope that the desktop client's search workspace hands to a search definition.</summary>
    internal class AlarmsCameraScope : SearchScope
    {
        /// <summary>
        /// Takes the cameras to search. From and To are never set here, so they keep DateTime's
        /// default; the time span is passed separately when RunSearch starts the search.
        /// </summary>
        public AlarmsCameraScope(params Item[] items)
        {
            Items = items;
        }

        public override IEnumerable<Item> Items { get; protected set; }
        public override DateTime From { get; protected set; }
        public override DateTime To { get; protected set; }
    }

    /// <summary>The alarm priorities and states that an event server's configuration service gave.</summary>
    internal class KnownAlarmSettingsService : IAlarmSettingsService
    {
        /// <summary>
        /// Answers with one priority, one state and an empty third list without any network call.
        /// An agent built with it can therefore be constructed and initialised although the event
        /// server is unreachable.
        /// </summary>
        public AlarmSettings GetAlarmSettings(ServerId serverId) =>
            new AlarmSettings(new[] { new AlarmPriority { Name = "High", Number = 1 } }, new[] { new AlarmState { Name = "New", Number = 1 } }, new string[0]);

        public void Dispose()
        {
        }
    }

    [Collection("EnvironmentManager.Instance")]
    public class AlarmsSearchAgentTests
    {
        [Fact]
        public void TheAlarmsAgentOfASiteWhoseEventServerIsNotThereCannotReadItsAlarmPriorities()
        {
            ServerId site = LogOnToSiteWithoutEventServer();
            var manager = new AlarmCommandClientManager();

            // As the desktop client's alarm plug-in (024) offers it: priorities and states come from the
            // event server's configuration service before any search.
            var error = Assert.ThrowsAny<Exception>(() => new AlarmsSearchAgentPlugin(Servers(site),
                new AlarmSettingsServiceFactory().CreateAlarmSettingsService(manager), manager));

            // The settings service from the factory reaches the closed port through the manager,
            // so the constructor itself fails. ThrowsAny accepts any exception type, and this line
            // then demands the endpoint error.
            Assert.IsAssignableFrom<EndpointNotFoundException>(error);
            manager.Close();
        }

        [Fact]
        public void AnAlarmSearchOfACameraWhoseEventServerIsNotThereEndsInTheConnectionError()
        {
            ServerId site = LogOnToSiteWithoutEventServer();
            var manager = new AlarmCommandClientManager();
            var agent = new AlarmsSearchAgentPlugin(Servers(site), new KnownAlarmSettingsService(), manager);
            agent.Init();
            Assert.Equal("Alarms", agent.SearchFilterCategory.Name);

            // With the known settings, the agent is built and initialised without the event
            // server. The search itself then fails, wrapped in an AggregateException.
            var failure = Assert.IsType<AggregateException>(RunSearch(agent, Camera(site), out List<SearchError> errors));

            // The wrapper holds exactly one inner exception, the endpoint error. The failure ends
            // the search instead of being reported through ErrorOccurred, so no SearchError is
            // collected.
            Assert.IsAssignableFrom<EndpointNotFoundException>(Assert.Single(failure.InnerExceptions));
            Assert.Empty(errors);
            manager.Close();
        }

        [Fact]
        public void AnIdentifierThatIsNoNumberIsReportedAsAnInvalidFilterBeforeTheEventServerIsAsked()
        {
            ServerId site = LogOnToSiteWithoutEventServer();
            var manager = new AlarmCommandClientManager();
            var agent = new AlarmsSearchAgentPlugin(Servers(site), new KnownAlarmSettingsService(), manager);
            agent.Init();
            SearchFilter identifier = agent.SearchFilterCategory.Filters.Single(f => f.Name == "Identifier");

            // "12a" does not parse as a number, so the search finishes without an exception and
            // the closed port is never reached. The bad value comes back as a single reported
            // error naming the filter and its text.
            Exception failure = RunSearch(agent, Camera(site), out List<SearchError> errors, identifier, "12a");

            Assert.Null(failure);
            var error = Assert.IsType<InvalidFilterSearchError>(Assert.Single(errors));
            Assert.Equal("Identifier", error.FilterName);
            Assert.Equal("12a", error.FilterValue);
            manager.Close();
        }

        /// <summary>
        /// Logs on as a basic user to a site (of the type whose event server clients take a token, the
        /// only ones that Mono's WCF runs) whose event server is registered at a closed port.
        /// </summary>
        private static ServerId LogOnToSiteWithoutEventServer()
        {
            // The management server address uses a free port, while the event server is registered
            // at a closed one, so any call to the event server fails at connect. The fresh Guid
            // keeps the sites of different tests apart.
            var site = new ServerId("XPE", "127.0.0.1", EventServerSiteConfiguration.FreePort(), Guid.NewGuid());
            VideoOS.Platform.Configuration.Instance = new EventServerSiteConfiguration(site, EventServerSiteConfiguration.ClosedPort(), "<EventServer><Version>3.3</Version></EventServer>");
            // Clearing first drops login settings left by earlier tests, so only this site's
            // basic-user token is found.
            LoginSettingsCache.Clear();
            LoginSettingsCache.AddLoginSettings(new LoginSettings(site.Uri, new NetworkCredential("basic", "pw"), site.Id, "site", false) { IsBasicUser = true, Token = "token" });
            return site;
        }

        /// <summary>
        /// One management server, under a random key, which is the site itself.
        /// </summary>
        private static Dictionary<Guid, ManagementServerSettings> Servers(ServerId site) =>
            new Dictionary<Guid, ManagementServerSettings> { { Guid.NewGuid(), new ManagementServerSettings(new FQID(site, FolderType.No, Kind.Server), "site", site) } };

        /// <summary>
        /// A new object id on every call gives a distinct camera of the site.
        /// </summary>
        private static Item Camera(ServerId site) => new Item(site, Guid.Empty, Guid.NewGuid(), "Camera 1", FolderType.No, Kind.Camera);

        /// <summary>
        /// Runs a search as the platform's search runner does (it is internal to the platform): the
        /// filter value set in the definition's criteria, the errors it reports collected; gives the
        /// exception that ends the search, if any.
        /// </summary>
        private static Exception RunSearch(SearchAgentPlugin agent, Item camera, out List<SearchError> errors, SearchFilter filter = null, string text = null)
        {
            SearchDefinition definition = agent.CreateSearchDefinition(new AlarmsCameraScope(camera));
            if (filter != null)
            {
                var value = (StringFilterValue)filter.CreateValue();
                value.Text = text;
                definition.SearchCriteria.AddFilterValue(filter, value);
            }
            var reported = new List<SearchError>();
            // ErrorOccurred is not public, so the handler is attached through its add accessor,
            // found by reflection.
            EventInfo errorOccurred = typeof(SearchDefinition).GetEvent("ErrorOccurred", BindingFlags.Instance | BindingFlags.NonPublic);
            // The args' type is not named here; the handler reads its SearchError property by
            // reflection and adds it to the shared list.
            EventHandler<EventArgs> collect = (sender, e) => reported.Add((SearchError)e.GetType().GetProperty("SearchError").GetValue(e));
            // CreateDelegate rebinds the lambda's target and method to the event's own handler
            // type, so the handler matches whatever delegate type the event declares.
            errorOccurred.GetAddMethod(true).Invoke(definition, new object[] { Delegate.CreateDelegate(errorOccurred.EventHandlerType, collect.Target, collect.Method) });
            MethodInfo callSearch = typeof(SearchDefinition).GetMethod("CallSearch", BindingFlags.Instance | BindingFlags.NonPublic);
            // errors is assigned before the search starts, so the out value is set even when the
            // search throws.
            errors = reported;
            try
            {
                // The arguments follow CallSearch's order: a new search id, the last hour in UTC,
                // the camera, no sort order and a token that never cancels.
                callSearch.Invoke(definition, new object[] { Guid.NewGuid(), DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, new[] { camera }, SearchSortOrder.Unspecified, CancellationToken.None });
                return null;
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever CallSearch throws; the inner exception is the one the
                // tests examine.
                return e.InnerException;
            }
        }
    }
}
