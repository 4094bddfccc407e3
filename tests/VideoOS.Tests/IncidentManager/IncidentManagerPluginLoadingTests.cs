/*
 * Checks that PluginManager loads the incident manager plug-in from a folder laid out like its
 * installation, resolving the definition type from the copied assembly rather than from the test's
 * output folder. It also checks that Init without an active licence leaves every list the plug-in
 * offers empty. The test sets EnvironmentManager.Instance, so it belongs to the shared collection
 * that xUnit never runs in parallel.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.IncidentManager
{
    [Collection("EnvironmentManager.Instance")]
    public class IncidentManagerPluginLoadingTests
    {
        [Fact]
        public void ThePluginLoadsFromItsFolderAndOffersNothingWithoutItsLicence()
        {
            EnvironmentManager.Instance = new TestHostEnvironment();
            // The plug-in's folder as it is installed: its assembly beside its definition file.
            string folder = Path.Combine(Path.GetTempPath(), "IncidentManager-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in new[] { "VideoOS.IM.Plugin.dll", "plugin.def" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));

            PluginManager.InitializeMore(folder);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(Constants.IncidentManagerPluginId);

            Assert.Equal("VideoOS.IM.Plugin.IncidentManagerPluginDefinition", plugin.GetType().FullName);
            // The assembly's location proves the type was loaded from the temporary folder's copy.
            Assert.Equal(Path.Combine(folder, "VideoOS.IM.Plugin.dll"), plugin.GetType().Assembly.Location);
            // No site here activates the incident manager's licence, so Init stops at its check.
            plugin.Init();
            // No licence request is made either, besides the empty lists below.
            Assert.Null(plugin.PluginLicenseRequest);
            Assert.Empty(plugin.ItemNodes);
            Assert.Empty(plugin.ViewItemPlugins);
            Assert.Empty(plugin.WorkSpacePlugins);
            Assert.Empty(plugin.SidePanelPlugins);
            Assert.Empty(plugin.BackgroundPlugins);
            Assert.Empty(plugin.ToolsOptionsDialogPlugins);
        }
    }
}
