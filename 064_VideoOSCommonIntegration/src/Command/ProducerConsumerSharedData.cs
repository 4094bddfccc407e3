/*
 * Keeps one queue and one wake-up event per type argument, so all subclasses built on Action,
 * producers and consumers alike, share them.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace VideoOS.Common.Integration.Command
{
    public abstract class ProducerConsumerSharedData<T>
    {
        protected static ConcurrentQueue<T> Queue { get; } = new ConcurrentQueue<T>();
        /// <summary>
        /// Starts unsignaled; as a manual-reset event it releases every waiting thread until Reset
        /// is called.
        /// </summary>
        protected static ManualResetEvent OnHold { get; } = new ManualResetEvent(false);
    }

}
