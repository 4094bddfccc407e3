/*
 * Loads a door-controller access-control plug-in the way the event server does, then checks its
 * definition, its settings validation, its configuration fetch and how it handles a stored
 * configuration. Before each test, the constructor installs a test host and a test access-control
 * util as the process-wide singletons. It then copies the plug-in assembly and its acplugin.def
 * into one shared folder. LoadPlugin picks the definition loaded from that folder, initializes it
 * and wraps its single plug-in. Tests generate a system from the wrapper, call Init with null or a
 * stored configuration, and then hand it settings built by Settings. Log output ends up in
 * TestAccessControlUtil.Errors or the host's LogLines, where the tests look for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.TypeCategories;
using VideoOS.Platform.Util;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.DoorControllers
{
    /// <summary>
    /// Every test class that replaces EnvironmentManager.Instance shares this collection name.
    /// xUnit therefore runs them one after another rather than in parallel, so no test sees another
    /// test's singletons.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class DoorControllerPluginTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own host and its
        /// own LogLines, which the settings test searches.
        /// </summary>
        private readonly TestHostEnvironment _host = new TestHostEnvironment();
        /// <summary>
        /// Handed to the plug-in through InternalAccessControlUtil.Instance, so the plug-in's error
        /// log lines collect in its Errors list.
        /// </summary>
        private readonly TestAccessControlUtil _util = new TestAccessControlUtil();
        /// <summary>
        /// The plug-in's folder as it is installed below the event server's plug-in folder: its
        /// assembly beside its acplugin.def. One folder for all the tests, as an assembly loads once.
        /// </summary>
        private static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuadaRo", "PriteTia");

        /// <summary>
        /// Runs before every test. Both singletons must be in place before LoadPlugin, because the
        /// plug-in is loaded and initialized against whatever Instance holds at that moment.
        /// </summary>
        public DoorControllerPluginTests()
        {
            EnvironmentManager.Instance = _host;
            InternalAccessControlUtil.Instance = _util;
            // CreateDirectory does nothing when the folder already exists, so later tests reuse
            // the same folder.
            Directory.CreateDirectory(Folder);
            // Overwrite is true, so the copy succeeds again in every later test's constructor
            // instead of throwing because the file is already there.
            foreach (string file in new[] { "VideoOS.PriteTia.Plugin.dll", "acplugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Folder, file), true);
        }

        /// <summary>As the event server does: load the definitions from the folders with acplugin.def, Init them, wrap their plug-ins.</summary>
        private ACPluginWrapper LoadPlugin(out ACPluginDefinition definition)
        {
            // The same files also sit in the base directory. Comparing the directory of each
            // definition's assembly with Folder selects the copy installed below the plug-in
            // folder. First throws if no definition matches.
            definition = PluginManager.LoadCustomPlugins(typeof(ACPluginDefinition), "acplugin.def").OfType<ACPluginDefinition>()
                .First(d => Path.GetDirectoryName(d.GetType().Assembly.Location) == Folder);
            // The definition is initialized before its ACPlugins are read. Assert.Single fails the
            // test unless the definition offers exactly one plug-in.
            definition.Init();
            var plugin = new ACPluginWrapper(Assert.Single(definition.ACPlugins));
            // The wrapper is initialized before it is returned, so callers can validate properties
            // or generate systems straight away.
            plugin.Init();
            return plugin;
        }

        private ACPluginWrapper LoadPlugin() => LoadPlugin(out _);

        /// <summary>
        /// Keys are in the order the definition declares them, which the definition test compares
        /// as an ordered sequence. User and Pass are fixed because no test varies them.
        /// </summary>
        private static ACProperty[] Settings(string address, string port) => new[]
        {
            new ACProperty("Address", address), new ACProperty("Port", port), new ACProperty("User", "root"), new ACProperty("Pass", "secret"),
        };

        /// <summary>
        /// Port 0 lets the operating system pick a free loopback port. The port is read from the
        /// bound endpoint and the listener is stopped, so a connection to that port right
        /// afterwards finds nothing listening.
        /// </summary>
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TheDefinitionLoadsFromItsAcpluginDefFolderAndOffersTheDoorControllerWithItsSettings()
        {
            ACPluginWrapper plugin = LoadPlugin(out ACPluginDefinition definition);

            Assert.Equal("VideoOS.PriteTia.Plugin.DoorControllerPluginDefinition", definition.GetType().FullName);
            Assert.Equal("PRITETIA Network Door Controller", definition.Name);
            Assert.Equal("1.0b", definition.VersionString);
            Assert.Equal("PRITETIA Network Door Controller", plugin.Name);
            // Assert.Equal on sequences compares element by element, so the settings must appear
            // in exactly this order.
            Assert.Equal(new[] { "Address", "Port", "User", "Pass" }, plugin.GetPropertyDefinitions().Select(p => p.Key));
            Assert.Equal("80", plugin.GetPropertyDefinitions().Single(p => p.Key == "Port").DefaultValue);
        }

        [Fact]
        public async Task AControllerAtAClosedPortReportsThatItsConfigurationCannotBeFetched()
        {
            ACSystemWrapper system = LoadPlugin().GenerateAccessControlSystem();
            // Init(null) starts the system with no stored configuration before its settings are
            // given.
            system.Init(null);
            system.SetProperties(Settings("127.0.0.1", ClosedPort().ToString()));

            var results = new List<ACFetchConfigurationStatusChangedEventArgs>();
            // The handler sets this only on an event that carries an outcome, either an error
            // message or a configuration. Status events without either leave the wait running.
            var done = new ManualResetEventSlim();
            system.ConfigurationManager.FetchConfigurationStatusChanged += (sender, e) =>
            {
                results.Add(e);
                if (e.ErrorMessage != null || e.ACConfiguration != null)
                    done.Set();
            };
            // Started from a thread of the service, which has no synchronization context.
            await Task.Run(() => system.ConfigurationManager.StartFetchConfiguration());

            // The test fails if no outcome arrives within 60 seconds.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            // The last event is the one that set the signal, so it holds the final outcome.
            ACFetchConfigurationStatusChangedEventArgs result = results.Last();
            Assert.Null(result.ACConfiguration);
            Assert.StartsWith("Fetching configuration failed:", result.ErrorMessage);
            // Besides the error message in the event, the failure must also be logged as an error
            // through the util, under the plug-in's configuration-manager source.
            Assert.Contains(_util.Errors, line => line.StartsWith("AxisDoorController.ConfigurationManager: Error fetching configuration: "));
        }

        [Theory]
        [InlineData("door.example.com", "65536", "Port")]
        [InlineData("10.1.2", "80", "Address")]
        [InlineData("door.123", "80", "Address")]
        [InlineData("-door.example.com", "80", "Address")]
        [InlineData("door_1.example.com", "80", "Address")]
        public void SettingsWithABadPortOrAddressAreRefusedNamingTheSetting(string address, string port, string refusedKey)
        {
            // FirstErrorPropertyKey names the first setting that failed. Port 65536 is one above
            // the largest TCP port, 65535. The addresses are refused for having only three numeric
            // parts, a numeric last label, a leading hyphen or an underscore.
            ACPropertyValidationResult result = LoadPlugin().ValidateProperties(Settings(address, port));

            Assert.Equal(refusedKey, result.FirstErrorPropertyKey);
        }

        [Fact]
        public void ValidSettingsPointTheAccessManagementPageAtTheControllerAndRefusedOnesAreLogged()
        {
            ACPluginWrapper plugin = LoadPlugin();
            // Validation is done on the plug-in wrapper, before any system exists.
            Assert.True(plugin.ValidateProperties(Settings("door-1.example.com", "8080")).ValidatedOk);
            ACSystemWrapper system = plugin.GenerateAccessControlSystem();
            system.Init(null);

            system.SetProperties(Settings("door-1.example.com", "8080"));
            // The single external command is a URL built from the configured host name and port.
            Assert.Equal(new[] { "http://door-1.example.com:8080/webapp/pacs/#access" }, system.ExternalCommands.Select(c => c.Command));

            // A non-numeric port given to SetProperties does not throw. It is reported in the
            // host's log, which the next assertion checks.
            system.SetProperties(Settings("door-1.example.com", "http"));
            Assert.Contains(_host.LogLines, line => line.Contains("Invalid configuration. Key: Port"));
        }

        [Fact]
        public void AStoredConfigurationKeepsTheControllersThatHaveAnAddressWithTheirDoors()
        {
            ACSystemWrapper system = LoadPlugin().GenerateAccessControlSystem();
            // The stored configuration holds two controllers with one door each. Only the front
            // controller carries a Uri property.
            var stored = ACConfiguration.CreateACConfiguration(DateTime.UtcNow, new ACElement[]
            {
                new ACServerType("Server", "Server", ACBuiltInIconKeys.Server, null, null, null, null, null),
                new ACServer("server", "door-1.example.com", ACBuiltInIconKeys.Server, null, "Server"),
                new ACUnitType("AccessController", "Controller", ACBuiltInIconKeys.Controller, null, null, null, null, null),
                new ACUnitType("Door", "Door", ACBuiltInIconKeys.Door, null, new[] { ACBuiltInUnitTypeCategories.Door }, null, null, null),
                new ACUnit("front", "Front controller", ACBuiltInIconKeys.Controller, new[] { new ACProperty("Uri", "http://door-2.example.com:8080/") }, "AccessController", ""),
                new ACUnit("back", "Back controller", ACBuiltInIconKeys.Controller, null, "AccessController", ""),
                new ACUnit("door", "Front door", ACBuiltInIconKeys.Door, null, "Door", "front"),
                new ACUnit("lostdoor", "Back door", ACBuiltInIconKeys.Door, null, "Door", "back"),
            });

            // Init receives the stored configuration instead of null, so the system rebuilds its
            // controllers from it.
            system.Init(stored);

            // The label joins the controller's name with its Uri in parentheses. The back
            // controller, which has no Uri, adds no command.
            Assert.Equal(new[] { "Front controller (http://door-2.example.com:8080/)" }, system.ExternalCommands.Select(c => c.Label));
            // The dropped controller is reported as an error through the util and named in the
            // message.
            Assert.Contains(_util.Errors, line => line.EndsWith("Missing URI for access controller: 'Back controller'"));
            // The door of the controller that is kept has a state; the other door is unknown.
            Assert.Equal(new[] { "door" }, system.StateManager.GetStates(new[] { "door", "lostdoor" }).Select(s => s.OperationableInstanceId));
        }
    }

    /// <summary>What the event server hands to its access-control plug-ins: here it keeps their log lines.</summary>
    internal class TestAccessControlUtil : InternalAccessControlUtil
    {
        /// <summary>
        /// Log locks this list, because the plug-in can log from threads other than the test's. For
        /// example, the configuration fetch is started on a pool thread.
        /// </summary>
        public List<string> Errors { get; } = new List<string>();

        /// <summary>
        /// Only error lines are kept, formatted as the source, a colon and the text. The tests
        /// match these lines by prefix or suffix.
        /// </summary>
        public override void Log(bool error, string where, string text)
        {
            if (error)
                lock (Errors)
                    Errors.Add(where + ": " + text);
        }

        public override Version EventServerVersion => new Version(1, 0);

        /// <summary>
        /// This host supports no alarm repository, so any call here throws NotSupportedException.
        /// </summary>
        public override IACAlarmRepository CreateACAlarmRepository() => throw new NotSupportedException();
    }
}
