/*
 * Loads the Transact client plug-in as the desktop client would and checks what it offers on a
 * site with no Transact licence. Two test doubles replace the platform's singletons. The host
 * EnvironmentManager reports a logged-on client and collects log output, and the Configuration
 * holds one stored transaction source and one registered service address. The test installs both
 * doubles and copies the plug-in's assembly into a fresh folder, which it loads through
 * PluginManager. It then initializes the definition it finds and checks its identity, item kinds
 * and empty view lists before closing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact;
using VideoOS.Platform.Util;
using Xunit;

namespace VideoOS.Tests.Transact
{
    /// <summary>
    /// The test replaces process-wide singletons, so it sits in a named xUnit collection, whose
    /// tests run one at a time rather than in parallel.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class TransactClientPluginTests
    {
        /// <summary>A desktop client logged on to a site that holds no Transact licence.</summary>
        private sealed class ClientHost : EnvironmentManager
        {
            /// <summary>
            /// Log calls and exception reports all land here as "where: text" lines, so nothing is
            /// shown as a dialog.
            /// </summary>
            public List<string> LogLines { get; } = new List<string>();

            public override EnvironmentType EnvironmentType => EnvironmentType.SmartClient;
            /// <summary>
            /// The master site uses the same ServerId that the configuration double reports, so
            /// both singletons describe one site.
            /// </summary>
            public override FQID MasterSite => new FQID(SiteConfiguration.Site, FolderType.No, Kind.Server);
            public override bool ApplicationLoggedOn => true;
            public override List<string> MessageIdList => new List<string>();
            public override bool TraceFunctionCalls { get; set; }
            public override void Log(string nameOfClass, bool error, string where, string text, object[] args) => LogLines.Add(where + ": " + text);
            public override void ExceptionHandler(string where, Exception exception) => LogLines.Add(where + ": " + exception);
            public override void ExceptionHandler(string nameOfClass, string where, Exception exception) => LogLines.Add(where + ": " + exception);
            public override void ExceptionDialog(string where, Exception exception) => LogLines.Add(where + ": " + exception);
            public override void ExceptionDialog(string nameOfClass, string where, Exception exception) => LogLines.Add(where + ": " + exception);
            /// <summary>
            /// Registration hands back a bare token and messages go nowhere, so no reply ever
            /// reaches the plug-in.
            /// </summary>
            public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
            public override void UnRegisterReceiver(object registeredReceiver) { }
            public override Collection<object> SendMessage(Message message, FQID destination, FQID sender) => new Collection<object>();
            public override void PostMessage(Message message, FQID destination, FQID sender) { }
        }

        /// <summary>The site's configuration: one stored transaction source and the event server's registered address.</summary>
        private sealed class SiteConfiguration : VideoOS.Platform.Configuration
        {
            /// <summary>
            /// Static, so the host's MasterSite and the configuration's ServerFQID share one
            /// identity.
            /// </summary>
            public static readonly ServerId Site = new ServerId("XPCO", "127.0.0.1", 1, Guid.NewGuid());

            public override FQID ServerFQID => new FQID(Site, FolderType.No, Kind.Server);
            public override string ServerName => "site";
            public override List<Item> GetItems() => new List<Item>();
            public override Item GetItem(FQID fqid) => null;
            public override Item GetItem(Guid objectId, Guid kind) => null;
            public override Item GetItem(ServerId serverId, Guid objectId, Guid kind) => null;
            public override List<Item> GetItemsByKind(Guid kind) => new List<Item>();

            /// <summary>
            /// Only the TransactSource kind has a stored item, named "Till 1"; every other kind
            /// gets an empty list.
            /// </summary>
            public override List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind) =>
                itemKind == TransactKind.TransactSource ? new List<Item> { new Item(Site, Guid.Empty, Guid.NewGuid(), "Till 1", FolderType.No, itemKind) } : new List<Item>();

            public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId) =>
                new List<ServiceURIInfo> { new ServiceURIInfo { UriArray = new List<string> { "http://127.0.0.1:1/" } } };
        }

        [Fact]
        public void ClientPluginInPluginFolderLoadsAndListsTransactSourcesButOffersNoViewsWithoutLicence()
        {
            // The host, with a licence manager over a fresh user context, is installed before the
            // plug-in folder is loaded, because the loaded definitions are read back from
            // EnvironmentManager.Instance.
            EnvironmentManager.Instance = new ClientHost { LicenseManager = new VideoOS.Platform.License.LicenseManager(new UserContext()) };
            VideoOS.Platform.Configuration.Instance = new SiteConfiguration();
            // A unique temporary folder that will hold only the copied plug-in assembly.
            string pluginFolder = Path.Combine(Path.GetTempPath(), "transact-plugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pluginFolder);
            string built = typeof(VideoOS.Transact.ClientPlugin.TransactClientPluginDefinition).Assembly.Location;
            File.Copy(built, Path.Combine(pluginFolder, Path.GetFileName(built)));

            // As the client does with the plug-in folder: load its assemblies, find the definitions, Init each.
            PluginManager.InitializeMore(pluginFolder);
            // Matched by full type name; Single fails if the definition was not found or was found
            // more than once.
            PluginDefinition plugin = EnvironmentManager.Instance.AllPluginDefinitions.Cast<PluginDefinition>()
                .Single(p => p.GetType().FullName == "VideoOS.Transact.ClientPlugin.TransactClientPluginDefinition");
            plugin.Init();
            try
            {
                Assert.Equal(VideoOS.Transact.Common.Constants.TransactPluginId, plugin.Id);
                // The plug-in lists exactly one item kind, and the plug-in manager maps that kind
                // back to this same definition.
                Assert.Equal(new[] { TransactKind.TransactSource }, plugin.ItemNodes.Select(n => n.ItemKind));
                Assert.Same(plugin, PluginManager.GetPluginDefinitionFromKind(TransactKind.TransactSource));
                // A source is configured, but without a licence the receipt and workspace views are not offered.
                Assert.Empty(plugin.ViewItemPlugins);
                Assert.Empty(plugin.WorkSpacePlugins);
                Assert.Empty(plugin.ViewItemToolbarPlugins);
            }
            finally
            {
                // Close pairs with the Init above, and the temporary folder is removed with its
                // contents.
                plugin.Close();
                Directory.Delete(pluginFolder, true);
            }
        }
    }
}
