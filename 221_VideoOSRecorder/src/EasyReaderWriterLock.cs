using System;
using System.Threading;

namespace VideoOS.Recorder
{
    // This class is intended to make it easier to take locks as a reader or writer.
    sealed class EasyReaderWriterLock
    {
        ReaderWriterLock _rwLock = new ReaderWriterLock();

        // Represents taking a reader lock, while guaranteeing that no other thread
        // is taking a writer lock.  Prevents any deadlock situations that could arise
        // from taking a reader lock while holding a writer lock (upgraded) on a particular thread.
        internal sealed class ReaderLockAdapter : IDisposable
        {
            ReaderWriterLock _myLock;
            bool _wasFreed;
            bool _wasHeld;

            public ReaderLockAdapter(ReaderWriterLock myLock)
            {
                if (myLock == null)
                {
                    throw new ArgumentNullException(nameof(myLock));
                }
                _myLock = myLock;
                _wasFreed = false;

                _wasHeld = true;    // assume we will be releasing the lock so "should" do a release once we are done.

                // If the thread already holds either lock, nothing is acquired. Nested use then
                // adds no extra reader count, and Dispose releases nothing.
                if (_myLock.IsReaderLockHeld || _myLock.IsWriterLockHeld) // we can return if we are already holding a lock
                {
                    _wasHeld = false;
                    return;
                }

                _myLock.AcquireReaderLock(Timeout.Infinite);
            }

            public void Dispose()
            {
                // The _wasFreed flag makes a repeated Dispose a no-op, so a release is never done
                // twice.
                if (_wasFreed)
                {
                    return;
                }

                if (_wasHeld)
                {
                    _myLock.ReleaseReaderLock();
                }

                _wasFreed = true;
            }
        }

        // Represents taking a writer lock, while guaranteeing that no other thread is taking
        // a writer lock.  This avoids deadlocks that would normally occur if two threads are both
        // in the state where they are holding a reader lock but are trying to upgrade it to a writer lock
        // (very dangerous).
        internal sealed class WriterLockAdapter : IDisposable
        {
            ReaderWriterLock _myLock;
            bool _wasFreed;
            bool _wasHeld;
            bool _isUpgraded;
            LockCookie _lockCookie;

            public WriterLockAdapter(ReaderWriterLock myLock)
            {
                if (myLock == null)
                {
                    throw new ArgumentNullException(nameof(myLock));
                }
                _wasFreed = false;
                _myLock = myLock;
                _wasHeld = true;    // assume we did lock and will release lock later so "should" do a release once we are done.
                _isUpgraded = false;

                _lockCookie = new LockCookie();

                // If the thread already holds the writer lock, nothing is acquired and Dispose
                // releases nothing.
                if (_myLock.IsWriterLockHeld) // we can return if we are already holding a writer lock
                {
                    _wasHeld = false;
                    return;
                }

                if (_myLock.IsReaderLockHeld)
                {
                    _isUpgraded = true;
                    // A thread that holds a reader lock upgrades instead. Acquiring a writer lock
                    // while holding a reader lock would wait on itself.
                    _lockCookie = _myLock.UpgradeToWriterLock(Timeout.Infinite);
                }
                else
                {
                    _myLock.AcquireWriterLock(Timeout.Infinite);
                }
            }

            public void Dispose()
            {
                if (_wasFreed)
                {
                    return;
                }

                if (_wasHeld)
                {
                    if (_isUpgraded)
                    {
                        // An upgraded lock must be downgraded with its cookie so the thread gets
                        // its reader lock back, rather than released outright.
                        _myLock.DowngradeFromWriterLock(ref _lockCookie);
                    }
                    else
                    {
                        _myLock.ReleaseWriterLock();
                    }
                }

                _wasFreed = true;
            }
        }

        /// <summary>
        /// Each access acquires a new lock, so it should be used only in a using block. Reading it
        /// without disposing the result leaves the lock held.
        /// </summary>
        public ReaderLockAdapter ReaderLock => new ReaderLockAdapter(_rwLock);
        public WriterLockAdapter WriterLock => new WriterLockAdapter(_rwLock);
    }
}
