using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Event.Server.Communication.Data;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Class that respresents a queue.
    /// </summary>
    public class XQueue
    {
        /// <summary>
        /// One synchronized queue per recipient id. Ids come from NextQueueId and start at 1.
        /// </summary>
        private Dictionary<int, Queue> _queues;
        /// <summary>
        /// Recipients absent from this map receive every message type. Recipients present receive
        /// only the listed types; only the keys are used and the int values are ignored.
        /// </summary>
        private Dictionary<int, Dictionary<MessageType, int>> _registeredMessages;
        private ReaderWriterLock _queueLock;
        private int _defaultQueueId;
        private int _nextQueueId;

        /// <summary>
        /// Initializes an instance of a queue class.
        /// </summary>
        public XQueue()
        {
            _queues = new Dictionary<int, Queue>();
            _queueLock = new ReaderWriterLock();
            // The default recipient is registered without a filter, so it receives every message.
            _defaultQueueId = RegisterRecipient();
            _registeredMessages = new Dictionary<int, Dictionary<MessageType, int>>();
        }

        private int NextQueueId
        {
            // Atomic increment: ids are unique even without the lock, and the first id is 1.
            get { return Interlocked.Add(ref _nextQueueId, 1); }
        }
     
        /// <summary>
        /// Registers a recipient that receives only the given message types. An empty collection
        /// means it receives none.
        /// </summary>
        public int RegisterRecipient(ICollection<MessageType> messages)
        {
            if (messages == null)
                throw new ArgumentNullException(nameof(messages));

            _queueLock.AcquireWriterLock(-1);
            try
            {
                // Nested call on the same thread is allowed because ReaderWriterLock writer locks
                // are reentrant.
                int id = RegisterRecipient();
                Dictionary<MessageType, int> registeredList = new Dictionary<MessageType, int>();
                foreach (MessageType mt in messages)
                    registeredList[mt] = 0;
                _registeredMessages[id] = registeredList;
                return id;
            }
            finally
            {
                _queueLock.ReleaseWriterLock();
            }
        }
        
        /// <summary>
        /// Registers a recipient on the queue and returns an id that can be used
        /// for enqueueing and dequeuing items from the queue.
        /// </summary>
        /// <returns>The id of the recipient.</returns>
        public int RegisterRecipient()
        {
            _queueLock.AcquireWriterLock(-1);
            try 
            {
                int id = NextQueueId;
                // Wrapped with Queue.Synchronized because Enqueue and Dequeue modify queues while
                // holding only the reader lock.
                _queues.Add(id, Queue.Synchronized(new Queue()));
                return id;
            }
            finally
            {
                _queueLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Unregisters a recipient on the queue.
        /// </summary>
        public void UnregisterRecipient(int recipientId)
        {
            _queueLock.AcquireWriterLock(-1);
            try
            {
                // Unknown ids, including one already removed, are ignored.
                if (_queues.TryGetValue(recipientId, out var queue))
                {
                    queue.Clear();
                    _queues.Remove(recipientId);
                    if (_registeredMessages.TryGetValue(recipientId, out var msgs))
                    {
                        msgs.Clear();
                        _registeredMessages.Remove(recipientId);
                    }
                }
            }
            finally
            {
                _queueLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Inserts a message into the queue.
        /// </summary>
        public void Enqueue(XQueue sender, Guid id, string server, MessageType messageId, string data, object parameter)
        {
            // The reader lock guards only the dictionaries against concurrent registration; each
            // queue does its own synchronization.
            _queueLock.AcquireReaderLock(-1);

            try
            {
                foreach (KeyValuePair<int, Queue> queues in _queues)
                {
                    // A recipient gets the message when it has no filter or its filter lists this
                    // type.
                    if (!_registeredMessages.TryGetValue(queues.Key, out var messageList) || messageList.ContainsKey(messageId))
                    {
                        // Each recipient gets its own Msg instance, but they share the same data
                        // and parameter references.
                        queues.Value.Enqueue(new Msg(sender, id, server, messageId, data, parameter));
                    }
                }
            }
            finally
            {
                _queueLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Gets the first message in the queue.
        /// </summary>
        /// <returns>The first message in the (FIFO) queue.</returns>
        public Msg Dequeue()
        {
            return this.Dequeue(_defaultQueueId);
        }

        /// <summary>
        /// Gets the first message in the queue.
        /// </summary>
        /// <returns>The first message in the (FIFO) queue.</returns>
        public Msg Dequeue(int recipientId)
        {
            _queueLock.AcquireReaderLock(-1);
            try
            {
                if (_queues.TryGetValue(recipientId, out var queue))
                {
                    // Queue.Dequeue throws InvalidOperationException when the queue is empty, so
                    // callers should check Count first. An unknown recipient returns null instead.
                    return queue.Dequeue() as Msg;
                }
                return null;
            }
            finally
            {
                _queueLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Gets the number of messages in the queue.
        /// </summary>
        /// <returns>Number of messages in the queue.</returns>
        public int Count()
        {
            return this.Count(_defaultQueueId);
        }

        /// <summary>
        /// Gets the number of messages in the queue.
        /// </summary>
        /// <returns>Number of messages in the queue.</returns>
        public int Count(int recipientId)
        {
            _queueLock.AcquireReaderLock(-1);
            try
            {
                if (_queues.TryGetValue(recipientId, out var queue))
                {
                    return queue.Count;
                }
                // An unknown recipient reports 0, the same as an empty queue.
                return 0;
            }
            finally
            {
                _queueLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// The id of the default recipient of the queue.
        /// </summary>
        public int DefaultQueueId
        {
            get { return _defaultQueueId; }
        }
    }
}
