using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VideoOS.CommonUtility.Plugin;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType;
using Xunit;

namespace VideoOS.Tests.ClientPlugins
{
    /// <summary>The desktop client's program (Client.exe) as built, with its plug-ins in its plugin\ and PlatformPlugin\ folders, and the three
    /// programs that load platform plug-ins from their QuadaRo\ folders.</summary>
    public class ClientPluginFolderTests
    {
        private static readonly string TestFolder = Path.GetDirectoryName(typeof(ClientPluginFolderTests).Assembly.Location);

        private static readonly string[] Plugins =
        {
            "VideoOS.CustomDevelopment.AlarmMatrix.SmartClientActions", "VideoOS.RemoteClient.API", "VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl",
            "VideoOS.RemoteClient.Plugin.Alert", "VideoOS.RemoteClient.Plugin.CameraNavigation", "VideoOS.RemoteClient.Plugin.Carrousel",
            "VideoOS.RemoteClient.Plugin.CentralizedSearch", "VideoOS.RemoteClient.Plugin.Export", "VideoOS.RemoteClient.Plugin.GisMap",
            "VideoOS.RemoteClient.Plugin.HtmlViewItem", "VideoOS.RemoteClient.Plugin.JoystickSupport", "VideoOS.RemoteClient.Plugin.KeyboardSupport",
            "VideoOS.RemoteClient.Plugin.Map", "VideoOS.RemoteClient.Plugin.Matrix", "VideoOS.RemoteClient.Plugin.OutgoingAudio",
            "VideoOS.RemoteClient.Plugin.TextViewItem", "VideoOS.RemoteClient.Plugin.Transact", "VideoOS.RemoteClient.Plugin.Transact.Base",
            "VideoOS.RemoteClient.Plugin.VideoWall",
        };

        private static readonly string[] PlatformPlugins =
        {
            "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin", "VideoOS.IM.Plugin", "VideoOS.MetadataSearch.Plugin", "VideoOS.SearchAgents.SearchAgentPlugin",
            "VideoOS.Transact.ClientPlugin",
        };

        /// <summary>
        /// Under Mono these assemblies' public types do not load (WPF types that the PresentationFramework stand-in lacks: converters,
        /// items controls, thumbs, text blocks, the dialog base of 030), or 277's view layout fails in 240's ViewLayoutBase type
        /// initializer (a WPF bitmap); a failed type stays failed for the rest of the domain, so they are not loaded here. The camera
        /// navigation's content holder keeps 240's image viewer, whose WPF panels the stand-in lacks: once another test has touched that
        /// viewer it stays failed in 240's assembly, which Mono shares with this test's domain, as it shares every assembly that the tests reference.
        /// </summary>
        private static readonly string[] NotLoadedUnderMono =
        {
            "VideoOS.RemoteClient.Plugin.CameraNavigation", "VideoOS.RemoteClient.Plugin.CentralizedSearch", "VideoOS.RemoteClient.Plugin.Export",
            "VideoOS.RemoteClient.Plugin.GisMap", "VideoOS.RemoteClient.Plugin.Map", "VideoOS.RemoteClient.Plugin.Transact", "VideoOS.MetadataSearch.Plugin",
            "VideoOS.Transact.ClientPlugin",
        };

        /// <summary>The platform plug-ins of each program's QuadaRo\ folder, by the environment that each serves: the desktop client (SmartClient),
        /// the admin client (Administration) and the event server (Service, with its access control plug-in).</summary>
        private static readonly Dictionary<string, string[]> QuadaRoPlugins = new Dictionary<string, string[]>
        {
            [Path.Combine("240_VideoOSRemoteClientApplication", "Client")] = new[]
            {
                "VideoOS.EventServer.AlarmPlugin.SmartClient", "VideoOS.GenericEvents", "VideoOS.LPR.PluginClient",
            },
            ["025_VideoOSAdministration"] = new[]
            {
                "UFilter", "VideoOS.AccessControl.Plugin", "VideoOS.AnalyticsEvents", "VideoOS.CUDAPlugin", "VideoOS.EventServer.AlarmPlugin.Admin",
                "VideoOS.GenericEvents", "VideoOS.LPR.Plugin", "VideoOS.Mobile.Administrator.Admin", "VideoOS.ProcessingServer.Plugin.Admin",
            },
            ["026_VideoOS"] = new[]
            {
                "VideoOS.AnalyticsEvents", "VideoOS.CUDAPlugin", "VideoOS.GenericEvents", "VideoOS.LPR.Plugin", "VideoOS.PriteTia.Plugin",
            },
        };

        /// <summary>A program's build folder, of the tests' configuration.</summary>
        private static string BuildFolder(string project) =>
            Path.GetFullPath(Path.Combine(TestFolder, "..", "..", "..", "..", "..", project, "bin", new DirectoryInfo(TestFolder).Parent.Name, "net48"));

        [Fact]
        public void TheClientsBuildPlacesItsPluginsWithTheirDefinitionFilesWhereItsPluginLoadingFindsThem()
        {
            string client = BuildFolder(Path.Combine("240_VideoOSRemoteClientApplication", "Client"));
            Assert.Equal(Plugins.OrderBy(name => name), Directory.GetDirectories(Path.Combine(client, "plugin")).Select(Path.GetFileName).OrderBy(name => name));
            Assert.Equal(PlatformPlugins.OrderBy(name => name), Directory.GetDirectories(Path.Combine(client, "PlatformPlugin")).Select(Path.GetFileName).OrderBy(name => name));
            foreach (string folder in Directory.GetDirectories(Path.Combine(client, "plugin")).Concat(Directory.GetDirectories(Path.Combine(client, "PlatformPlugin"))))
                Assert.True(File.Exists(Path.Combine(folder, Path.GetFileName(folder) + ".dll")) && File.Exists(Path.Combine(folder, "plugin.def")), folder);
            // The alarm matrix loads its WPF view item from the file beside it.
            Assert.True(File.Exists(Path.Combine(client, "PlatformPlugin", "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin", "VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.dll")));
            // Beside the program, its plugin.def names 240's assembly alone, whose plug-ins (the image and reporting content types that
            // ContentTypesManager looks for among them) LoadPlugins' first call loads; under Mono 038 cannot scan that assembly's WPF types.
            Assert.Equal(new[] { typeof(ImageContentType), typeof(ReportingContentType) }.Select(type => type.Assembly.GetName().Name + ".dll").Distinct(),
                XDocument.Load(Path.Combine(client, "plugin.def")).Descendants("file").Select(file => (string)file.Attribute("name")));

            // 038's loader keeps what it loads for the whole process, where other tests load some of the same plug-ins. The domain's base is the
            // client's folder, as Client.exe's own, so the plug-ins' own dependencies load from there and not from the tests' folder, where
            // other tests have loaded them (under Mono, with types that failed to load).
            AppDomain domain = AppDomain.CreateDomain("ClientPlugins", null, new AppDomainSetup { ApplicationBase = client });
            var loader = (ClientPluginLoader)domain.CreateInstanceFromAndUnwrap(typeof(ClientPluginLoader).Assembly.Location, typeof(ClientPluginLoader).FullName);

            // Each plug-in loads once, from its folder: the plugin.def beside the program does not load the plug-ins' DLLs there again.
            string[] plugins = loader.LoadPlugins(client);
            Assert.Equal(plugins.Distinct(), plugins);
            Assert.Equal(Plugins.Concat(PlatformPlugins).Except(NotLoadedUnderMono).OrderBy(name => name), plugins.Select(plugin => plugin.Split(':')[0]).Distinct());
        }

        [Fact]
        public void EachProgramsBuildPlacesItsPlatformPluginsInItsQuadaRoFolderWhereThePlatformsPluginManagerFindsThem()
        {
            foreach (KeyValuePair<string, string[]> program in QuadaRoPlugins)
            {
                string folder = BuildFolder(program.Key);
                Assert.Equal(program.Value, Directory.GetDirectories(Path.Combine(folder, "QuadaRo")).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
                foreach (string name in program.Value)
                    Assert.True(File.Exists(Path.Combine(folder, "QuadaRo", name, name + ".dll")), name);

                // The domain's base is the program's folder, as the program's own: 030's PluginManager finds QuadaRo\ below it. Under Mono
                // not every definition is made here (WPF types, no host environment, the unsigned branding), and an assembly that another
                // domain has loaded keeps that domain's location, so the plug-ins are told by their assemblies' names.
                AppDomain domain = AppDomain.CreateDomain(program.Key, null, new AppDomainSetup { ApplicationBase = folder });
                var loader = (QuadaRoPluginLoader)domain.CreateInstanceFromAndUnwrap(typeof(QuadaRoPluginLoader).Assembly.Location, typeof(QuadaRoPluginLoader).FullName);
                bool eventServer = program.Key == "026_VideoOS";
                string[] found = loader.LoadPlugins(eventServer);

                Assert.NotEmpty(found.Intersect(program.Value));
                if (eventServer)
                    Assert.Contains("VideoOS.PriteTia.Plugin", found);
            }
        }

        /// <summary>As the programs' starts do: 030's PluginManager.Initialize, and in the event server LoadCustomPlugins of its access
        /// control plug-ins; the names of the assemblies of the plug-in definitions found.</summary>
        private sealed class QuadaRoPluginLoader : MarshalByRefObject
        {
            public string[] LoadPlugins(bool accessControlPlugins)
            {
                VideoOS.Platform.Util.PluginManager.Initialize();
                IEnumerable<object> definitions = VideoOS.Platform.Util.PluginManager.GetPluginDefinitions().Cast<object>();
                if (accessControlPlugins)
                    definitions = definitions.Concat(VideoOS.Platform.Util.PluginManager.LoadCustomPlugins(typeof(ACPluginDefinition), "acplugin.def").Cast<object>());
                return definitions.Select(definition => definition.GetType().Assembly.GetName().Name).Distinct().ToArray();
            }
        }

        /// <summary>As Application.LoadPlugins does beside the program: plugin\ (IPlugin, container initializations), PlatformPlugin\ (PluginDefinition).</summary>
        private sealed class ClientPluginLoader : MarshalByRefObject
        {
            public string[] LoadPlugins(string client)
            {
                // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
                _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
                PluginManager.CheckPluginDefFile = true;
                PluginManager.LoadFromFolder(client, "*.dll", typeof(IPlugin), false, false);
                foreach (string folder in Directory.GetDirectories(Path.Combine(client, "plugin")).Where(folder => !NotLoadedUnderMono.Contains(Path.GetFileName(folder))))
                {
                    PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
                    PluginManager.LoadFromFolder(folder, "*.dll", typeof(IIocContainerInitialization), true, false);
                }
                foreach (string folder in Directory.GetDirectories(Path.Combine(client, "PlatformPlugin")).Where(folder => !NotLoadedUnderMono.Contains(Path.GetFileName(folder))))
                    PluginManager.LoadFromFolder(folder, "*.dll", typeof(PluginDefinition), true, false);
                return PluginManager.LoadedPlugins.Cast<object>().Select(plugin => plugin.GetType().Assembly.GetName().Name + ":" + plugin.GetType().FullName).OrderBy(name => name).ToArray();
            }
        }
    }
}
