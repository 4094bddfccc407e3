using System;
using System.IO;
using System.Linq;
using VideoOS.Platform;
using Xunit;
using PlatformPluginManager = VideoOS.Platform.Util.PluginManager;

namespace VideoOS.Tests.ClientJobs
{
    /// <summary>
    /// The client's platform plug-in loading (SCEnvironmentManager at login: 030's PluginManager over the plug-in
    /// folder, and in offline mode over the project's Client plug-in folder), which its option and settings dialogs
    /// then list through GetPluginDefinitions.
    /// </summary>
    public class ClientPluginLoadingTests
    {
        [Fact]
        public void APluginFolderBesideTheProjectIsLoadedAndItsDefinitionListed()
        {
            // A built plug-in of the tree with its definition file, deployed as the offline client finds it.
            string builtFolder = Path.GetDirectoryName(typeof(ClientPluginLoadingTests).Assembly.Location);
            string pluginFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Client", "QuadaRo", "SearchAgents");
            Directory.CreateDirectory(pluginFolder);
            File.Copy(Path.Combine(builtFolder, "VideoOS.SearchAgents.SearchAgentPlugin.dll"), Path.Combine(pluginFolder, "VideoOS.SearchAgents.SearchAgentPlugin.dll"));
            File.WriteAllText(Path.Combine(pluginFolder, "plugin.def"), "<plugin><file name=\"VideoOS.SearchAgents.SearchAgentPlugin.dll\"/><load env=\"SmartClient\"/></plugin>");

            PlatformPluginManager.InitializeMore(Path.GetDirectoryName(pluginFolder));

            PluginDefinition plugin = Assert.Single(PlatformPluginManager.GetPluginDefinitions().Cast<PluginDefinition>(),
                p => p.GetType().FullName == "VideoOS.SearchAgents.SearchAgentPlugin.SearchAgentsPluginDefinition");
            Assert.Equal("SearchAgents", plugin.Name);
        }
    }
}
