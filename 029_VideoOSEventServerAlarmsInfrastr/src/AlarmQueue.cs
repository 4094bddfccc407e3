/*
 * Wraps a Queue<T> in first-in, first-out order and raises Enqueued after every Enqueue, once the
 * item is already queued, so a handler can Dequeue it. Handlers run synchronously on the enqueuing
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class AlarmQueue<T>
    {
        private Queue<T> _queue = new Queue<T>();

        public event ChangedEventHandler Enqueued;
        public delegate void ChangedEventHandler(object sender, EventArgs e);
        protected virtual void FireEnqueue(EventArgs e)
        {
            if (Enqueued != null)
            {
                Enqueued(this, e);
            }
        }

        public virtual int Count => _queue.Count;

        public virtual void Enqueue(T item)
        {
            _queue.Enqueue(item);
            FireEnqueue(EventArgs.Empty);
        }

        /// <summary>
        /// Queue&lt;T&gt;.Dequeue throws InvalidOperationException on an empty queue, so check
        /// Count first.
        /// </summary>
        public virtual T Dequeue() => _queue.Dequeue();
    }
}
