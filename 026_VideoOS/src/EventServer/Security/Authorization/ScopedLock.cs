/*
 * Wraps ReaderWriterLockSlim read and write locks in IDisposable objects: the constructor enters
 * the lock and Dispose exits it, so a using block releases it even on exception. Dispose belongs
 * on the entering thread.
 */
using System;
using System.Threading;

namespace VideoOS.EventServer.Security.Authorization
{
    class ScopedReadLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;

        public ScopedReadLock(ReaderWriterLockSlim @lock)
        {
            _lock = @lock;
            _lock.EnterReadLock();
        }

        public void Dispose()
        {
            _lock.ExitReadLock();
        }
    }

    class ScopedWriteLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;

        public ScopedWriteLock(ReaderWriterLockSlim @lock)
        {
            _lock = @lock;
            _lock.EnterWriteLock();
        }

        public void Dispose()
        {
            _lock.ExitWriteLock();
        }
    }
}
