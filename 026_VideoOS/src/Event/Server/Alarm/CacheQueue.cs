/*
 * Unsynchronized wrapper around a queue that raises Enqueued after each item is added. Callers
 * must serialize access themselves, as Cache does with its own lock. Dequeue on an empty queue
 * throws.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Event.Server.Alarm
{
    public class CacheQueue<T>
    {
        public delegate void ChangedEventHandler(object sender, EventArgs e);

        Queue<T> _queue = new Queue<T>();

        public event ChangedEventHandler Enqueued;
        protected virtual void FireEnqueue(EventArgs e)
        {
            if (Enqueued != null)
                Enqueued(this, e);
        }
        public virtual int Count
        {
            get { return _queue.Count; }
        }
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
