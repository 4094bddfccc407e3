/*
 * Base receiver that handles each incoming batch in one of two ways. Normally it processes the
 * batch at once under LockObject. While buffering is on, it collects batches in a list that is
 * handed to the subclass as one batch when buffering is turned off.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    internal abstract class EventBuffer : IEventReceiver
    {
        private List<Event> _buffer = new List<Event>();
        private bool _bufferInput;

        protected object LockObject { get; } = new object();

        /// <summary>
        /// Called only with LockObject held; implementers rely on that lock instead of taking their
        /// own.
        /// </summary>
        protected abstract void UnsafeProcessEvents(IEnumerable<Event> events);

        public void SetBuffering(bool bufferInput)
        {
            _bufferInput = bufferInput;

            if (bufferInput)
            {
                return;
            }

            lock (LockObject)
            {
                if (_buffer.Count != 0)
                {
                    UnsafeProcessEvents(_buffer);
                    // A fresh list is created instead of clearing the old one, because the
                    // subclass may keep the list it was passed; EventCache stores it as a batch.
                    _buffer = new List<Event>();
                }
            }
        }

        public virtual void Push(IEnumerable<Event> events)
        {
            if (!events.Any())
            {
                return;
            }

            if (_bufferInput)
            {
                _buffer.AddRange(events);
            }
            else
            {
                lock (LockObject)
                {
                    UnsafeProcessEvents(events);
                }
            }
        }


    }
}
