/*
 * Runs a delegate under a ReaderWriterLock's writer or reader lock with a timeout, and always
 * releases that lock afterwards, even when the delegate throws.
 */
using System;
using System.Threading;

namespace VideoOS.EventServer.GisMap.Extensions
{
    public static class ThreadingExtensions
    {
        public static void DoWrite(this ReaderWriterLock locker, int millisecondsTimeout, Action writeAction)
        {
            locker.ValidateNotNull("locker");
            writeAction.ValidateNotNull("writeAction");
            // The lock is acquired before the try, so a timed-out acquire throws without reaching
            // finally. A lock that was never held is then not released, and the action does not
            // run.
            locker.AcquireWriterLock(millisecondsTimeout);
            try
            {
                writeAction();
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
        }

        public static T DoRead<T>(this ReaderWriterLock locker, int millisecondsTimeout, Func<T> readAction)
        {
            locker.ValidateNotNull("locker");
            readAction.ValidateNotNull("readAction");
            locker.AcquireReaderLock(millisecondsTimeout);
            try
            {
                return readAction();
            }
            finally
            {
                locker.ReleaseReaderLock();
            }
        }
    }
}
