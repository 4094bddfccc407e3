/*
 * Runs the metadata search plug-in as the desktop client would, inside the collection that shares
 * EnvironmentManager.Instance, since these tests replace that global. One test copies the plug-in
 * into a temporary folder, loads it through PluginManager and lets its login flow fail against a
 * closed port. The search tests build a MetadataSearchConfiguration by hand and let
 * SearchAgentFactory turn it into a single agent. Search then feeds one ONVIF frame through that
 * agent's search definition, with RecordedFrames in place of the recorder, and collects the
 * results and errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.MetadataSearch.Common;
using VideoOS.MetadataSearch.Plugin;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.LoginPlugin;
using VideoOS.MetadataSearch.Plugin.Search;
using VideoOS.MetadataSearch.Plugin.SearchAgent;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Util;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.MetadataSearch
{
    /// <summary>
    /// The metadata search plug-in (155): its definition as the client loads it, and a vehicle search
    /// over ONVIF metadata frames through its own search definition.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class MetadataSearchPluginTests
    {
        private static readonly Guid PluginId = new Guid("0A55275C-0A8D-435E-9831-DF3A4ACD1DF8");

        /// <summary>The desktop client logged on to a site whose management server does not answer.</summary>
        private sealed class LoggedOnClient : TestHostEnvironment
        {
            /// <summary>
            /// Nothing listens on the site's port, so every management server call the plug-in
            /// makes fails with a refused connection.
            /// </summary>
            public static readonly ServerId Site = new ServerId("XPCO", "127.0.0.1", ClosedPort(), Guid.NewGuid());
            public override FQID CurrentSite => new FQID(Site, FolderType.No, Kind.Server);

            /// <summary>
            /// The OS picks a free loopback port, and stopping the listener leaves it closed.
            /// </summary>
            private static int ClosedPort()
            {
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }
        }

        [Fact]
        public void PluginLoadsFromItsFolderAndWithoutItsConfigurationFromTheManagementServerOffersNoAgents()
        {
            var client = new LoggedOnClient();
            // Set before any plug-in code runs, so the plug-in sees this client, its current site
            // and its log.
            EnvironmentManager.Instance = client;
            var loginSettings = new LoginSettings(LoggedOnClient.Site.Uri, new System.Net.NetworkCredential("user", "pw"), LoggedOnClient.Site.Id, "site", false);
            // Gives the login flow settings for the site; the finally below removes them whether
            // the flow throws or not.
            LoginSettingsCache.AddLoginSettings(loginSettings);
            string folder = Path.Combine(Path.GetTempPath(), "MetadataSearch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only the plug-in assembly and its plugin.def go into the fresh folder, taken from
            // the test's output directory, so InitializeMore loads just this plug-in.
            foreach (string file in new[] { "VideoOS.MetadataSearch.Plugin.dll", "plugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));

            PluginManager.InitializeMore(folder);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(PluginId);
            // The log lines become the failure message, so a load error shows in the test output.
            Assert.True(plugin != null, string.Join("\n", client.LogLines));
            Assert.IsType<MetadataSearchUserControlsPlugin>(Assert.Single(plugin.SearchUserControlsPlugins));

            // The login flow reads the configuration from the management server; it does not
            // answer, so the error is logged, the feature stays unlicensed and Init creates no agent.
            var login = Assert.Single(plugin.LoginPlugins);
            Assert.True(login.IncludeInLoginFlow);
            try
            {
                login.LoginFlowExecute();
            }
            finally
            {
                LoginSettingsCache.RemoveLoginSettings(loginSettings);
            }
            Assert.Contains(client.LogLines, l => l.Contains("There was error fetching configuration: VideoOS.Management.VmoClient.VmoException"));
            plugin.Init();
            Assert.Empty(plugin.SearchAgentPlugins);
            // After Close the plug-in no longer lists its search user controls plug-in.
            plugin.Close();
            Assert.Empty(plugin.SearchUserControlsPlugins);
        }

        /// <summary>
        /// Two vehicle objects with plates and one Human object. A vehicle search without a plate
        /// filter finds the two vehicles, and the person never counts as one.
        /// </summary>
        private const string OnvifFrame =
            "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\"><tt:VideoAnalytics><tt:Frame UtcTime=\"2024-03-05T10:00:00Z\" Source=\"cam\">" +
            "<tt:Object ObjectId=\"7\"><tt:Appearance><tt:Class><tt:Type>Vehicle</tt:Type></tt:Class>" +
            "<tt:LicensePlateInfo><tt:PlateNumber>AB12345</tt:PlateNumber></tt:LicensePlateInfo></tt:Appearance></tt:Object>" +
            "<tt:Object ObjectId=\"8\"><tt:Appearance><tt:Class><tt:Type>Vehicle</tt:Type></tt:Class>" +
            "<tt:LicensePlateInfo><tt:PlateNumber>XY98765</tt:PlateNumber></tt:LicensePlateInfo></tt:Appearance></tt:Object>" +
            "<tt:Object ObjectId=\"9\"><tt:Appearance><tt:Class><tt:Type>Human</tt:Type></tt:Class></tt:Appearance></tt:Object>" +
            "</tt:Frame></tt:VideoAnalytics></tt:MetadataStream>";

        /// <summary>
        /// Vehicles matches objects whose Class property is Vehicle and maps the license plate
        /// filter to the Plate property. Each property is an XPath relative to an element found by
        /// //tt:Object, with the tt prefix bound to the ONVIF schema namespace.
        /// </summary>
        private static MetadataSearchConfiguration VehicleConfiguration()
        {
            var tt = new MetadataSearchNamespace("tt", new Uri("http://www.onvif.org/ver10/schema"));
            var vehicles = new MetadataCategory(Categories.Vehicles, true,
                new[] { new MetadataFilter(Filters.LicensePlate, true, new[] { "Plate" }) }, new[] { "Vehicle" });
            var objects = new MetadataObjectDefinition("//tt:Object", new[]
            {
                new MetadataPropertyDefinition(Guid.NewGuid(), "Class", "tt:Appearance/tt:Class/tt:Type"),
                new MetadataPropertyDefinition(Guid.NewGuid(), "Plate", "tt:Appearance/tt:LicensePlateInfo/tt:PlateNumber"),
            });
            return new MetadataSearchConfiguration(new[] { vehicles }, new[] { tt }, new[] { objects });
        }

        /// <summary>
        /// A bare scope; the cameras and time window reach the search through DoSearch instead.
        /// </summary>
        private sealed class Scope : SearchScope
        {
            public override IEnumerable<Item> Items { get; protected set; }
            public override DateTime From { get; protected set; }
            public override DateTime To { get; protected set; }
        }

        /// <summary>A camera with one related metadata device, as the client's configuration lists it.</summary>
        private sealed class Camera : Item
        {
            private readonly Item _metadata;

            /// <summary>
            /// Both items sit on the given recorder, and GetRelated returns the metadata item as
            /// the camera's only related device.
            /// </summary>
            public Camera(ServerId recorder) : base(recorder, Guid.Empty, Guid.NewGuid(), "Camera 1", FolderType.No, Kind.Camera)
            {
                _metadata = new Item(recorder, Guid.Empty, Guid.NewGuid(), "Metadata 1", FolderType.No, Kind.Metadata);
            }

            public override List<Item> GetRelated() => new List<Item> { _metadata };
        }

        /// <summary>The recorded metadata of one device: the frames as the recorder hands them out.</summary>
        private sealed class RecordedFrames : IMetadataFrameSource
        {
            private readonly IDeviceProfile _profile;
            private readonly string _frame;
            public RecordedFrames(IDeviceProfile profile, string frame) { _profile = profile; _frame = frame; }
            public string GetSourceId() => "metadata-1";
            public bool IsEmpty() => false;
            /// <summary>
            /// Each call yields one frame, parsed by the profile the search passed in and stamped
            /// with the same UTC time as the frame's UtcTime attribute.
            /// </summary>
            public IEnumerable<IMetadataFrame> GetFrames(CancellationToken cancellationToken)
            {
                yield return _profile.Parse(_frame, new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc));
            }
            public void Dispose() { }
        }

        /// <summary>
        /// Runs the single agent of the configuration over one recorded frame, as the client's
        /// search does, with the criteria that <paramref name="criteria"/> sets.
        /// </summary>
        private static List<MetadataSearchResultData> Search(MetadataSearchConfiguration configuration, string frame,
            Action<SearchAgentPlugin, SearchCriteria> criteria, out List<string> errors)
        {
            // Single fails the test unless the configuration yields exactly one agent.
            var agent = Assert.Single(SearchAgentFactory.CreateAgents(configuration));
            // The criteria callback edits this definition's SearchCriteria in place, before
            // DoSearch runs.
            var definition = (MetadataSearchDefinition)agent.CreateSearchDefinition(new Scope());
            criteria(agent, definition.SearchCriteria);

            var results = new List<MetadataSearchResultData>();
            var errorList = new List<string>();
            // The recorder address is never contacted, since the frame source callback below
            // supplies the data.
            var camera = new Camera(new ServerId("XPCORS", "127.0.0.1", 1, Guid.NewGuid()));
            // Searches the whole time range. Results arrive through the first callback, and errors
            // through the second, with any UnknownSearchError's exception appended. The third
            // callback opens RecordedFrames for every request whatever its range or order, and the
            // last builds the real MetadataSearchEngine.
            definition.DoSearch(Guid.NewGuid(), DateTime.MinValue, DateTime.MaxValue, new[] { camera }, CancellationToken.None,
                (session, found) => results.AddRange(found.Cast<MetadataSearchResultData>()),
                (session, error) => errorList.Add(error.ToString() + " " + (error as VideoOS.Platform.Search.Errors.UnknownSearchError)?.Exception),
                (source, profile, from, to, ascending) => new RecordedFrames(profile, frame), p => new MetadataSearchEngine(p));
            errors = errorList;
            return results;
        }

        /// <summary>
        /// A null plate adds no filter value, so every object of the Vehicles category is returned.
        /// </summary>
        private static List<MetadataSearchResultData> SearchPlates(string plate, out List<string> errors)
        {
            return Search(VehicleConfiguration(), OnvifFrame, (agent, criteria) =>
            {
                Assert.IsType<VehicleSearchAgentPlugin>(agent);
                if (plate == null)
                    return;
                // The plate filter is the one whose value is a StringFilterValue; a second such
                // filter would make Single throw.
                SearchFilter plateFilter = agent.SearchFilterCategory.Filters.Single(f => f.CreateValue() is StringFilterValue);
                var value = (StringFilterValue)plateFilter.CreateValue();
                value.Text = plate;
                criteria.AddFilterValue(plateFilter, value);
            }, out errors);
        }

        [Fact]
        public void VehicleSearchFindsTheVehiclesWhosePlateHoldsTheSearchedText()
        {
            // AB12 is contained in AB12345 but not in XY98765, so only object 7 matches.
            var results = SearchPlates("AB12", out var errors);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var result = Assert.Single(results);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc), result.TriggerTime);
            // The title starts with the object id and the camera name; the rest after "on" is left
            // unchecked.
            Assert.StartsWith("7 detected at Camera 1 on ", result.Title);

            // Without a plate every vehicle is found, and the person is not.
            Assert.Equal(2, SearchPlates(null, out errors).Count);
            // No plate in the frame contains ZZ.
            Assert.Empty(SearchPlates("ZZ", out errors));
        }
    
        /// <summary>
        /// One Human object per tuple. The Top element, outside the tt namespace, holds a Color
        /// element carrying the given attribute text.
        /// </summary>
        private static string PeopleFrame(params (int id, string rgb)[] people) =>
            "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\"><tt:VideoAnalytics><tt:Frame UtcTime=\"2024-03-05T10:00:00Z\">" +
            string.Concat(people.Select(p => "<tt:Object ObjectId=\"" + p.id + "\"><tt:Appearance><tt:Class><tt:Type>Human</tt:Type></tt:Class>" +
                "<Top><Color " + p.rgb + " Colorspace=\"RGB\"/></Top></tt:Appearance></tt:Object>")) +
            "</tt:Frame></tt:VideoAnalytics></tt:MetadataStream>";

        [Fact]
        public void PeopleSearchByTopColourMatchesTheColoursOfThePickedBucket()
        {
            var tt = new MetadataSearchNamespace("tt", new Uri("http://www.onvif.org/ver10/schema"));
            var people = new MetadataCategory(Categories.People, true,
                new[] { new MetadataFilter(Filters.ClothingTopColor, true, new[] { "TopColor" }) }, new[] { "Human" });
            // TopColor reads the whole Top element, whose Color child holds the colour values.
            var objects = new MetadataObjectDefinition("//tt:Object", new[]
            {
                new MetadataPropertyDefinition(Guid.NewGuid(), "Class", "tt:Appearance/tt:Class/tt:Type"),
                new MetadataPropertyDefinition(Guid.NewGuid(), "TopColor", "tt:Appearance/Top"),
            });
            var configuration = new MetadataSearchConfiguration(new[] { people }, new[] { tt }, new[] { objects });
            // A dark red top, a blue one and a top whose colour is no ONVIF colour.
            string frame = PeopleFrame((1, "X=\"200\" Y=\"10\" Z=\"20\""), (2, "X=\"10\" Y=\"20\" Z=\"230\""), (3, "X=\"red\" Y=\"0\" Z=\"0\""));

            // Red is picked. Person 1, with X 200 and low Y and Z, matches, and the blue person 2
            // does not. Person 3's non-numeric X must neither match nor raise an error.
            var results = Search(configuration, frame, (agent, criteria) =>
            {
                // The colour filter is picked by its ColorSearchFilter type, and its value is a
                // selection of colour ids.
                var topColour = agent.SearchFilterCategory.Filters.OfType<VideoOS.Platform.Search.SearchFilters.ColorSearchFilter>().Single();
                var value = (SelectionFilterValue)topColour.CreateValue();
                value.SetSelectedIds(new[] { VideoOS.MetadataSearch.Plugin.Search.ColorHandling.ClothingTopColors.Red });
                criteria.AddFilterValue(topColour, value);
            }, out var errors);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.StartsWith("1 detected", Assert.Single(results).Title);
        }
}
}
