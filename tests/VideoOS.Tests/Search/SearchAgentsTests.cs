/*
 * Tests the search agents plugin in two ways: loading it from a folder through PluginManager, and
 * running the recordings agent's search definition online and offline. Each test replaces the
 * process-wide EnvironmentManager.Instance with a TestHostEnvironment. The Collection attribute
 * keeps these tests from running alongside others in that collection. CameraScope gives the
 * definition its cameras, and UnreachableRecorderCommandService makes every recorder request fail.
 * RunSearch reaches the definition's non-public ErrorOccurred event and CallSearch method by
 * reflection and returns the errors raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.License;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Util;
using VideoOS.SearchAgents.RecordingsAgent;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.Search
{
    /// <summary>The scope that the desktop client's search workspace hands to a search definition.</summary>
    internal class CameraScope : SearchScope
    {
        /// <summary>
        /// From and To keep their defaults; RunSearch passes the searched time range to CallSearch
        /// separately.
        /// </summary>
        public CameraScope(params Item[] items)
        {
            Items = items;
        }

        public override IEnumerable<Item> Items { get; protected set; }
        public override DateTime From { get; protected set; }
        public override DateTime To { get; protected set; }
    }

    /// <summary>The recorder connection of a host whose recording server does not answer.</summary>
    internal class UnreachableRecorderCommandService : InternalCommandService
    {
        /// <summary>
        /// Fails every sequence request with a message naming the device's server URI. The offline
        /// test expects this failure to come back as a single ServerNotAvailableSearchError.
        /// </summary>
        public override SequenceEntry[] SequencesGetAroundWithSpan(FQID deviceFQID, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            throw new CommunicationDRARIVELException("No connection could be made to " + deviceFQID.ServerId.Uri);
        }
    }

    /// <summary>
    /// xUnit runs tests of one collection one after another, which keeps writes to the shared
    /// EnvironmentManager.Instance from overlapping.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class SearchAgentsTests
    {
        /// <summary>
        /// GetPluginDefinition looks the plugin up by this ID. A null result means the plugin did
        /// not load, and the assertion then shows the host's log lines.
        /// </summary>
        private static readonly Guid SearchAgentsPluginId = new Guid("1A5F5C8F-815B-4C77-8F33-7ECABCE8A431");

        [Fact]
        public void SearchAgentsPluginLoadsFromItsFolderAndOffersRecordingAndMotionAgentsWithoutBookmarkLicence()
        {
            EnvironmentManager.Instance = new TestHostEnvironment { LicenseManager = new LicenseManager(new UserContext()) };
            string folder = Path.Combine(Path.GetTempPath(), "SearchAgents-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only the assembly and plugin.def are copied into a fresh folder. The Location check
            // then confirms the plugin was loaded from that copy and not from the test's base
            // directory.
            foreach (string file in new[] { "VideoOS.SearchAgents.SearchAgentPlugin.dll", "plugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));

            PluginManager.InitializeMore(folder);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(SearchAgentsPluginId);
            Assert.True(plugin != null, string.Join("\n", ((TestHostEnvironment)EnvironmentManager.Instance).LogLines));
            Assert.Equal(Path.Combine(folder, "VideoOS.SearchAgents.SearchAgentPlugin.dll"), plugin.GetType().Assembly.Location);

            plugin.Init();
            try
            {
                // No site's licence lists bookmarks here, so the bookmarks agent stays out.
                List<SearchAgentPlugin> agents = plugin.SearchAgentPlugins.ToList();
                // Only two agents are offered, in this order; the index used below relies on the
                // motion agent coming second.
                Assert.Equal(new[] { typeof(RecordingAgentPlugin), typeof(MotionAgentPlugin) }, agents.Select(a => a.GetType()));
                // Nor the editor of its text filter, which comes with it.
                Assert.Empty(plugin.SearchUserControlsPlugins);
                // Each agent is initialised before its SearchFilterCategory is read.
                foreach (SearchAgentPlugin agent in agents)
                    agent.Init();
                Assert.Equal(new[] { "Recordings", "Motion sequences" }, agents.Select(a => a.SearchFilterCategory.Name));
                Assert.Equal("Smart search", Assert.Single(agents[1].SearchFilterCategory.Filters).Name);
            }
            finally
            {
                plugin.Close();
            }
            // After Close the plugin offers no agents at all.
            Assert.Empty(plugin.SearchAgentPlugins);
        }

        [Fact]
        public void RecordingSearchOnlineWithoutSiteSecurityRefusesEveryCamera()
        {
            EnvironmentManager.Instance = new TestHostEnvironment();

            // Camera builds an item on a recorder server of type "XPCO" at 127.0.0.1.
            List<SearchError> errors = RunSearch(new RecordingAgentPlugin(), Camera("XPCO"));

            // No security service of a site grants the camera's sequences, so no camera is searched.
            Assert.IsType<NoItemsSupportedSearchError>(Assert.Single(errors));
            Assert.Equal(SearchErrorType.Warning, errors[0].ErrorType);
        }

        [Fact]
        public void RecordingSearchOfflineReportsTheUnreachableRecordingServerOnce()
        {
            EnvironmentManager.Instance = new TestHostEnvironment { SmartClientInOfflineMode = true };
            InternalCommandService original = InternalCommandService.Instance;
            // Replaces the process-wide command service and restores it in the finally block, so
            // later tests get the original back even if an assertion fails.
            InternalCommandService.Instance = new UnreachableRecorderCommandService();
            try
            {
                List<SearchError> errors = RunSearch(new RecordingAgentPlugin(), Camera("XPCO"));

                // Offline, no permission is checked; the failed request ends the camera's search.
                ServerNotAvailableSearchError error = Assert.IsType<ServerNotAvailableSearchError>(Assert.Single(errors));
                // The server name is the host given to the camera's ServerId in Camera.
                Assert.Equal("127.0.0.1", error.ServerName);
            }
            finally
            {
                InternalCommandService.Instance = original;
            }
        }

        private static Item Camera(string serverType)
        {
            ServerId recorder = new ServerId(serverType, "127.0.0.1", 1, Guid.NewGuid());
            return new Item(recorder, Guid.Empty, Guid.NewGuid(), "Camera 1", FolderType.No, Kind.Camera);
        }

        /// <summary>
        /// Runs a search as the platform's search runner does: through the definition's own entry, collecting
        /// the errors it reports (the runner and the events it listens to are internal to the platform).
        /// </summary>
        private static List<SearchError> RunSearch(SearchAgentPlugin agent, Item camera)
        {
            SearchDefinition definition = agent.CreateSearchDefinition(new CameraScope(camera));
            var errors = new List<SearchError>();
            // The handler is typed for EventArgs and reads the SearchError property by reflection.
            // Delegate.CreateDelegate rebinds it to the event's own handler type, which works
            // because that type's arguments derive from EventArgs.
            EventInfo errorOccurred = typeof(SearchDefinition).GetEvent("ErrorOccurred", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandler<EventArgs> collect = (sender, e) => errors.Add((SearchError)e.GetType().GetProperty("SearchError").GetValue(e));
            errorOccurred.GetAddMethod(true).Invoke(definition, new object[] { Delegate.CreateDelegate(errorOccurred.EventHandlerType, collect.Target, collect.Method) });
            MethodInfo callSearch = typeof(SearchDefinition).GetMethod("CallSearch", BindingFlags.Instance | BindingFlags.NonPublic);
            // Passes a new search ID, the last hour, the single camera, an unspecified sort order
            // and no cancellation. The errors are read right after Invoke returns, so only errors
            // raised during the call are seen.
            callSearch.Invoke(definition, new object[] { Guid.NewGuid(), DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, new[] { camera }, SearchSortOrder.Unspecified, CancellationToken.None });
            return errors;
        }
    }
}
