/*
 * Keeps messages in an in-process list instead of on disk. Appends go to the end, and
 * GetRecentMessages takes from the end. Open does nothing, and Close discards everything held.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration
{
    internal class MemoryMessagePersister<T> : IMessagePersister<T>
    {
        private List<T> _persistedMessages = new List<T>();
 

        public MemoryMessagePersister()
        {
        }

        public void Open()
        {
        }

        public void Close()
        {
            _persistedMessages.Clear();
        }

        public void PersistMessages(T[] messages)
        {
            lock (_persistedMessages)
            {
                _persistedMessages.AddRange(messages);
            }
        }

        // Retrieve the last n messages, and removes them
        public T[] GetRecentMessages(int maxCount)
        {
            lock (_persistedMessages)
            {
                // Example: with A, B, C, D held and maxCount 2, the last two are taken and
                // returned oldest first as C, D, leaving A, B.
                int messages = Math.Min(maxCount, _persistedMessages.Count);
                T[] retrieved = _persistedMessages.GetRange(_persistedMessages.Count - messages, messages).ToArray();
                _persistedMessages.RemoveRange(_persistedMessages.Count - messages, messages);
                return retrieved;
            }
        }

        public bool HasMessages
        {
            get
            {
                lock (_persistedMessages)
                {
                    return _persistedMessages.Count > 0;
                }
            }
        }
    }
}
