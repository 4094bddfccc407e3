/*
 * Loads the outgoing audio plug-in the way the client loads its plugin folder. The built assembly
 * is copied into a fresh temporary folder next to a plugin.def that names it and loads it in the
 * SmartClient environment. PluginManager then loads that folder with the def file check on, and
 * the one extension plug-in with the expected type name must carry the expected id.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using Xunit;

namespace VideoOS.Tests.OutgoingAudio
{
    /// <summary>The outgoing audio (220): an extension plug-in of the desktop client's plugin folder.</summary>
    public class OutgoingAudioPluginTests
    {
        private const string PluginFile = "VideoOS.RemoteClient.Plugin.OutgoingAudio.dll";

        [Fact]
        public void TheClientLoadsTheOutgoingAudioAsAnExtensionPlugin()
        {
            string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginFile);
            string folder = Path.Combine(Path.GetTempPath(), "OutgoingAudioPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(built, Path.Combine(folder, PluginFile));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"" + PluginFile + "\"/><load env=\"SmartClient\"/></plugin>");
            // CheckPluginDefFile is static, so its value is saved before loading and put back
            // afterwards to leave other tests as they were.
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;

            IExtensionPlugin plugin = PluginManager.GetPluginsOfType(typeof(IExtensionPlugin)).Cast<IExtensionPlugin>()
                .Single(p => p.GetType().FullName == "VideoOS.RemoteClient.Plugin.OutgoingAudio.OutgoingAudioExtensionPlugin");
            Assert.Equal(new Guid("0A4C7328-19A3-11DC-9CB1-A0DB55D89593"), ((PluginBase)plugin).Id);
        }
    }
}
