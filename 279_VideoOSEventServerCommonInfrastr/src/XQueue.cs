namespace VideoOS.EventServer.Common.Infrastructure
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// The message queue between the event server's threads (the server controller, the packet
    /// handlers and their status sessions). Every recipient has its own first-in first-out queue;
    /// a message goes to each recipient whose filter takes its type. The default recipient, made
    /// with the queue, takes every type.
    /// </summary>
    public class XQueue
    {
        private readonly Dictionary<int, ConcurrentQueue<Msg>> _queues = new Dictionary<int, ConcurrentQueue<Msg>>();

        /// <summary>
        /// Recipients that take only some message types; the others take all.
        /// </summary>
        private readonly Dictionary<int, HashSet<MessageType>> _filters = new Dictionary<int, HashSet<MessageType>>();

        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private int _lastQueueId;

        public XQueue()
        {
            DefaultQueueId = RegisterRecipient();
        }

        /// <summary>
        /// The id of the default recipient of the queue.
        /// </summary>
        public int DefaultQueueId { get; }

        /// <summary>
        /// Registers a recipient that takes every message type and returns its id.
        /// </summary>
        public int RegisterRecipient()
        {
            _lock.EnterWriteLock();
            try
            {
                int id = Interlocked.Increment(ref _lastQueueId);
                _queues.Add(id, new ConcurrentQueue<Msg>());
                return id;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Registers a recipient that takes only the given message types and returns its id.
        /// </summary>
        public int RegisterRecipient(ICollection<MessageType> messages)
        {
            if (messages == null)
                throw new ArgumentNullException(nameof(messages));

            _lock.EnterWriteLock();
            try
            {
                int id = RegisterRecipient();
                _filters[id] = new HashSet<MessageType>(messages);
                return id;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a recipient and the messages it has not taken; an unknown id is ignored.
        /// </summary>
        public void UnregisterRecipient(int recipientId)
        {
            _lock.EnterWriteLock();
            try
            {
                _queues.Remove(recipientId);
                _filters.Remove(recipientId);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Puts a message for each recipient that takes its type.
        /// </summary>
        /// <param name="sender">The queue that replies to the message go to.</param>
        /// <param name="id">The id of the server the message is about.</param>
        /// <param name="server">The address of that server.</param>
        public void Enqueue(XQueue sender, Guid id, string server, MessageType messageId, string data = null, object parameter = null)
        {
            _lock.EnterReadLock();
            try
            {
                foreach (var queue in _queues)
                {
                    if (!_filters.TryGetValue(queue.Key, out var types) || types.Contains(messageId))
                    {
                        queue.Value.Enqueue(new Msg(sender, id, server, messageId, data, parameter));
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Takes the first message of the default recipient.
        /// </summary>
        public Msg Dequeue()
        {
            return Dequeue(DefaultQueueId);
        }

        /// <summary>
        /// Takes the first message of a recipient: null when it has none or is unknown.
        /// </summary>
        public Msg Dequeue(int recipientId)
        {
            _lock.EnterReadLock();
            try
            {
                return _queues.TryGetValue(recipientId, out var queue) && queue.TryDequeue(out var msg) ? msg : null;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// The number of messages of the default recipient.
        /// </summary>
        public int Count()
        {
            return Count(DefaultQueueId);
        }

        /// <summary>
        /// The number of messages of a recipient: 0 when it is unknown.
        /// </summary>
        public int Count(int recipientId)
        {
            _lock.EnterReadLock();
            try
            {
                return _queues.TryGetValue(recipientId, out var queue) ? queue.Count : 0;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }

    /// <summary>
    /// A message of the event server's internal queue.
    /// </summary>
    public class Msg
    {
        public Msg(XQueue senderQueue, Guid id, string server, MessageType messageId, string data, object parameter)
        {
            ReturnQueue = senderQueue;
            ServerId = id;
            Address = server;
            MessageId = messageId;
            Data = data;
            Parameter = parameter;
        }

        /// <summary>
        /// The id of the server the message is about.
        /// </summary>
        public Guid ServerId { get; set; }

        /// <summary>
        /// The address of that server.
        /// </summary>
        public string Address { get; set; }

        public MessageType MessageId { get; set; }

        public string Data { get; set; }

        /// <summary>
        /// The queue that replies to the message go to.
        /// </summary>
        public XQueue ReturnQueue { get; set; }

        public object Parameter { get; set; }
    }
}
