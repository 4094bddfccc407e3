/*
 * Loads the joystick support assembly the way the client does: from a temporary plugin folder
 * whose plugin.def names it. It then checks that PluginManager exposes it as an IExtensionPlugin
 * with its fixed Id. A second test round-trips a stored joystick setup through Configuration's XML
 * constructor and Serialize, then reads one axis and one button back.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Plugin.JoystickSupport;
using Xunit;
using JoystickConfiguration = VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Configuration;

namespace VideoOS.Tests.JoystickSupport
{
    /// <summary>The joystick support (046): an extension plug-in of the desktop client's plugin folder.</summary>
    public class JoystickPluginTests
    {
        [Fact]
        public void TheClientLoadsTheJoystickSupportAsAnExtensionPlugin()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            // A fresh folder for each run, so the copied DLL and plugin.def never collide with
            // those of earlier runs.
            string folder = Path.Combine(Path.GetTempPath(), "JoystickPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(JoystickPlugin).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.JoystickSupport.dll"));
            // The definition names the copied DLL and a load element for the SmartClient
            // environment.
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.JoystickSupport.dll\"/><load env=\"SmartClient\"/></plugin>");
            // CheckPluginDefFile is static state of PluginManager, so its value is saved, set for
            // this one load and put back afterwards.
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;

            // Single fails the test if the joystick plugin is missing or was registered twice.
            IExtensionPlugin plugin = PluginManager.GetPluginsOfType(typeof(IExtensionPlugin)).Cast<IExtensionPlugin>().Single(p => p is JoystickPlugin);
            Assert.Equal(new Guid("1FB81773-0616-45df-9180-B05389759F8E"), ((JoystickPlugin)plugin).Id);
        }

        [Fact]
        public void AStoredJoystickSetupKeepsEachAxisAndButton()
        {
            Guid joystickId = Guid.NewGuid();
            var stored = new XmlDocument();
            stored.LoadXml(
                "<joystickconfiguration enabled=\"True\"><joysticks><joystick id=\"" + joystickId + "\">" +
                "<axis><axis id=\"1\" invert=\"True\" absolute=\"False\" actiontype=\"\" deadzoneRelative=\"12\" /></axis>" +
                "<button><button id=\"3\" actiontype=\"\" actionparameter=\"2\" /></button>" +
                "</joystick></joysticks></joystickconfiguration>");

            // The setup is parsed, serialized and parsed again, so the assertions cover both
            // reading and writing.
            var configuration = new JoystickConfiguration(new JoystickConfiguration(stored).Serialize());

            // Looks up the joystick by its GUID and the axis by id 1 from the XML.
            var axis = configuration.GetJoystick(joystickId).GetAxis(1);
            Assert.True(axis.Invert);
            Assert.False(axis.Absolute);
            // The attribute deadzoneRelative="12" comes back as the number 12.
            Assert.Equal(12, axis.DeadzoneRelative);
            // actionparameter stays the string "2".
            Assert.Equal("2", configuration.GetJoystick(joystickId).GetButton(3).ActionParameter);
        }
    }
}
