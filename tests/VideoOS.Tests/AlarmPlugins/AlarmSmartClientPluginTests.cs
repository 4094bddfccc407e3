/*
 * Exercises the desktop client's alarm plug-in: loading it from a folder, its alarm cache, its
 * server controller and its message filter. DesktopClientHost stands in as the host, accepting
 * receiver registrations and collecting posted messages in Posted. The class runs in the shared
 * collection because its tests replace EnvironmentManager.Instance and ClientControl.Instance.
 * ObservableAlarmCache receives alarms per session through UpdateRange, and UpdateObservableItems
 * then copies one sorted page into ObservableItems. MatchFilter tests a single alarm against an
 * AlarmFilter, and Alarm and Filter build the test data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Util;
using VideoOS.Tests.EventServerCommunication;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.AlarmPlugins
{
    /// <summary>The desktop client, online and without a licence manager (so no licensed feature); it takes receivers and keeps what plug-ins post.</summary>
    internal class DesktopClientHost : TestHostEnvironment
    {
        /// <summary>
        /// Holds every message a plug-in posts, in order; nothing is delivered to anyone.
        /// </summary>
        public List<Message> Posted { get; } = new List<Message>();
        public override EnvironmentType EnvironmentType => EnvironmentType.SmartClient;
        public override SystemLicense SystemLicense => new SystemLicense();
        /// <summary>
        /// Each registration gets a new placeholder object, which UnRegisterReceiver ignores.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }
        public override void PostMessage(Message message, FQID destination, FQID sender) => Posted.Add(message);
    }

    /// <summary>The desktop client's own controls, in the local time zone.</summary>
    internal class DesktopClientControl : ClientControl
    {
    }

    [Collection("EnvironmentManager.Instance")]
    public class AlarmSmartClientPluginTests
    {
        [Fact]
        public void TheDesktopClientLoadsTheAlarmPluginWithItsViewItemsAndTheEventsSearchAgent()
        {
            EnvironmentManager.Instance = new DesktopClientHost();
            EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            // Each run gets a new folder that holds only the alarm plug-in's DLL, so
            // InitializeMore loads nothing else from it.
            string folder = Path.Combine(Path.GetTempPath(), "AlarmPluginSmartClient-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.EventServer.AlarmPlugin.SmartClient.dll"), Path.Combine(folder, "VideoOS.EventServer.AlarmPlugin.SmartClient.dll"));

            // As the desktop client does: load the plug-in folder, then Init each definition.
            PluginManager.InitializeMore(folder);
            // Last picks the definition just loaded even if the loader already lists an earlier
            // one of the same type.
            PluginDefinition alarms = PluginManager.GetPluginDefinitions().Cast<PluginDefinition>()
                .Last(p => p.GetType().FullName == "VideoOS.EventServer.AlarmPlugin.SmartClient.AlarmPluginDefinition");
            alarms.Init();

            // The alarm list, the alarm preview and the alarm related view items; the alarm background handler and the notifier.
            Assert.Equal(new[] { new Guid("D1D48D35-968F-4a3c-BA69-04213BC3B0F9"), new Guid("1795cf34-3d84-488e-bdf5-6c2479fbe3ae") },
                alarms.ViewItemPlugins.Take(2).Select(v => v.Id));
            // Only the first two view items are checked by id; all three are checked by type name,
            // in order.
            Assert.Equal(new[] { "AlarmViewItemPlugin", "AlarmPreviewItemPlugin", "AlarmRelatedItemPlugin" }, alarms.ViewItemPlugins.Select(v => v.GetType().Name));
            Assert.Equal(new[] { "AlarmBackgroundHandler", "AlarmNotifyManager" }, alarms.BackgroundPlugins.Select(b => b.GetType().Name));
            // The client starts only the background plug-ins that name its environment.
            Assert.All(alarms.BackgroundPlugins, b => Assert.Contains(EnvironmentType.SmartClient, b.TargetEnvironments));
            // The alarms agent and the alarm manager workspace need read access, which no security service grants here.
            Assert.Equal("EventsSearchAgentPlugin", Assert.Single(alarms.SearchAgentPlugins).GetType().Name);
            Assert.Empty(alarms.WorkSpacePlugins);
            // Closed and taken out of the loader, where the management client's alarm plug-in (164) has the same id.
            PluginManager.UnloadPluginDefinition(alarms);
        }

        [Fact]
        public void TheAlarmListShowsOnePageOfTheSessionsAlarmsNewestFirst()
        {
            var server = new Item(new ServerId("XPCO", "127.0.0.1", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), "site", FolderType.No, Kind.Server);
            var cache = new ObservableAlarmCache(null);
            var session = new AlarmFetchSessionData(new AlarmFilter());
            // The cache shows only updates that carry this session's id, so the session is started
            // before any update arrives.
            cache.StartSession(session.Id);
            cache.AddServer(server.FQID.ServerId);
            DateTime now = DateTime.UtcNow;
            // These are alarms with local ids 3, 1 and 2, raised that many minutes ago, so newest
            // first orders them 1, 2, 3.
            List<ObservableAlarm> alarms = new[] { 3, 1, 2 }.Select(minutes => Alarm(server, minutes, now.AddMinutes(-minutes))).ToList();

            cache.UpdateRange(new AlarmFetchUpdateData(new Guid[0], alarms, null, server.FQID.ServerId), session);
            // This takes two items from index 0, sorted by timestamp descending: of 1, 2, 3 it
            // keeps 1 and 2.
            cache.UpdateObservableItems(0, 2, new OrderBy { Target = Target.Timestamp, Order = Order.Descending });

            Assert.Equal(new[] { 1, 2 }, cache.ObservableItems.Select(a => a.LocalId));
            // An update of another session is not shown.
            cache.UpdateRange(new AlarmFetchUpdateData(new Guid[0], new List<ObservableAlarm> { Alarm(server, 9, now) }, null, server.FQID.ServerId), new AlarmFetchSessionData(new AlarmFilter()));
            // Alarm 9 is the newest, so it would lead this page if the other session's update had
            // been taken.
            cache.UpdateObservableItems(0, 2, new OrderBy { Target = Target.Timestamp, Order = Order.Descending });
            Assert.Equal(new[] { 1, 2 }, cache.ObservableItems.Select(a => a.LocalId));
            cache.Close();
        }

        [Fact]
        public void TheAlarmListOfAnEventServerThatIsNotThereShowsTheServerInError()
        {
            EnvironmentManager.Instance = new DesktopClientHost();
            ClientControl.Instance = new DesktopClientControl();
            // The controller must end in ERROR, so nothing may answer at this site's event server.
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            var server = new Item(site, Guid.Empty, site.Id, "site", FolderType.No, Kind.Server);
            var controller = new AlarmServerController(server, new AlarmCommandClientManager(), new ConfigurationClientManager(), new FilterManager(ModeController.ViewMode.Alarm));
            var inError = new ManualResetEventSlim();
            // The handler is subscribed before Init and StartServer, so a status change raised
            // early is not missed.
            controller.StatusChangedEvent += (sender, e) => { if (e.Status.Status == ServerStatusData.ServerStatus.ERROR) inError.Set(); };
            controller.Init();
            controller.StartServer();

            controller.StartLineSession(new AlarmFetchSessionData(Filter()));

            Assert.True(inError.Wait(TimeSpan.FromSeconds(30)));
            controller.Close();
        }

        [Fact]
        public void TheMessageFilterTakesAPickedMessageAndTypedTextThatMatchesNone()
        {
            ClientControl.Instance = new DesktopClientControl();
            var filter = new FilterManager(ModeController.ViewMode.Alarm);
            // The display text and the value are the same message, and the resulting condition's
            // value must equal it.
            var motion = new ComboBoxItem<string>("Motion started", "Motion started");

            filter.Message = motion;
            // A picked message becomes an exact Equals condition on the message.
            Assert.Contains(filter.AlarmFilter.Conditions, c => c.Target == Target.Message && c.Operator == Operator.Equals && "Motion started".Equals(c.Value));
            // The reset comes before the typed case, so a leftover Equals condition cannot satisfy
            // the Single below.
            filter.Reset();
            // The editable box selects nothing (null) for text that matches no listed message.
            filter.Message = null;
            filter.MessageStr = "Door";
            // Single also proves that no message condition from the earlier pick remains.
            Condition typed = Assert.Single(filter.AlarmFilter.Conditions, c => c.Target == Target.Message);
            Assert.Equal(Operator.Contains, typed.Operator);
            Assert.Equal("Door", typed.Value);
            // Typed text alone is enough to mark the filter as changed.
            Assert.False(filter.IsReset);
        }

        [Fact]
        public void AnAlarmMatchesTheListsFilterOnlyWhenEveryConditionHolds()
        {
            var server = new Item(new ServerId("XPCO", "127.0.0.1", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), "site", FolderType.No, Kind.Server);
            ObservableAlarm alarm = Alarm(server, 7, DateTime.UtcNow);
            var cache = new ObservableAlarmCache(null);
            // The value 1 matches the priority that every test alarm gets.
            Condition priority = new Condition { Target = Target.Priority, Operator = Operator.Equals, Value = 1 };

            // Both conditions hold: priority 1 equals 1, and "MOTION" is found in "Motion
            // started", so Contains ignores case here.
            Assert.True(cache.MatchFilter(Filter(priority, new Condition { Target = Target.Message, Operator = Operator.Contains, Value = "MOTION" }), alarm));
            // The state is 1, so NotEquals 1 fails, and that one failure fails the whole filter
            // even though the priority matches.
            Assert.False(cache.MatchFilter(Filter(priority, new Condition { Target = Target.State, Operator = Operator.NotEquals, Value = 1 }), alarm));
            // A condition on a target that the list does not filter on fails the whole filter.
            Assert.False(cache.MatchFilter(Filter(new Condition { Target = Target.ZoneName, Operator = Operator.Equals, Value = "Lobby" }), alarm));
            // The alarm's id is the text searched: alarm 123 begins with 12.
            Assert.True(cache.MatchFilter(Filter(new Condition { Target = Target.LocalId, Operator = Operator.BeginsWith, Value = "12" }), Alarm(server, 123, DateTime.UtcNow)));
            cache.Close();
        }

        /// <summary>
        /// Builds a filter from the given conditions with no sort orders; MatchFilter requires
        /// every condition to hold.
        /// </summary>
        private static AlarmFilter Filter(params Condition[] conditions) => new AlarmFilter { Conditions = conditions, Orders = new OrderBy[0] };

        /// <summary>
        /// Every alarm gets a new id, priority 1, state 1, the message "Motion started" and the
        /// name "Door"; only the local id and the timestamp vary.
        /// </summary>
        private static ObservableAlarm Alarm(Item server, int localId, DateTime time) =>
            new ObservableAlarm(new AlarmLine { Id = Guid.NewGuid(), LocalId = localId, Timestamp = time, Priority = 1, State = 1, Message = "Motion started", Name = "Door" },
                new EventTypeManager(), server, new Version(3, 3));
    }
}
