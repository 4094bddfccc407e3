using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Plugin.KeyboardSupport;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.KeyboardSupport
{
    /// <summary>The keyboard shortcuts (019): an extension plug-in of the desktop client's plugin folder.</summary>
    public class KeyboardPluginTests
    {
        [Fact]
        public void AShortcutAssignedInTheOptionsRunsTheActionItNamesInItsWorkspace()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the actions' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            string folder = Path.Combine(Path.GetTempPath(), "KeyboardPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(KeyboardPlugin).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.KeyboardSupport.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.KeyboardSupport.dll\"/><load env=\"SmartClient\"/></plugin>");
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            KeyboardPlugin plugin = PluginManager.GetPluginsOfType(typeof(IExtensionPlugin)).OfType<KeyboardPlugin>().Single();

            // A live workspace, in a client whose profile denies the user the Setup menu.
            var workSpace = new InterfaceFake<IWorkSpaceController>().On("get_IsLive", _ => true);
            var workroom = new InterfaceFake<ITabWorkroom>().On("get_WorkSpaceController", _ => workSpace.Object);
            var workrooms = new InterfaceFake<ITabWorkroomController>().On("get_SelectedWorkroom", _ => workroom.Object);
            var window = new InterfaceFake<IRegularWindowManager>().On("get_WorkroomController", _ => workrooms.Object);
            var windows = new InterfaceFake<IMultiWindowController>().On("GetGlobalSelectedWindowManager", _ => window.Object);
            var options = new InterfaceFake<IOptionManager>().On("GetOption", a => (OptionId)a[0] == OptionId.KeyboardDenyMenuAccess
                ? new EnumOption(OptionId.KeyboardDenyMenuAccess, OptionGroup.Application, "", OptionAvailable.Available, null, 0) : null);
            var keyboard = new KeyboardEvents();
            bool offline = false;
            var application = new InterfaceFake<IApplicationController>().On("get_KeyboardEvents", _ => keyboard).On("get_OptionManager", _ => options.Object)
                .On("get_IsOffline", _ => offline);
            var client = new InterfaceFake<IControllerManager>().On("get_ApplicationController", _ => application.Object).On("get_MultiWindowController", _ => windows.Object);
            ActionsManager.Init(client.Object);
            plugin.Init(client.Object);
            try
            {
                // The options panel binds Ctrl+K in live mode to the plug-in's own action that opens Setup; saving the
                // options hands the panel's table to the plug-in (TrySaveChanges, whose write to the server needs a server).
                var panel = new SettingsControlViewModel(plugin);
                panel.SelectedUseInGroup = panel.UseInGroups.Single(g => g.Group == KeyboardShortcutGroup.Live);
                panel.SelectedCommand = ActionsManager.GetAction("Keyboard.ShowSetup");
                panel.SelectedKey = Keys.Control | Keys.K;
                panel.AssignKey();
                foreach (DictionaryEntry assignment in panel.Assigments)
                    plugin.Assigments[assignment.Key] = assignment.Value;

                var press = new KeyEventArgs(Keys.Control | Keys.K);
                keyboard.SignalKeyDown(press);

                // The key reached the action, which found the Setup menu denied and so opened nothing.
                Assert.True(press.Handled);
                Assert.Equal(OptionId.KeyboardDenyMenuAccess, (OptionId)Assert.Single(options.Calls).Value[0]);

                // Offline the panel has no live group: it opens, leaves the live shortcut out of its list and keeps it.
                offline = true;
                var offlinePanel = new SettingsControlViewModel(plugin);
                Assert.DoesNotContain(offlinePanel.AssignedKeys, k => k.AssignedKey.Group == KeyboardShortcutGroup.Live);
                Assert.True(offlinePanel.Assigments.ContainsKey(new GroupKey(Keys.Control | Keys.K, KeyboardShortcutGroup.Live)));
            }
            finally
            {
                plugin.Close();
                ActionsManager.Close();
            }
        }
    }
}
