using System;
using System.Threading;
using C5;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.Cache
{
    /// <summary>
    /// Represents a C5 datastructure with a CacheEntry for each time interval we have downladed so far for one specific ISequenceSource.
    /// CacheEntries must no be overlapping.
    /// </summary>
    internal class SourceCache : SortedArray<CacheEntry>, IDisposable
    {
        /// <summary>
        /// NoRecursion makes re-entering the lock on the same thread throw LockRecursionException,
        /// so callers must not nest these handles.
        /// </summary>
        private ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        private DateTime _outOfUseTime = DateTime.MaxValue;

        #region Properties
        /// <summary>
        /// Gets or sets the time when source cache went Out of Use.
        /// </summary>
        /// <value>
        /// The out of use time.
        /// </value>
        public DateTime OutOfUseTime
        {
            get { return _outOfUseTime;  }
            set { _outOfUseTime = value; }
        }

        #endregion

        public SourceCache() : base(MemoryType.Normal)
        {
        }

        #region WithLock functions

        /// <summary>
        /// Keeps a read lock active while the C# using block
        /// </summary>
        public IDisposable AcquireReaderLock()
        {
            return new ReaderLockHandle(_lock);
        }

        /// <summary>
        /// Keeps a write lock while the C# using block
        /// </summary>
        public IDisposable AcquireWriterLock()
        {
            return new WriterLockHandle(_lock);
        }

        /// <summary>
        /// Keeps a exclusive read access while the C# using block
        /// </summary>
        public IDisposable AcquireUpgradeableReadLock()
        {
            return new UpgradeableReadLockHandle(_lock);
        }

        /// <summary>
        /// A property that returns whether the SourceCache is not thread safe (for debugging)
        /// </summary>
        public bool AnyLockActivityExists => _lock.CurrentReadCount + _lock.WaitingReadCount + _lock.WaitingUpgradeCount +
                                             _lock.WaitingWriteCount != 0;

        private class ReaderLockHandle : IDisposable
        {
            private ReaderWriterLockSlim _lock;

            public ReaderLockHandle(ReaderWriterLockSlim theLock)
            {
                _lock = theLock;
                _lock.EnterReadLock();
            }

            public void Dispose()
            {
                // These classes have no finalizer, so the suppress call has no effect on cleanup.
                GC.SuppressFinalize(this);
                _lock.ExitReadLock();
            }
        }

        private class WriterLockHandle : IDisposable
        {
            private ReaderWriterLockSlim _lock;

            public WriterLockHandle(ReaderWriterLockSlim theLock)
            {
                _lock = theLock;
                _lock.EnterWriteLock();
            }

            public void Dispose()
            {
                GC.SuppressFinalize(this);
                _lock.ExitWriteLock();
            }
        }

        private class UpgradeableReadLockHandle : IDisposable
        {
            private ReaderWriterLockSlim _lock;

            public UpgradeableReadLockHandle(ReaderWriterLockSlim theLock)
            {
                _lock = theLock;
                _lock.EnterUpgradeableReadLock();
            }

            public void Dispose()
            {
                GC.SuppressFinalize(this);
                _lock.ExitUpgradeableReadLock();
            }
        }
        #endregion

        /// <summary>
        /// For IDisposable
        /// </summary>
        public void Dispose()
        {
            // Clearing runs before the lock is disposed and takes no lock itself. After Dispose,
            // any Acquire call fails because the lock is null.
            this.Clear();
            if (_lock != null)
            {
                _lock.Dispose();
                _lock = null;
            }
        }
    }
}
