/*
 * Polls the count of detected devices every five seconds on a background loop and reports changed
 * counts to one subscriber on a given scheduler. Subscribe records which recording server to
 * watch, with Guid.Empty meaning all, builds an Rx pipeline over Add events of a private
 * collection, and starts the loop. Each poll refreshes through
 * DetectedDeviceInformationConcurrentObjects, counts the matching devices and, when the count
 * differs, replaces the collection entry, which raises the Add that reaches the subscriber. Stop
 * and the loop share _pollLock and a generation counter so an old loop cannot publish after
 * stopping. Only the first Subscribe takes effect until Unsubscribe.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// One reported count together with the recording server id it belongs to; Guid.Empty stands
    /// for all servers.
    /// </summary>
    public class DetectedDevicesStatistics
    {
        public DetectedDevicesStatistics(Guid recordingServerId, int countDevices)
        {
            RecordingServerId = recordingServerId;
            CountDevices = countDevices;
        }

        public int CountDevices { get; set; }
        public Guid RecordingServerId { get; set; }
    }

    public class DetectedDevicesManager : IDisposable
    {
        /// <summary>
        /// Holds at most one entry, for the watched server id; its Add events are the only source
        /// of notifications.
        /// </summary>
        private readonly ObservableCollection<DetectedDevicesStatistics> _observableDevicesCollection;
        private IDisposable _subscribtion;
        private Guid _watchedRecordingServerId;
        private Boolean _running;
        private IScheduler _dispatcher;
        private Boolean _disposed;
        private readonly object _pollLock = new object();
        /// <summary>
        /// Each Stop increments it; a loop keeps the value it started with and exits once they
        /// differ. Volatile because the loop also reads it outside the lock.
        /// </summary>
        private volatile int _loopGeneration;
        private DetectedDeviceInformationConcurrentObjects _detectedDeviceInformationConcurrentObjects;

        public DetectedDevicesManager(ServerConnection serverConnection, IScheduler dispatcher)
        {
            // This form creates a VmoClient that the helper owns and disposes along with this
            // manager.
            _detectedDeviceInformationConcurrentObjects = new DetectedDeviceInformationConcurrentObjects(new VmoClient(serverConnection));
            _observableDevicesCollection = new ObservableCollection<DetectedDevicesStatistics>();
            _dispatcher = dispatcher;
        }

        public DetectedDevicesManager(ManagementServer managementServer, IScheduler dispatcher)
        {
            _detectedDeviceInformationConcurrentObjects = new DetectedDeviceInformationConcurrentObjects(managementServer);
            _observableDevicesCollection = new ObservableCollection<DetectedDevicesStatistics>();
            _dispatcher = dispatcher;
        }

        public void SubscribeForAll(Func<DetectedDevicesStatistics, bool> action)
        {
            Subscribe(Guid.Empty, action);
        }

        /// <summary>
        /// Ignored while a subscription exists, even for a different server id; the bool returned
        /// by action is not used.
        /// </summary>
        public void Subscribe(Guid recordingServerId, Func<DetectedDevicesStatistics, bool> action)
        {
            if (_subscribtion is null)
            {
                _watchedRecordingServerId = recordingServerId;
                // Only Add events pass, each added item is emitted on its own, and items for other
                // servers are filtered out unless every server is watched; Clear and Remove raise
                // no notification.
                IObservable<DetectedDevicesStatistics> observable =
                    Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(
                        ev => new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ev.Invoke),
                        ev => _observableDevicesCollection.CollectionChanged += ev,
                        ev => _observableDevicesCollection.CollectionChanged -= ev)
                .Where(s => s.EventArgs.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                .SelectMany(s => s.EventArgs.NewItems.Cast<DetectedDevicesStatistics>().ToObservable(), (s, st) => new { s, st })
                .Where(a => recordingServerId.Equals(Guid.Empty) || a.st.RecordingServerId.Equals(recordingServerId))
                .Select(a => a.st);

                // Delivers each count through the scheduler given to the constructor rather than
                // on the polling thread.
                _subscribtion = observable.ObserveOn(_dispatcher).Subscribe(new Action<DetectedDevicesStatistics>(statistics =>
                {
                    action(statistics);
                }));

                StartTask();
            }
        }

        public void Unsubscribe()
        {
            // Stopping ends the loop and clears the counts; a poll already in progress adds
            // nothing after this.
            Stop();

            if (_subscribtion != null)
            {
                _subscribtion.Dispose();
                _subscribtion = null;
            }
        }

        /// <summary>
        /// Task.Run returns when Start reaches its first await, so the first poll runs off the
        /// caller's thread.
        /// </summary>
        private async void StartTask()
        {
            await Task.Run(() =>
            {
                Start();
            });
        }

        private async void Start()
        {
            // A loop that is already running is kept instead of starting a second one.
            if (_running)
            {
                return;
            }
            _running = true;
            var generation = _loopGeneration;
            while (_running && generation == _loopGeneration)
            {
                try
                {
                    // Refreshes on every poll; null means the produced items get no error
                    // callback.
                    var detectedDevices = _detectedDeviceInformationConcurrentObjects.GetDetectedDeviceInfoAndRefresh(null, true);

                    lock (_pollLock)
                    {
                        // Stop may have run during the refresh; without this check a stale count
                        // would be added after the collection was cleared.
                        if (generation != _loopGeneration)
                        {
                            break;
                        }

                        if (_watchedRecordingServerId.Equals(Guid.Empty))
                        {
                            UpdateObservableCollection(detectedDevices.Count);
                        }
                        else
                        {
                            var count = detectedDevices.Count(d => d.RecordingServerId.Equals(_watchedRecordingServerId));

                            UpdateObservableCollection(count);
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed refresh is retried on the next poll.
                }
                // The exit check runs after this wait, so a stopped loop can take up to five
                // seconds to end.
                await Task.Delay(5000);
            }
        }

        private void Stop()
        {
            lock (_pollLock)
            {
                _running = false;
                _loopGeneration++;
                // Clear raises a Reset, which the pipeline filters out, so subscribers are not
                // told the count went away.
                _observableDevicesCollection.Clear();
            }
        }

        /// <summary>
        /// The first poll always adds an entry, even for zero. Example: stored 4, poll gives 4,
        /// nothing happens; poll gives 6, the entry is swapped and the subscriber receives 6.
        /// </summary>
        private void UpdateObservableCollection(int count)
        {
            var observableDeviceCount = _observableDevicesCollection.FirstOrDefault(i => i.RecordingServerId.Equals(_watchedRecordingServerId));
            if (observableDeviceCount == null)
            {
                _observableDevicesCollection.Add(new DetectedDevicesStatistics(_watchedRecordingServerId, count));
            }
            else
            {
                if (observableDeviceCount.CountDevices != count)
                {
                    // Removes and re-adds instead of changing CountDevices in place, because only
                    // an Add reaches the subscriber.
                    _observableDevicesCollection.Remove(observableDeviceCount);
                    _observableDevicesCollection.Add(new DetectedDevicesStatistics(_watchedRecordingServerId, count));
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops polling and ends the subscription before releasing the helper; a second call does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                Unsubscribe();
                if (_detectedDeviceInformationConcurrentObjects != null)
                {
                    _detectedDeviceInformationConcurrentObjects.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
