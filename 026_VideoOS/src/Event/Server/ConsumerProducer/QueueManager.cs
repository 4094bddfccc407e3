/*
 * Both QueueManager<Action> subclasses share these statics, so the producer and the consumer use
 * one queue and one event.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace VideoOS.Event.Server.ConsumerProducer
{
    public abstract class QueueManager<T>
    {
        protected static readonly ConcurrentQueue<T> Queue = new ConcurrentQueue<T>();
        protected static readonly ManualResetEvent OnHold = new ManualResetEvent(false);
    }
}
