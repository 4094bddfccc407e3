/*
 * Loads the license service plug-in from a temporary folder through the platform's plug-in manager
 * and starts its background plug-in as a management server does. It then talks to the resulting
 * service over BasicHttp. Concurrent uses are counted per plugin id and license type, an ended use
 * disappears, and ending or refreshing an unknown registration leaves the others alone.
 * LicenseServiceSite is the configuration the platform reads meanwhile: it has no items and
 * answers a service URI only for the MAP service type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using LicenseService.Background;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.License;
using VideoOS.Platform.Util;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.LicenseService
{
    /// <summary>The management server's site, where the event server is registered at a port of this machine.</summary>
    internal class LicenseServiceSite : VideoOS.Platform.Configuration
    {
        /// <summary>
        /// A static site id shared by every instance; its guid is made once per process.
        /// </summary>
        public static readonly ServerId Site = new ServerId("XPCO", "127.0.0.1", 1, Guid.NewGuid());
        private readonly int _port;

        /// <summary>
        /// The port is the one the test later addresses the service on, so both sides agree on it.
        /// </summary>
        public LicenseServiceSite(int port) { _port = port; }

        /// <summary>
        /// Every item lookup answers an empty list or null; the site has no items at all.
        /// </summary>
        public override FQID ServerFQID => new FQID(Site, FolderType.No, Kind.Server);
        public override string ServerName => "site";
        public override List<Item> GetItems() => new List<Item>();
        public override Item GetItem(FQID fqid) => null;
        public override Item GetItem(Guid objectId, Guid kind) => null;
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
        public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();

        /// <summary>
        /// Only the MAP service type is answered, with one loopback URI at the given port; every
        /// other type gets an empty list.
        /// </summary>
        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId) =>
            serviceType == MAPServiceId ? new List<ServiceURIInfo> { new ServiceURIInfo { UriArray = new List<string> { $"http://127.0.0.1:{_port}/" } } } : new List<ServiceURIInfo>();
    }

    /// <summary>
    /// Shares an xUnit collection with the other tests that set the same process-wide singletons,
    /// so they never run in parallel.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class LicenseServicePluginTests
    {
        /// <summary>
        /// Each use is a Client license for one machine under one Windows user.
        /// </summary>
        private static ConcurrentLicenseUsed Use(Guid pluginId, string machine) =>
            new ConcurrentLicenseUsed { PluginId = pluginId, LicenseType = "Client", MachineName = machine, WindowsUser = "user" };

        /// <summary>
        /// Works as a readiness probe: a CommunicationException means the service is not open yet
        /// and counts as no answer.
        /// </summary>
        private static bool Answers(ILicenseService service, Guid pluginId)
        {
            try
            {
                return service.GetConcurrentLicenses(pluginId, "Client") != null;
            }
            catch (CommunicationException)
            {
                return false;
            }
        }

        [Fact]
        public void ThePluginLoadsFromItsFolderAndItsServiceCountsTheConcurrentUseThatClientsRegister()
        {
            var host = new TestHostEnvironment();
            // The environment and the configuration are process-wide, and both are set before the
            // plug-in loads.
            EnvironmentManager.Instance = host;
            int port = VideoOS.Tests.GenericEvents.GenericEventsTests.FreePort();
            VideoOS.Platform.Configuration.Instance = new LicenseServiceSite(port);
            string folder = Path.Combine(Path.GetTempPath(), "LicenseService-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only the plug-in assembly and its definition file are copied, so the folder holds
            // this plug-in alone.
            foreach (string file in new[] { "LicenseService.dll", "plugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));

            PluginManager.InitializeMore(folder);
            // The plug-in is found by its fixed id, and Init runs before its type and background
            // plug-ins are checked.
            PluginDefinition plugin = PluginManager.GetPluginDefinition(new Guid("18b21528-34d6-467a-a5d4-7772dfc742e0"));
            plugin.Init();
            Assert.Equal("LicenseService.LicenseServiceDefinition", plugin.GetType().FullName);
            BackgroundPlugin background = Assert.Single(plugin.BackgroundPlugins);
            Assert.Equal(EnvironmentType.ManagementServer, Assert.Single(background.TargetEnvironments));
            Assert.Empty(plugin.ItemNodes);

            // The management server starts its background plug-ins; the service opens at the event server's port.
            background.Init();
            try
            {
                // The service is addressed by machine name at the port given to
                // LicenseServiceSite, under the LicenseService path.
                var address = new EndpointAddress($"http://{Environment.MachineName}:{port}/LicenseService");
                var factory = new ChannelFactory<ILicenseService>(new BasicHttpBinding(), address);
                ILicenseService service = factory.CreateChannel();
                Guid pluginId = Guid.NewGuid();
                // The background thread opens the service; wait until it answers.
                for (int i = 0; i < 50 && !Answers(service, pluginId); i++)
                    Thread.Sleep(200);

                // Trace: two uses for pluginId come from pc1 and pc2, and one for another id comes
                // from pc3. The Client query for pluginId returns pc1 and pc2 only, and the Server
                // query returns none.
                Guid first = service.RegisterConcurrentUse(Use(pluginId, "pc1"));
                Guid second = service.RegisterConcurrentUse(Use(pluginId, "pc2"));
                service.RegisterConcurrentUse(Use(Guid.NewGuid(), "pc3"));
                Assert.NotEqual(first, second);
                Assert.Equal(new[] { "pc1", "pc2" }, service.GetConcurrentLicenses(pluginId, "Client").Select(u => u.MachineName).OrderBy(m => m));
                Assert.Empty(service.GetConcurrentLicenses(pluginId, "Server"));

                // A client that ends its use frees it; ending or refreshing an unknown registration changes nothing.
                service.UnRegisterConcurrentUse(first);
                service.UnRegisterConcurrentUse(Guid.NewGuid());
                service.ReRegisterConcurrentUse(Guid.NewGuid());
                // Only pc1's registration was ended; the two unknown guids leave pc2 in place.
                Assert.Equal("pc2", Assert.Single(service.GetConcurrentLicenses(pluginId, "Client")).MachineName);
                factory.Close();
            }
            finally
            {
                // Close runs in finally, so the background plug-in is closed even when an assert
                // fails.
                background.Close();
            }
        }
    }
}
