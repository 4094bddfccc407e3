/*
 * Collects alarms for the current alarm observers and sends each observer the alarms of its own
 * device. A query pass copies the observer list under the base class lock. It then fetches alarms
 * in parallel, one task per server the user may read, and groups them by device, keeping one alarm
 * per name. Next it fills in each alarm's definition id and related devices with one lookup per
 * server and alarm name. Last, it sends each observer its list, skipping observers that were
 * removed during the pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.QuadaRo;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    public class AlarmObservable : Observable<IEnumerable<AlarmViewModel>>
    {
        /// <summary>
        /// Shared empty list sent to observers whose device has no alarms.
        /// </summary>
        private static readonly List<AlarmViewModel> NoAlarms =
            new List<AlarmViewModel>();

        private readonly IAlarmProvider _alarmRetriever;

        /// <summary>
        /// Groups alarms by server and definition name, so the definition lookups run once per pair
        /// instead of once per alarm; names are compared ordinally, so case matters.
        /// </summary>
        private struct AlarmDefinitionKey : IEquatable<AlarmDefinitionKey>
        {
            public AlarmDefinitionKey(ServerId serverId, string name)
            {
                ServerId = serverId;
                Name = name;
            }

            public ServerId ServerId { get; }
            public string Name { get; }

            public bool Equals(AlarmDefinitionKey other)
            {
                return Equals(ServerId, other.ServerId) && string.Equals(Name, other.Name, StringComparison.Ordinal);
            }

            public override bool Equals(object obj)
            {
                if (obj is AlarmDefinitionKey)
                {
                    var key = (AlarmDefinitionKey)obj;
                    return this.Equals(key);
                }

                return false;
            }

            public override int GetHashCode()
            {
                // Combines both parts by multiplying and XOR-ing; a null server or name counts as
                // 0.
                return ((ServerId?.GetHashCode() ?? 0) * 397) ^ (Name?.GetHashCode() ?? 0);
            }
        }

        public AlarmObservable(
            IAlarmProvider alarmRetriever,
            ILogger logger,
            [NotNull] IObservableExecution observableExecution)
            : base(logger, observableExecution)
        {
            _alarmRetriever = alarmRetriever;
        }

        /// <summary>
        /// If the alarm provider is disposable, it is disposed along with this observable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                (_alarmRetriever as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// A failure for one observer is logged and does not stop delivery to the rest.
        /// </summary>
        protected override void ExecuteQueryTask()
        {
            var alarmObservers = GetAlarmObservers();
            var alarms = GetAlarms(alarmObservers).ToList();
            var alarmsPerDevice = GroupAlarmsByObservedDevice(alarmObservers, alarms);

            // Resolution changes the alarm objects inside the grouped lists in place, so it has to
            // finish before those lists reach observers.
            ResolveAlarmDefinitions(alarmsPerDevice.Values);

            foreach (var alarmObserver in alarmObservers)
            {
                try
                {
                    // An observer whose device has no alarms still receives a list, the shared
                    // empty one.
                    if (!alarmsPerDevice.TryGetValue(alarmObserver.DeviceId, out var filteredAlarms))
                    {
                        filteredAlarms = NoAlarms;
                    }

                    // The observer list is a copy taken earlier; checking again under the lock
                    // skips observers removed since then.
                    if (AlarmObserverExists(alarmObserver))
                    {
                        alarmObserver.OnNext(filteredAlarms);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Failure retrieving alarms for devices: {ExceptionMessage}. Exception: {Exception} ", e.Message, e);
                }
            }
        }

        private static Dictionary<Guid, List<AlarmViewModel>> GroupAlarmsByObservedDevice(
            IEnumerable<IAlarmObserver> observers, IEnumerable<AlarmViewModel> alarms)
        {
            // Alarms for devices that no observer watches are dropped here.
            var observedDevices = new HashSet<Guid>(observers.Select(o => o.DeviceId));
            var filtered = alarms
                .Where(a => observedDevices.Contains(a.DeviceId))
                .GroupBy(a => a.DeviceId);

            // Within one device, only the first alarm of each Name is kept; for example, alarms
            // named A, A, B yield two entries, the first A and the B.
            return filtered.ToDictionary(
                g => g.Key,
                g => g.GroupBy(a => a.Name).Select(a => a.First()).ToList());
        }

        /// <summary>
        /// In environments with many alarms, it is faster to get all related devices to all alarms by a single query that retrieves
        /// each alarm definition plus its related devices. Alarms are grouped by their definition, meaning that the same related devices
        /// are added to all alarms for a device.
        /// </summary>
        private void ResolveAlarmDefinitions(IEnumerable<List<AlarmViewModel>> alarmsPerDevice)
        {
            var alarmDefinitionKeys = alarmsPerDevice.SelectMany(a => a).GroupBy(a => new AlarmDefinitionKey(a.ServerId, a.Name));

            foreach (var definitionsPerServerId in alarmDefinitionKeys)
            {
                var alarmsOfDefinition = definitionsPerServerId.ToList();
                // Related devices are set to empty first, so if the lookup below throws, these
                // alarms end up with an empty set.
                foreach (var alarm in alarmsOfDefinition)
                {
                    alarm.RelatedDevices = Enumerable.Empty<Guid>();
                }

                try
                {
                    var serverId = definitionsPerServerId.Key.ServerId;
                    var alarmDefName = definitionsPerServerId.Key.Name;
                    var alarmId = _alarmRetriever.GetAlarmDefinitionIdentifier(serverId, alarmDefName);
                    var relatedDevices = _alarmRetriever.GetAlarmRelatedDevices(serverId, alarmDefName).ToList();

                    // Every alarm with this server and name gets the same definition id and the
                    // same relatedDevices list instance.
                    foreach (var alarmViewModel in alarmsOfDefinition)
                    {
                        alarmViewModel.AlarmId = alarmId;
                        alarmViewModel.RelatedDevices = relatedDevices;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(
                        "Failure retrieving alarm definition: {ExceptionMessage}. Exception: {Exception} ",
                        e.Message,
                        e);
                }
            }
        }

        private bool AlarmObserverExists(IAlarmObserver alarmObserver)
        {
            bool contains;
            lock (LockObserverCollectionObject)
            {
                contains = Observers.Contains(alarmObserver);
            }

            return contains;
        }

        private IEnumerable<AlarmViewModel> GetAlarms(IEnumerable<IAlarmObserver> alarmObservers)
        {
            // Each server gets one provider call with its distinct device ids; servers that fail
            // AlarmPermissions.ReadPermissions are not queried at all.
            var serverList = alarmObservers.GroupBy(x => x.ServerId).ToList();

            var alarmsFromAllServer = serverList.Where(s => AlarmPermissions.ReadPermissions(s.Key)).Select(
                server =>
                {
                    var deviceIds = server.Select(o => o.DeviceId).Distinct().ToList();

                    return Task.Factory.StartNew(() =>
                    {
                        // If cancellation is already requested when a task runs, it returns no
                        // alarms instead of querying.
                        if (!CancellationToken.IsCancellationRequested)
                        {
                            return _alarmRetriever.Get(server.Key, deviceIds);
                        }

                        return Enumerable.Empty<AlarmViewModel>();

                    }, CancellationToken);
                })
                .ToArray();

            Task[] tasks = alarmsFromAllServer;
            // Blocks until every per-server query ends; if any task faults, WaitAll throws and the
            // exception leaves this method.
            Task.WaitAll(tasks);

            return alarmsFromAllServer.SelectMany(t => t.Result);
        }

        private List<IAlarmObserver> GetAlarmObservers()
        {
            List<IAlarmObserver> observers;
            lock (LockObserverCollectionObject)
            {
                // Observers that do not implement IAlarmObserver are left out, and the copy lets
                // the rest of the pass run without holding the lock.
                observers = Observers.OfType<IAlarmObserver>().ToList();
            }

            return observers;
        }
    }
}
