/*
 * A lock-guarded FIFO list that producer threads fill with Enqueue and consumer threads drain with
 * Dequeue or read with Peek, blocking on Monitor.Wait until an item arrives. Stop shuts the queue
 * down in two phases. IsStopping refuses new items at once. IsStopped is set only once the queue
 * is empty, either in Stop itself or later as Dequeue, Remove or Clear empty it. After IsStopped
 * is set, Dequeue and Peek return default without waiting.
 */
namespace VideoOS.Platform.Util.Queue {
    using System.Collections.Generic;

    /// <typeparam name="TQueueItem">The type of the items in the queue</typeparam> 
    internal class ConcurrentQueueSlim<TQueueItem>
    {
        private readonly object _queueLock = new object();
        private readonly List<TQueueItem> _queue = new List<TQueueItem>();

        public bool IsStopped { get; private set; }
        public bool IsStopping { get; private set; }

        public int Count => _queue.Count;

        public bool Enqueue(TQueueItem item)
        {
            lock (_queueLock)
            {
                // After Stop, items are refused and false is returned, so the queue can only
                // shrink toward IsStopped.
                if (IsStopping || IsStopped) return false;
                _queue.Add(item);
                System.Threading.Monitor.Pulse(_queueLock);
            }
            return true;
        }

        public void Remove(TQueueItem item)
        {
            lock (_queueLock)
            {
                _queue.Remove(item);
                if (IsStopping && _queue.Count == 0) IsStopped = true;
            }
        }

        public TQueueItem Dequeue(int timeout)
        {
            // A negative timeout waits without limit; zero or more is the millisecond limit for
            // the wait.
            bool useTimeout = timeout >= 0;
            lock (_queueLock)
            {
                if (IsStopped)
                    return default(TQueueItem);
                while (_queue.Count == 0)
                {
                    System.Threading.Monitor.Wait(_queueLock, useTimeout ? timeout : -1);
                    // This reads as (useTimeout && empty) || IsStopped. With a timeout, one
                    // expired wait on an empty queue yields default, so Dequeue(500) with nothing
                    // enqueued returns default after about 500 ms. Without a timeout, the loop
                    // waits again.
                    if (useTimeout && _queue.Count == 0 || IsStopped)
                        return default(TQueueItem);
                }
                var item = _queue[0];
                _queue.Remove(item);
                if (IsStopping && _queue.Count == 0) IsStopped = true;
                return item;
            }
        }

        public TQueueItem Peek(int timeout)
        {
            bool useTimeout = timeout >= 0;
            lock (_queueLock)
            {
                if (IsStopped)
                    return default(TQueueItem);
                while (_queue.Count == 0)
                {
                    System.Threading.Monitor.Wait(_queueLock, useTimeout ? timeout : -1);
                    if (useTimeout && _queue.Count == 0 || IsStopped)
                        return default(TQueueItem);
                }
                return _queue[0];
            }
        }

        public void Stop()
        {
            lock (_queueLock)
            {
                if (IsStopping) return;
                IsStopping = true;
                if (_queue.Count == 0) IsStopped = true;
                // PulseAll wakes any blocked Dequeue and Peek so each rechecks IsStopped and
                // returns default.
                System.Threading.Monitor.PulseAll(_queueLock);
            }
        }

        public void Clear()
        {
            lock (_queueLock)
            {
                _queue.Clear();
                if (IsStopping)
                {
                    IsStopped = true;
                    System.Threading.Monitor.PulseAll(_queueLock);
                }
            }
        }
    }
}
