/*
 * Keeps a set of subscribers under a reader-writer lock and runs an action on each one. Subscribe
 * and Unsubscribe take the write lock, while Notify takes the read lock, so several notifications
 * can run at once. After Dispose, every call does nothing and the boolean calls return false.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Central.Util
{
    public class SubscribersHandler<T> : IDisposable
    {
        bool _disposed;
        private readonly HashSet<T> _subscribers = new HashSet<T>();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        public bool Subscribe(T subscriber)
        {
            if (_disposed)
                return false;

            _lock.EnterWriteLock();
            try
            {
                // Being a set, a duplicate subscriber is ignored and false is returned.
                return _subscribers.Add(subscriber);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public bool Unsubscribe(T subscriber)
        {
            if (_disposed)
                return false;

            _lock.EnterWriteLock();
            try
            {
                return _subscribers.Remove(subscriber);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Notify(Action<T> action)
        {
            if (_disposed)
                return;

            _lock.EnterReadLock();
            try
            {
                foreach (var subscriber in _subscribers)
                {
                    // Runs while the read lock is held; with the default no-recursion lock, a
                    // callback that subscribes or unsubscribes on the same thread throws. An
                    // exception from one callback skips the remaining subscribers.
                    action(subscriber);
                }
            } finally
            {
                _lock.ExitReadLock();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag prevents disposing the lock twice, so repeated Dispose calls are
                // harmless.
                if (!_disposed)
                {
                    _lock.Dispose();
                }
                _disposed = true;
            }
        }
    }
}
