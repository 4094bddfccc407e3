/*
 * Publishes whether each archive and recording storage is available as 1 or 0 in a performance
 * counter kept per storage. Disk-available events go to TriggeredOnEvent and disk-unavailable
 * events to TriggeredOffEvent. Each handler reads the storage id and name from the event metadata
 * and sets that storage's counter. The constructor also seeds every configured storage by checking
 * whether its path is among the media database's available paths. Both paths write through
 * ReadStoragePerformanceCounterAndSetValue into one concurrent dictionary, which Dispose empties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using VideoOS.Common.Integration.Definition;
using VideoOS.Rules.Interfaces;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder
{
    internal sealed class StorageStateManager : IDisposable
    {
        private ConfigurationDatasetHolder _configurations;
        private IMediaDb _mediaDatabase;

        private IDisposable _subscriptionTriggerOnEvent;
        private IDisposable _subscriptionTriggerOffEvent;

        /// <summary>
        /// One counter per storage id, shared by the event handlers and the initial seeding.
        /// </summary>
        private ConcurrentDictionary<Guid, PerformanceCounterHelper> _statesPerformanceCounters;

        internal StorageStateManager(ConfigurationDatasetHolder configurations, IMediaDb mediaDb, IObservable<System.Reactive.EventPattern<TriggerEventEventArgs>> triggeredEvent)
        {
            _statesPerformanceCounters = new ConcurrentDictionary<Guid, PerformanceCounterHelper>();
            _mediaDatabase = mediaDb;
            _configurations = configurations;
            // Both subscriptions share one task pool queue, so on and off events for one storage
            // are handled in the order they arrive.
            IObservable<System.Reactive.EventPattern<TriggerEventEventArgs>> observedEvents = triggeredEvent
                .ObserveOn(TaskPoolScheduler.Default)
                .Publish()
                .RefCount();
            _subscriptionTriggerOnEvent = observedEvents
                .Where(e =>
                e.EventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ArchiveDiskAvailable
                || e.EventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.DatabaseDiskAvailable)
                .Subscribe(e => TriggeredOnEvent(e.EventArgs));
            _subscriptionTriggerOffEvent = observedEvents
                .Where(e =>
                e.EventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable
                || e.EventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable)
                .Subscribe(e => TriggeredOffEvent(e.EventArgs));

            // Runs synchronously in the constructor once both subscriptions exist.
            UpdateInitStates();
        }

        private void TriggeredOnEvent(TriggerEventEventArgs triggerEventEventArgs)
        {
            if (triggerEventEventArgs == null)
            {
                throw new ArgumentNullException(nameof(triggerEventEventArgs));
            }

            // Events whose metadata lack a bank id or a non-empty bank name are ignored.
            bool ok = ReadEventMetadata(triggerEventEventArgs.TriggerEvent.MetaData, out string name, out Guid id);
            if (ok)
            {
                // Only ArchiveDiskAvailable selects an archive counter, and DatabaseDiskAvailable
                // selects a database one; this handler always writes 1.
                ReadStoragePerformanceCounterAndSetValue(id, name, triggerEventEventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ArchiveDiskAvailable, 1);
            }
        }

        private void TriggeredOffEvent(TriggerEventEventArgs triggerEventEventArgs)
        {
            if (triggerEventEventArgs == null)
            {
                throw new ArgumentNullException(nameof(triggerEventEventArgs));
            }

            bool ok = ReadEventMetadata(triggerEventEventArgs.TriggerEvent.MetaData, out string name, out Guid id);
            if (ok)
            {
                // Mirrors the on handler: ArchiveDiskUnavailable selects an archive counter,
                // DatabaseDiskUnavailable a database one, and the value written is 0.
                ReadStoragePerformanceCounterAndSetValue(id, name, triggerEventEventArgs.TriggerEvent.EventTypeId == BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable, 0);
            }
        }

        private void ReadStoragePerformanceCounterAndSetValue(Guid id, string name, bool isArchive, int value)
        {
            // isArchive and name matter only when the counter for an id is first created; after
            // that, only the counter's value changes.
            PerformanceCounterHelper counter = _statesPerformanceCounters.GetOrAdd(id, storageId => isArchive ? ArchiveStoragePerformance.CreateArchiveAvailableCounter(name, id) : DatabaseStoragePerformance.CreateDatabaseAvailableCounter(name, id));

            counter.RawValue = (long)value;
        }

        private void UpdateInitStates()
        {
            Guid[] archiveIDs = _configurations.GetAllArchiveStorageIds();
            Guid[] recordingIDs = _configurations.GetAllRecordingStorageIds();
            List<string> available = new List<string>(_mediaDatabase.GetAvailableStoragePaths());

            UpdateStorageStates(archiveIDs, available, true);
            UpdateStorageStates(recordingIDs, available, false);
        }

        private void UpdateStorageStates(Guid[] storageIds, List<string> available, bool isArchive)
        {
            foreach (Guid id in storageIds)
            {
                string name;
                string path;

                if (isArchive)
                {
                    // An id with no configuration falls back to the None info, whose Name and Path
                    // are used as they are, and still gets a counter.
                    ArchiveStorageConfigurationInfo archiveStorage = _configurations.QueryArchiveStorageConfigurationInfo(id) ?? ArchiveStorageConfigurationInfo.None;
                    name = archiveStorage.Name;
                    path = archiveStorage.Path;
                }
                else
                {
                    RecordingStorageConfigurationInfo recordingStorage = _configurations.QueryRecordingStorageConfigurationInfo(id) ?? RecordingStorageConfigurationInfo.None;
                    name = recordingStorage.Name;
                    path = recordingStorage.Path;
                }

                // Exact string match against the database's available paths: a storage whose path
                // is in that list gets 1, and any other gets 0.
                int value = available.Contains(path) ? 1 : 0;
                ReadStoragePerformanceCounterAndSetValue(id, name, isArchive, value);
            }
        }

        private static bool ReadEventMetadata(EventMetaDataCollection eventMetaDataCollection, out string name, out Guid id)
        {
            name = null;
            id = Guid.Empty;
            // Every entry is scanned, so if a key repeats, its last value wins.
            foreach (var keyValue in eventMetaDataCollection)
            {
                if (keyValue.Key.Equals(KnownMetaDataNames.BankId))
                {
                    // The Guid constructor throws if the value is not a valid GUID string.
                    id = new Guid(keyValue.Value.Value);
                }

                else if (keyValue.Key.Equals(KnownMetaDataNames.BankName))
                {
                    name = keyValue.Value.Value;
                }
            }

            return id != Guid.Empty && !string.IsNullOrEmpty(name);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each counter instance is removed and disposed before the event subscriptions
                // end.
                foreach (var item in _statesPerformanceCounters)
                {
                    if (_statesPerformanceCounters.TryRemove(item.Key, out var pc))
                    {
                        pc.RemoveInstanceAndDispose();
                    }
                }

                _subscriptionTriggerOnEvent?.Dispose();
                _subscriptionTriggerOffEvent?.Dispose();
            }
        }
    }

}
