using System;
using System.IO;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Tests.EventServerCommunication;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.AlarmPlugins
{
    /// <summary>The management client's environment, where the alarm plug-in shows its nodes; it takes receivers and routes nothing.</summary>
    internal class AlarmAdministrationHost : TestHostEnvironment
    {
        public override EnvironmentType EnvironmentType => EnvironmentType.Administration;
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }
    }

    [Collection("EnvironmentManager.Instance")]
    public class AlarmAdminPluginTests
    {
        private static readonly Guid AlarmPluginId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
        private static readonly Guid AlarmDefinitionKind = new Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88");
        private static readonly Guid AlarmDataSettingsKind = new Guid("d0bc0d25-1f1e-41d0-8606-5aa321d360a3");
        private static readonly Guid SoundSettingsKind = new Guid("2EB4A521-063A-4C9F-B415-9FC78411C1F8");

        /// <summary>Loads the plug-in as the management client does: from a plug-in folder through the platform's loader.</summary>
        private static PluginDefinition LoadAlarmPlugin()
        {
            EnvironmentManager.Instance = new AlarmAdministrationHost();
            string folder = Path.Combine(Path.GetTempPath(), "AlarmPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.EventServer.AlarmPlugin.Admin.dll"), Path.Combine(folder, "VideoOS.EventServer.AlarmPlugin.Admin.dll"));
            PluginManager.InitializeMore(folder);
            return PluginManager.GetPluginDefinition(AlarmPluginId);
        }

        [Fact]
        public void TheAlarmPluginLoadsFromItsFolderAndListsItsItemKindsOnACorporateSite()
        {
            EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            PluginDefinition alarms = LoadAlarmPlugin();

            // Init is left out: it builds the options page, a WPF view in an ElementHost, which Mono lacks.
            // Alarm definitions, alarm data settings and sounds, in that order in the tree.
            Assert.Equal(new[] { AlarmDefinitionKind, AlarmDataSettingsKind, SoundSettingsKind }, alarms.ItemNodes.Select(n => n.ItemKind));
            Assert.Equal(new[] { ItemsAllowed.Many, ItemsAllowed.One, ItemsAllowed.One }, alarms.ItemNodes.Select(n => n.ItemsAllowed).ToArray());
            Assert.Equal(new[] { "AlarmDefItemManager", "AlarmDataSettingsItemManager", "SoundSettingsItemManager" }, alarms.ItemNodes.Select(n => n.ItemManager.GetType().Name));
            Assert.Equal(new[] { "GENERIC_WRITE", "GENERIC_READ", "GENERIC_DISABLE", "GENERIC_NOTIFY", "EDIT_ALARM_SETTINGS" }, alarms.SecurityActions.Select(a => a.ActionId));
            alarms.Close();
        }

        [Fact]
        public void ASiteWithoutAnEventServerShowsNoAlarmTree()
        {
            EnvironmentManager.Instance = new AlarmAdministrationHost();
            EventServerSiteConfiguration.LogOn(null);
            // A new definition: the loader hands out the one it loaded first, whose nodes are built already.
            var alarms = new VideoOS.EventServer.AlarmPlugin.Admin.AlarmPluginDefinition();

            Assert.Null(alarms.ItemNodes);
            alarms.Close();
        }
    }
}
