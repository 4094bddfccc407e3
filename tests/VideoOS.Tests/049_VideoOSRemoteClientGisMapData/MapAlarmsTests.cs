/*
 * Tests the map alarms at two levels. AlarmProvider is run against a logged-on site whose event
 * server port is closed, and the test counts the errors it logs. AlarmObservable is run with a
 * counting provider and two subscribed devices of one server. Start makes it push an alarm list to
 * each observer, and the test waits on each device's signal before disposing it and checking what
 * was pushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.Tests.EventServerCommunication;
using Xunit;

namespace VideoOS.Tests.RemoteClientGisMapData
{
    /// <summary>The Smart Map's alarms: the map items of devices are told the active alarms of their devices.</summary>
    [Collection("EnvironmentManager.Instance")]
    public class MapAlarmsTests
    {
        /// <summary>
        /// Keeps the formatted text of Error entries only. Writes are locked so that entries logged
        /// from several threads cannot corrupt the list.
        /// </summary>
        private sealed class RecordingLogger : ILogger
        {
            public List<string> Errors { get; } = new List<string>();
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (logLevel == LogLevel.Error)
                    lock (Errors) Errors.Add(formatter(state, exception));
            }
        }

        /// <summary>
        /// A map item observer: OnNext keeps the pushed list and sets Told, so a test can block
        /// until the first push arrives. Errors and completion are ignored.
        /// </summary>
        private sealed class DeviceOnMap : IAlarmObserver
        {
            public Guid DeviceId { get; } = Guid.NewGuid();
            public ServerId ServerId { get; set; }
            public IEnumerable<AlarmViewModel> Alarms { get; private set; }
            public bool HasAlarms => Alarms != null && Alarms.Any();
            public ManualResetEventSlim Told { get; } = new ManualResetEventSlim();
            public void OnNext(IEnumerable<AlarmViewModel> value) { Alarms = value; Told.Set(); }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        /// <summary>
        /// Counts Get calls with Interlocked so that calls from other threads are counted exactly.
        /// Every query is answered with no alarms, no devices and an empty definition id.
        /// </summary>
        private sealed class CountingProvider : IAlarmProvider
        {
            public int Asked;
            public IEnumerable<AlarmViewModel> Get(ServerId serverId, IReadOnlyCollection<Guid> deviceIds) { Interlocked.Increment(ref Asked); return Enumerable.Empty<AlarmViewModel>(); }
            public IEnumerable<Guid> GetAlarmRelatedDevices(ServerId serverId, string alarmName) => Enumerable.Empty<Guid>();
            public Guid GetAlarmDefinitionIdentifier(ServerId serverId, string alarmName) => Guid.Empty;
        }

        [Fact]
        public void AnEventServerThatIsNotThereGivesNoAlarmsAfterTheSessionFallsBackToThePagedQuery()
        {
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            var logger = new RecordingLogger();
            var provider = new AlarmProvider(logger);

            var alarms = provider.Get(site, new[] { Guid.NewGuid() });

            Assert.Empty(alarms);
            // Exactly two errors, in this order: the alarm line session fails first, then the
            // paged query it falls back to fails too. Get still returns an empty list instead of
            // throwing.
            Assert.Equal(2, logger.Errors.Count);
            Assert.StartsWith("Alarm line session failed", logger.Errors[0]);
            Assert.StartsWith("Error retrieving alarms", logger.Errors[1]);
            provider.Dispose();
        }

        [Fact]
        public void DevicesOfAServerThatRefusesAlarmReadingAreToldTheyHaveNoAlarmsWithoutAskingTheServer()
        {
            var logger = new RecordingLogger();
            var provider = new CountingProvider();
            var observable = new AlarmObservable(provider, logger, new ObservableExecution(logger, 50));
            var server = new ServerId("XPCO", "127.0.0.1", 1, Guid.NewGuid());
            var gate = new DeviceOnMap { ServerId = server };
            var lobby = new DeviceOnMap { ServerId = server };
            observable.Subscribe(gate);
            observable.Subscribe(lobby);

            observable.Start();

            // Each wait gives up after five seconds, and && skips the second wait if the first one
            // times out.
            Assert.True(gate.Told.Wait(5000) && lobby.Told.Wait(5000));
            // Disposed before the asserts so that a failing assert cannot leave the observable
            // running.
            observable.Dispose();
            Assert.Empty(gate.Alarms);
            Assert.Empty(lobby.Alarms);
            // Zero asks shows that the empty lists were pushed without the provider's Get being
            // called for this server.
            Assert.Equal(0, provider.Asked);
            Assert.Empty(logger.Errors);
        }
    }
}
