using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Keeps a list of storages and retries opening the ones that have not been tried yet or are
    /// offline. The retry runs on a background thread that wakes every _threadSleep or when
    /// signalled. Storages are matched by path and folder name, compared case-insensitively, not by
    /// id.
    /// </summary>
    internal class StorageMonitor : IDisposable
    {
        /// <summary>
        /// Store various information about a storage.
        /// </summary>
        public class StorageInfo
        {
            /// <summary>
            /// Whether the storage is archive or recording.
            /// </summary>
            public VideoOS.Recorder.ObjectModel.StorageType Type { get; set; }
            public Guid Id { get; set; }
            // AddDatabase parameters
            public string Path { get; set; }
            public string FolderName { get; set; }
            public BankMonitorOption MonitorOptions { get; set; }
            public bool OpenAttempted { get; set; }
            public bool IsOnline { get; set; }
            public string LastError { get; set; }
            public bool Removed { get; set; }
        }
        /// <summary>
        /// Initialize some private fields.
        /// </summary>
        /// <param name="mediaDb"></param>
        /// <param name="threadSleep"></param>
        public StorageMonitor(IMediaDb mediaDb, TimeSpan threadSleep)
        {
            _mediaDb = mediaDb;
            _threadSleep = threadSleep;
        }

        /// <summary>
        /// Start the thread
        /// </summary>
        public void Start()
        {
            _monitorThread = new Thread(MonitorThreadFunction);
            _monitorThread.IsBackground = true;

            _monitorThread.Name = "StorageMonitorThread";
            _monitorThread.Start();
        }

        /// <summary>
        /// Tries to open all storages in _storagesMonitored that are offline or have not been attempted.
        /// </summary>
        private void MonitorThreadFunction()
        {
            do
            {
                // Returns on a signal or on timeout, so a pass runs at least once per
                // _threadSleep. The event is auto-reset, so several Set calls before the wait
                // still wake the thread only once.
                _monitorEvent.WaitOne(_threadSleep);
                // Checked right after waking, so the Set from Stop ends the loop without another
                // open pass.
                if (_isClosing)
                {
                    return;
                }
                TryOpenStorages();
            } while (!_isClosing);
        }

        /// <summary>
        /// Close the thread and wait a reasonable amount of time for it to stop.
        /// </summary>
        public void Stop()
        {
            // The flag is set before the wake-up so the thread sees it as soon as it wakes.
            _isClosing = true;
            WakeupMonitorThread();
            // The Join can time out. The thread is a background thread, so if it is still running
            // it will not keep the process alive.
            _monitorThread.Join(TimeSpan.FromMinutes(1));   // give it at most 1 minute
        }

        /// <summary>
        /// Wakes the thread if it is sleeping
        /// </summary>
        public void WakeupMonitorThread()
        {
            _monitorEvent.Set();
        }

        /// <summary>
        /// Adds a storage to be opened in the background; returns false if the storage is already monitored
        /// </summary>
        /// <param name="storageType"></param>
        /// <param name="storageId"></param>
        /// <param name="storagePath"></param>
        /// <param name="folderName"></param>
        /// <param name="monitorOptions"></param>
        /// <returns></returns>
        public bool AddInBackground(VideoOS.Recorder.ObjectModel.StorageType storageType, Guid storageId, string storagePath, string folderName, BankMonitorOption monitorOptions)
        {
            // A storage with the same path and folder but a different id still counts as already
            // monitored.
            if (FindStorage(storagePath, folderName) != null)
            {
                return false;
            }
            AddMonitoredStorage(storageType, storageId, storagePath, folderName, monitorOptions, false, false);
            WakeupMonitorThread();
            return true;
        }

        /// <summary>
        /// Add a storage to the _storagesMonitored list
        /// </summary>
        /// <param name="storageType"></param>
        /// <param name="storageId"></param>
        /// <param name="storagePath"></param>
        /// <param name="storageFolderName"></param>
        /// <param name="monitorOptions"></param>
        /// <param name="openAttempted"></param>
        /// <param name="isOnline"></param>
        internal StorageInfo AddMonitoredStorage(VideoOS.Recorder.ObjectModel.StorageType storageType, Guid storageId, string storagePath, string storageFolderName, BankMonitorOption monitorOptions, bool openAttempted, bool isOnline)
        {
            StorageInfo newStorageInfo = new StorageInfo()
            {
                Type = storageType,
                Id = storageId,
                Path = storagePath,
                FolderName = storageFolderName,
                MonitorOptions = monitorOptions,
                OpenAttempted = openAttempted,
                IsOnline = isOnline,
                LastError = ""
            };
            lock (_locker)
            {
                _storagesMonitored.Add(newStorageInfo);
                return newStorageInfo;
            }
        }

        /// <summary>
        /// Returns true if the storage's path and folder name matches the parameters
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="storagePath"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        internal static bool PathAndFolderMatching(StorageInfo storage, string storagePath, string folderName)
        {
            // Path and FolderName must not be null, because Equals is called on them.
            return storage.Path.Equals(storagePath, StringComparison.OrdinalIgnoreCase) && storage.FolderName.Equals(folderName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Removes a monitored storage
        /// </summary>
        /// <param name="storagePath"></param>
        /// <param name="folderName"></param>
        internal bool RemoveMonitoredStorage(string storagePath, string folderName)
        {
            lock (_locker)
            {
                // Copy the result to a new list, in order to remove them while traversing them.
                var toRemove = _storagesMonitored.Where(s => PathAndFolderMatching(s, storagePath, folderName)).ToList();
                if (!toRemove.Any())
                {
                    return false;
                }
                foreach (var storage in toRemove)
                {
                    // Takes the storage lock so it cannot be removed while TryOpenStorage is
                    // inside AddDatabase for it. Lock order here is _locker, then storage.
                    lock (storage)
                    {
                        _storagesMonitored.Remove(storage);
                        // A copy taken earlier by GetStoragesToTry can still hold this object. The
                        // flag tells TryOpenStorage to skip it.
                        storage.Removed = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a list of storage objects which have not yet been attempted or failed to initialize
        /// </summary>
        /// <returns></returns>
        public List<StorageInfo> GetStoragesToTry()
        {
            lock (_locker)
            {
                // Returns a copy, so the monitor thread can loop over it without holding _locker
                // while storages are opened.
                return _storagesMonitored.Where(stor => (!stor.OpenAttempted) || (!stor.IsOnline)).ToList();
            }
        }

        ///<summary>
        /// Iterate over the _storagesMonitored list and tries to open each, unless _isClosing.
        ///</summary>
        internal void TryOpenStorages()
        {
            var storagesToAttempt = GetStoragesToTry();
            foreach (StorageInfo storage in storagesToAttempt)
            {
                TryOpenStorage(storage);
                // Stop is checked after each storage so a long list does not hold up shutdown for
                // the whole pass.
                if (_isClosing)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A successful add changes no flags on the StorageInfo here. An AddDatabaseException stops
        /// monitoring the storage. A DatabaseException leaves it to be retried on the next pass.
        /// </summary>
        internal void TryOpenStorage(StorageInfo storage)
        {
            try
            {
                lock (storage)
                {
                    // Skips a storage removed after the snapshot was taken, so a removed storage
                    // is never re-added.
                    if (!storage.Removed)
                    {
                        _mediaDb.AddDatabase(storage.Type, storage.Id, storage.Path, storage.FolderName, false);
                    }
                }
            }
            catch (AddDatabaseException)
            {
                // This runs after the storage lock has been released, so _locker is never taken
                // while the storage lock is held.
                RemoveMonitoredStorage(storage.Path, storage.FolderName);
                return;
            }
            catch (VideoOS.Database.DatabaseException)
            {
                // Treated as a temporary error. Try to connect again later.
                return;
            }
        }

        /// <summary>
        /// Get the storages which are monitored.
        /// </summary>
        public IEnumerable<StorageInfo> StoragesMonitored { get { return _storagesMonitored; } }

        /// <summary>
        /// Compares by folderName/path to find the monitored storage matching the parameters.
        /// </summary>
        /// <param name="storagePath"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        internal StorageInfo FindStorage(string storagePath, string folderName)
        {
            lock (_locker)
            {
                foreach (var storage in _storagesMonitored)
                {
                    if (PathAndFolderMatching(storage, storagePath, folderName))
                    {
                        return storage;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This storage was initialized by API. Therefore we may update the states.
        /// </summary>
        internal void AddDatabaseSucceeded(VideoOS.Recorder.ObjectModel.StorageType storageType, Guid storageId, string storagePath, string folderName, BankMonitorOption monitorOption)
        {
            // With Never the storage is not kept in the list, whether it succeeded or failed.
            if (monitorOption == BankMonitorOption.Never)
            {
                RemoveMonitoredStorage(storagePath, folderName);
                return;
            }
            var matchingStorage = FindStorage(storagePath, folderName);
            if (matchingStorage == null)
            {
                // Tracked as opened and online, so GetStoragesToTry leaves it out until it goes
                // offline.
                AddMonitoredStorage(storageType, storageId, storagePath, folderName, monitorOption, openAttempted: true, isOnline: true);
            }
            else
            {
                matchingStorage.OpenAttempted = true;
                matchingStorage.IsOnline = true;
                matchingStorage.LastError = "";
            }
        }

        /// <summary>
        /// This storage was initialized by API. Therefore we may update the states.
        /// </summary>
        internal void AddDatabaseFailed(VideoOS.Recorder.ObjectModel.StorageType storageType, Guid storageId, string storagePath, string folderName, BankMonitorOption monitorOption, string errorMessage)
        {
            if (monitorOption == BankMonitorOption.Never)
            {
                RemoveMonitoredStorage(storagePath, folderName);
                return;
            }
            var matchingStorage = FindStorage(storagePath, folderName);
            if (matchingStorage == null)
            {
                // With IfBankAdded, a failed storage is kept only if it was already monitored
                // before.
                if (monitorOption == BankMonitorOption.IfBankAdded)
                {
                    // Cannot be monitored; so do not add it since it was added with BankMonitorOption.IfBankAdded
                    return;
                }
                else
                {
                    // Tracked as attempted but offline, so the next pass retries it.
                    matchingStorage = AddMonitoredStorage(storageType, storageId, storagePath, folderName, monitorOption, openAttempted: true, isOnline: false);
                    matchingStorage.LastError = errorMessage;
                }
            }
            else
            {
                if ((!matchingStorage.OpenAttempted) && (monitorOption == BankMonitorOption.IfBankAdded))
                {
                    // Was just added being monitored with IfBankAdded; it has not failed yet, so remove it. 
                    RemoveMonitoredStorage(storagePath, folderName);
                    return;
                }

                matchingStorage.OpenAttempted = true;
                matchingStorage.IsOnline = false;
                matchingStorage.LastError = errorMessage;
            }
        }

        private void StorageNotAvailable(StorageInfo storage)
        {
            // A storage marked Never is dropped when it goes offline, not retried. Other storages
            // are only marked offline, and a later pass picks them up again.
            if (storage.MonitorOptions == BankMonitorOption.Never)
            {
                RemoveMonitoredStorage(storage.Path, storage.FolderName);
                return;
            }
            storage.IsOnline = false;
        }


        internal void StorageWentOffline(string bankPath)
        {
            // Splits the bank path into the storage path and folder name used as the key. For
            // example "D:\Media\Bank1" gives "D:\Media" and "Bank1".
            string storagePath = Path.GetDirectoryName(bankPath);
            string folderName = Path.GetFileName(bankPath);
            var storage = FindStorage(storagePath, folderName);
            // An unknown bank going offline is ignored.
            if (storage == null)
            {
                return;
            }
            StorageNotAvailable(storage);

        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The field is set to null, so calling Dispose again does nothing. The event is
            // disposed without stopping the thread, so call Stop first.
            if (_monitorEvent != null)
            {
                _monitorEvent.Dispose();
                _monitorEvent = null;
            }
        }

        private IMediaDb _mediaDb;
        private object _locker = new object();

        private List<StorageInfo> _storagesMonitored = new List<StorageInfo>();

        /// <summary>
        /// Wakes the monitor thread, e.g. when a storage is added or the monitor is stopped.
        /// </summary>
        private AutoResetEvent _monitorEvent = new AutoResetEvent(false);
        private Thread _monitorThread;

        private volatile bool _isClosing;

        private TimeSpan _threadSleep;
    }

    /// <summary>
    /// Never means do not monitor. IfBankAdded keeps a failed storage only if it was already in the
    /// list.
    /// </summary>
    public enum BankMonitorOption
    {
        Never, Always, IfBankAdded
    }
}
