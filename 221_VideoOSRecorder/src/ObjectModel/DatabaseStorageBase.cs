using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    // Ordinary storage and archive storage are a subclass of this one
    internal abstract class DatabaseStorageBase : IDisposable
    {
        #region "Private declarations"

        private Task _databaseTask;
        private volatile StorageState _storageState;
        private volatile StorageState _previousStorageState;
        private volatile StorageMonitorOption _monitorOption;

        /// <summary>
        /// NotSet matches neither True nor False, so the first explicit set always raises
        /// AvailabilityChanged, even to false.
        /// </summary>
        private volatile TristateBool _isAvailable = TristateBool.NotSet;
        private object _storageStateLock = new object();
        #endregion

        public bool IsAvailable
        {
            get
            {
                // NotSet reads as unavailable here, the same as False.
                return _isAvailable == TristateBool.True;
            }
            private set
            {
                // The event is raised only on an actual change; setting the same value twice stays
                // silent.
                if (_isAvailable != (value ? TristateBool.True : TristateBool.False))
                {
                    _isAvailable = value ? TristateBool.True : TristateBool.False;
                    OnAvailabilityChanged(new AvailabilityChangeEventArgs(Id, StorageType, value, IsMounted));
                }
            }
        }

        public bool IsMounted
        {
            get
            {
                return (_storageState != StorageState.ArchiveUnmounted
                    && _storageState != StorageState.InitialArchiveUnmounted);
            }
        }

        public StorageState StorageState
        {
            get
            {
                return _storageState;
            }
        }

        public StorageState PreviousStorageState
        {
            get
            {
                return _previousStorageState;
            }
        }

        /// <summary>
        /// Compare-and-set under a lock: this returns false when the current state is not
        /// expectedState or the move is not allowed. Example: Added to Removing is allowed, Removed
        /// to anything is not.
        /// </summary>
        public bool SetStorageState(StorageState expectedState, StorageState newState)
        {
            bool result = false;
            lock (_storageStateLock)
            {
                // This returns false early and leaves both the current and the previous state as
                // they were.
                if (expectedState != _storageState)
                {
                    // Value in wrong state, probably Stop is happening in the recorder
                    return false;
                }
                switch (_storageState)
                {
                    case StorageState.Initial:
                        result = newState == StorageState.Adding;
                        break;
                    case StorageState.InitialArchiveUnmounted:
                        result = newState == StorageState.ArchiveUnmounted;
                        break;
                    case StorageState.Adding:
                        result = newState == StorageState.Added ||
                            newState == StorageState.Unavailable;
                        // After an unmount, resetting to NotSet makes the next IsAvailable = false
                        // raise an event even though the flag already read false.
                        if (newState == StorageState.Unavailable && _previousStorageState == StorageState.ArchiveUnmounted)
                        {
                            _isAvailable = TristateBool.NotSet;     // To trigger a event when archive is detected as unavailable
                        }
                        break;
                    case StorageState.Added:
                        result = newState == StorageState.Unavailable ||
                          newState == StorageState.ArchiveUnmounting ||
                          newState == StorageState.Removing ||
                          newState == StorageState.Initial;
                        break;
                    case StorageState.Removing:
                        result = newState == StorageState.Removed;
                        break;
                    case StorageState.Removed:
                        result = false;
                        break;
                    case StorageState.Unavailable:
                        result = newState == StorageState.Adding || 
                                 newState == StorageState.ArchiveUnmounting ||
                                 newState == StorageState.Removing;
                        break;
                    case StorageState.ArchiveUnmounting:
                        result = newState == StorageState.ArchiveUnmounted;
                        // Resetting to NotSet here means the move to ArchiveUnmounted still raises
                        // its event even when the storage had already been marked unavailable.
                        if (newState == StorageState.ArchiveUnmounted && _previousStorageState == StorageState.Unavailable)
                        {
                            _isAvailable = TristateBool.NotSet;     // To trigger a event when storage is detected as available
                        }
                        break;
                    case StorageState.ArchiveUnmounted:
                        result = newState == StorageState.Adding ||
                            newState == StorageState.Removing;
                        break;
                    default:
                        break;
                }
                if (result)
                {
                    // The previous state is updated only on a successful move, and the special
                    // cases above depend on it.
                    _previousStorageState = _storageState;
                    _storageState = newState;
                    // Only these three targets set availability: Added makes it true, and
                    // Unavailable or ArchiveUnmounted make it false. Other states keep the last
                    // value.
                    switch (newState)
                    {
                        case StorageState.Added:
                        case StorageState.Unavailable:
                        case StorageState.ArchiveUnmounted:
                            // The setter runs inside the lock, so AvailabilityChanged handlers run
                            // while the lock is held. A handler that calls SetStorageState from
                            // another thread would deadlock.
                            IsAvailable = (newState == StorageState.Added);
                            break;
                    }
                }
            }
            return result;
        }

        public StorageMonitorOption MonitorOption
        {
            get
            {
                return _monitorOption;
            }
            set
            {
                _monitorOption = value;
            }
        }

        public Guid Id { get; private set; }

        public Guid BankId { get; private set; }

        public Guid PreviousBankId { get; set; }

        /// <summary>
        /// Gets the name of the this instance. The name instance is unique for storages connected to devices.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the root path where the storage is configured.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the kind of storage.
        /// </summary>
        public abstract StorageType StorageType { get; }

        /// <summary>
        /// The folder name where data is stored. 
        /// Summing the path and the instance folder name identifies where the storage is physically placed.
        /// </summary>
        public abstract string InstanceFolderName { get; }

        public event EventHandler<AvailabilityChangeEventArgs> AvailabilityChanged;
        protected virtual void OnAvailabilityChanged(AvailabilityChangeEventArgs e)
        {
            AvailabilityChanged?.Invoke(this, e);
        }
        public PerformanceCounterHelper PerformanceCounterUsedBytes { get; private set; }

        public event EventHandler<BankIdChangedEventArgs> BankIdChanged;
        protected virtual void OnBankIdChanged(BankIdChangedEventArgs e)
        {
            BankIdChanged?.Invoke(this, e);
        }

        protected IMediaDb MediaDb { get; private set; }

        protected IDatabase Database { get; private set; }

        protected DatabaseStorageBase(Guid id, string name, string path, Guid bankId, 
            StorageState initialState, StorageMonitorOption monitorOption,
            IMediaDb mediaDb, IDatabase database)
        {
            Name = name ?? throw new ArgumentNullException("name");
            Path = path ?? throw new ArgumentNullException("path");
            this.MediaDb = mediaDb ?? throw new ArgumentNullException("mediaDb");
            this.Database = database ?? throw new ArgumentNullException("database");
            Id = id;
            BankId = bankId;
            _storageState = initialState;
            // The previous state starts as Initial whatever initialState is passed in.
            _previousStorageState = StorageState.Initial;
            MonitorOption = monitorOption;

            // This is created last, after the null checks, so a bad argument throws before any
            // counter instance exists.
            PerformanceCounterUsedBytes = StoragePerformance.CreateUsedBytesCounter(Name, Id);
        }

        // Should be called after all properties are initialized and should be accessed by sub classes
        public void OpenDatabase(bool openInBackground)
        {
            if (openInBackground)
            {
                // Only one background open runs at a time. A call made while one is running is
                // dropped rather than queued.
                if (this._databaseTask == null || _databaseTask.IsCompleted)
                {
                    _databaseTask?.Dispose();
                    _databaseTask = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // DatabaseException thrown in the background is swallowed, so a failed
                            // open leaves no trace in the task. The foreground path below lets it
                            // propagate.
                            Database.AddDatabase(this);
                        }
                        catch (VideoOS.Database.DatabaseException)
                        {
                            return;
                        }
                    }
                    , TaskCreationOptions.LongRunning);
                }
            }
            else
            {
                Database.AddDatabase(this);
            }
        }

        public void RemoveDatabase()
        {
            Database.RemoveDatabase(this);
        }

        /// <summary>
        /// This raises BankIdChanged every time, even when the new bank id equals the old one.
        /// </summary>
        public void ChangePathAndBankId(string path, Guid bankId, Guid previousBankId)
        {
            PreviousBankId = previousBankId;
            Path = path;
            BankId = bankId;
            OnBankIdChanged(new BankIdChangedEventArgs(Id, BankId, PreviousBankId, StorageType));
        }

        public string BuildStoragePath()
        {
            return System.IO.Path.Combine(Path, InstanceFolderName);
        }

        public void ApplyDescription(string description)
        {
            string storagePath = BuildStoragePath();
            MediaDb.ApplyDatabaseDescription(storagePath, description);
        }

        /// <summary>
        /// Get information about the amount of data saved in the database in the specified bank.
        /// </summary>
        /// <param name="useCache">Value indicating wheter to use a cache mechanism or actual calculate current values (slow).</param>
        /// <returns>Number of bytes saved in the bank.</returns>
        public DatabaseDiskUsage DiskUsageInformationBank(bool useCache)
        {
            return DiskUsageInformationBankInternal(useCache, null);
        }

        public DatabaseDiskUsage DiskUsageInformationBank(bool useCache, RawDbChannel channel)
        {
            if (channel == null)
                throw new ArgumentNullException("channel");
            return DiskUsageInformationBankInternal(useCache, channel);
        }

        private DatabaseDiskUsage DiskUsageInformationBankInternal(bool useCache, RawDbChannel channel)
        {
            // Null stands for "no figure available": the storage is unavailable, or MediaDb is
            // stopped or stopping.
            if (!IsAvailable)
                return null;

            if (MediaDb.Stopped)
                return null;

            // This builds the same path as BuildStoragePath.
            string storagePath = System.IO.Path.Combine(Path, InstanceFolderName);
            try
            {
                if (channel != null)
                    return MediaDb.DiskUsageInformationBank(storagePath, BankId, useCache, channel);
                else
                    return MediaDb.DiskUsageInformationBank(storagePath, BankId, useCache);
            }
            catch (DatabaseStoppedException)
            {
                // Ignore, likely stopping the recorder, might be in the middle of this call when MediaDb is closed
                return null;
            }
            catch (VideoOS.Database.DatabaseException)
            {
                throw;
            }
        }

        public void UpdateDiskUsagePerformanceCounter()
        {
            if (!IsAvailable)
                return;

            if (MediaDb.Stopped)
                return;

            try
            {
                // The cached figure is used here so the periodic counter update stays cheap.
                DatabaseDiskUsage diskUsage = DiskUsageInformationBank(true); // Cheap operation

                if (diskUsage != null)
                {
                    // Sizes that do not fit in a long go wrong in this cast instead of throwing,
                    // because the code is unchecked by default.
                    PerformanceCounterUsedBytes.RawValue = (long)diskUsage.UsedSpace;   // This is the actual update of the performance counter
                }
            }
            catch (DatabaseStoppedException)
            {
                // Ignore, likely stopping the recorder, might be in the middle of this call when MediaDb is closed
            }
            catch (VideoOS.Database.DatabaseException)
            {
            }
        }

        #region Dispose pattern
        /// <summary>
        /// This waits for any background open to finish before the task is disposed, so
        /// Database.AddDatabase is not still running against a disposed storage. Open failures are
        /// ignored here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    _databaseTask?.Wait();
                }
                catch (AggregateException)
                {
                }
                _databaseTask?.Dispose();
                _databaseTask = null;

                // Disposing twice calls this again, because the counter has no guard.
                PerformanceCounterUsedBytes.RemoveInstanceAndDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        // Using a tri-state boolean as locking usage on a single boolean type.
        // Use tri-state boolean as we want a managed event triggered on implicit (default)
        // and explicit setting.
        // I.e. use True/False/'Not Set' initial state instead of using True/False boolean.
        private enum TristateBool
        {
            False,
            True,
            NotSet
        }
    }
}
