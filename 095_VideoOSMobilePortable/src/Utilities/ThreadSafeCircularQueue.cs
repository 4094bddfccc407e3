/*
 * A bounded FIFO queue guarded by one lock, where adding past the capacity drops the oldest item
 * and returns it.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class ThreadSafeCircularQueue<T> where T: new()
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly int _length;
        private readonly object _locker = new object();

        public ThreadSafeCircularQueue(int length)
        {
            _length = length;
        }

        public T Enqueue(T value)
        {
            T dequeued = default(T);
            lock (_locker)
            {
                _queue.Enqueue(value);
                // With a length of 2, enqueuing a, b and c makes the third call return a. Below
                // capacity, default(T) is returned.
                if(_queue.Count > _length)
                {
                    dequeued = _queue.Dequeue();
                }
            }
            return dequeued;
        }

        public T Dequeue()
        {
            lock (_locker)
            {
                if (_queue.Count > 0)
                {
                    return _queue.Dequeue();
                }
            }
            // An empty queue gives default(T), which looks the same as a stored default value.
            return default(T);
        }
    }
}
