/*
 * Wraps a Queue<T> and raises Enqueued after every enqueue so a listener can wake up. It has no
 * locking of its own, so callers such as Cache<T> serialise access to it.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Infrastructure.Cache
{
    public class CacheQueue<T>
    {
        public delegate void ChangedEventHandler(object sender, EventArgs e);
        public event ChangedEventHandler Enqueued;
        protected virtual void FireEnqueue(EventArgs e)
        {
            Enqueued?.Invoke(this, e);
        }

        readonly Queue<T> _queue = new Queue<T>();

        public virtual int Count => _queue.Count;

        public virtual void Enqueue(T item)
        {
            _queue.Enqueue(item);
            FireEnqueue(EventArgs.Empty);
        }

        public virtual T Dequeue()
        {
            return _queue.Dequeue();
        }
    }
}
