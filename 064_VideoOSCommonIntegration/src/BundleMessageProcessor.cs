using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The Message Processor is used to queue a bundle of messages and process them using
    /// the given ProcessDelegate. The delegate input is an array of messages of the type
    /// the processor is set up for.
    /// Messages that are not successfully processed may be persisted. These messages will
    /// be re-tried during next call of ProcessDelegate.
    /// If the connection is lost while messages still persist, those will not be completely processed
    /// until we are back online.
    /// </summary>
    /// <typeparam name="T">the object type of the message</typeparam>
    public class BundleMessageProcessor<T> : IBundleMessageProcessor<T>
    {
        /// <summary>
        /// Delegate to send a set of messages 
        /// </summary>
        /// <param name="obj">the messages</param>
        /// <returns>true, success</returns>
        public delegate bool ProcessDelegate(T[] obj);

        /// <summary>
        /// Written by Stop and read by the worker outside the lock, so it must stay volatile; the
        /// worker checks it again right after every wait.
        /// </summary>
        private volatile bool _stopped;
        private volatile bool _enabled;

        /// <summary>
        /// The queue is also the monitor for every Wait and Pulse in this class, so all queue
        /// access and state changes that should wake the worker must lock it.
        /// </summary>
        private readonly Queue<T> _messageQueue = new Queue<T>();
        private ProcessDelegate _processDelegate;

        private IMessagePersister<T> _messagePersister;
        private int _maxMessagesPerCall = 100;
        private int _milliSecondsBetweenCalls = 5000;
        private Thread _processingThread;

        /// <summary>
        /// Instantiate a message processor. The start method must be called
        /// before messages are processed.
        /// </summary>
        /// <param name="processDelegate">This delegate is invoked to process each message.</param>
        public BundleMessageProcessor(ProcessDelegate processDelegate)
            : this(processDelegate, null)
        {
        }

        /// <summary>
        /// Instantiate a message processor. The start method must be called
        /// before messages are processed.
        /// </summary>
        /// <param name="processDelegate">This delegate is invoked to process each message.</param>
        /// <param name="messagePersister">Set to an implementation of the message persister interface if needed</param>
        public BundleMessageProcessor(ProcessDelegate processDelegate, IMessagePersister<T> messagePersister)
        {
            _processDelegate = processDelegate;
            _messagePersister = messagePersister;
        }

        #region Properties
        /// <summary>
        /// How many messages should be included in each Process Delegate call.
        /// Default 100.
        /// The number of messages being included per call is the smallest of this value and the current number of elements in the queue.
        /// </summary>
        public int MaxMessagesPerCall
        {
            get { return _maxMessagesPerCall; }
            set { _maxMessagesPerCall = value; }
        }

        /// <summary>
        /// Time the process thread waits between checking the message queue for messages.
        /// Default 5000 milliseconds.
        /// </summary>
        public int MillisecondsBetweenCalls
        {
            get { return _milliSecondsBetweenCalls; }
            set { _milliSecondsBetweenCalls = value; }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Start the processing thread. 
        /// </summary>
        /// <param name="enable">Enable processing right away.</param>
        public void Start(bool enable)
        {
            // Start can run only once per instance, because Stop sets the thread back to null but
            // never resets _stopped.
            if (_processingThread != null)
                throw new InvalidOperationException("Processing thread is already started.");

            try
            {
                // A persister that fails to open is dropped, so from then on failed batches are
                // lost instead of stored; out-of-memory is still rethrown.
                if (_messagePersister != null)
                    _messagePersister.Open();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            { _messagePersister = null; }

            // A worker with a 256 KB stack, marked background so it never keeps the process alive
            // on exit.
            _processingThread = new Thread(ProcessMessageThread, 256 * 1024);
            _processingThread.IsBackground = true;
            _processingThread.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "BundleMessageProcessor<{0}>-WorkThread", typeof(T).Name);
            _processingThread.Start();

            if (enable)
                EnableProcessing(true);
        }

        /// <summary>
        /// Stop the processing thread. 
        /// </summary>
        public void Stop()
        {
            // The flag is set before the pulse, so a worker that wakes sees it and returns without
            // taking another batch.
            _stopped = true;
            lock (_messageQueue)
            {
                Monitor.Pulse(_messageQueue);
            }

            // The persister is closed only after Join, so the worker cannot still be writing to
            // it.
            if (_processingThread != null)
                _processingThread.Join();
            _processingThread = null;

            if (_messagePersister != null)
            {
                try
                {
                    lock (_messageQueue)
                    {
                        if (_messageQueue.Count > 0)
                            _messagePersister.PersistMessages(_messageQueue.ToArray());
                        _messageQueue.Clear();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                { }
                _messagePersister.Close();
            }
        }

        /// <summary>
        /// Call to queue a message for later processing.
        /// </summary>
        /// <param name="message">Message to be put in the buffer.</param>
        public void QueueMessage(T message)
        {
            // Messages queued after Stop are silently dropped.
            if (!_stopped)
                lock (_messageQueue)
                {
                    _messageQueue.Enqueue(message);
                    // The worker is woken early only once a full batch is waiting; smaller counts
                    // wait for the timeout.
                    if (_messageQueue.Count >= _maxMessagesPerCall)
                        Monitor.Pulse(_messageQueue);
                }
        }

        /// <summary>
        /// Call to queue messages for later processing.
        /// </summary>
        /// <param name="messages">Messages to be put in the buffer for processing.</param>
        public void QueueMessages(T[] messages)
        {
            if (messages == null)
                throw new ArgumentNullException("messages");

            if (!_stopped)
                lock (_messageQueue)
                {
                    foreach (T m in messages)
                        _messageQueue.Enqueue(m);
                    if (_messageQueue.Count >= _maxMessagesPerCall)
                        Monitor.Pulse(_messageQueue);
                }
        }

        /// <summary>
        /// When disabled, the messages read will not be passed to the process delegate
        /// but instead persisted. In enabled state the persisted messages
        /// will be read along with the new ones.
        /// </summary>
        /// <param name="enable"></param>
        public void EnableProcessing(bool enable)
        {
            // After Stop, enable changes are ignored.
            if (_stopped)
                return;
            lock (_messageQueue)
            {
                _enabled = enable;
                if (_enabled)
                    Monitor.Pulse(_messageQueue);
            }
        }

        #endregion Methods

        #region Private Methods
        private void ProcessMessageThread()
        {
            try
            {
                while (true)
                {
                    bool persist = false;
                    T[] messages = null;
                    lock (_messageQueue)
                    {
                        if (_stopped)
                            return;
                        // The worker always waits, either for a pulse or for the interval, so at
                        // most one batch goes out per wake-up even when more are queued.
                        Monitor.Wait(_messageQueue, _milliSecondsBetweenCalls);
                        if (_stopped)
                            return;

                        // At most MaxMessagesPerCall per round, for example 250 queued with the
                        // default 100 gives batches of 100, 100 and 50.
                        int nMessages = Math.Min(_messageQueue.Count, _maxMessagesPerCall);
                        if (nMessages > 0)
                        {
                            messages = new T[nMessages];
                            for (int i = 0; i < nMessages; i++)
                                messages[i] = _messageQueue.Dequeue();
                        }

                        // The enabled state is read under the same lock as the dequeue, so each
                        // batch is routed by the state at the moment it was taken.
                        persist = !_enabled;
                    }

                    try
                    {
                        // Failures in a single batch are swallowed so the loop keeps running; only
                        // out-of-memory ends the thread.
                        ProcessMessages(messages, persist);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        private void ProcessMessages(T[] messages, bool persist)
        {
            // A wake-up with an empty queue yields null, and nothing is done, so stored messages
            // are retried only when new ones arrive.
            if (messages == null)
                return;

            try
            {
                if (!persist)
                {
                    // get messages from the persisted queue. 
                    // limit these to 20 % more than originally read for the complete message list.
                    if (_messagePersister != null && _messagePersister.HasMessages)
                    {
                        try
                        {
                            // Stored messages fill the space left in the batch. With a full batch
                            // they are capped at a fifth of it, for example 100 new plus 20
                            // stored.
                            int max = _maxMessagesPerCall - messages.Length;
                            if (max <= 0)
                                max = messages.Length / 5;

                            T[] persistedMessages = _messagePersister.GetRecentMessages(max);
                            T[] allMessages = new T[messages.Length + persistedMessages.Length];
                            // Stored messages go first so older data is sent before newer.
                            persistedMessages.CopyTo(allMessages, 0);
                            messages.CopyTo(allMessages, persistedMessages.Length);
                            messages = allMessages;
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception)
                        { }
                    }

                    // On failure the whole combined batch, including messages just read back from
                    // storage, is stored again.
                    bool processed = false;
                    try
                    {
                        processed = _processDelegate(messages);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    { }
                    if (!processed)
                    {
                        try
                        {
                            // Without a persister, a failed batch is lost.
                            if (_messagePersister != null)
                                _messagePersister.PersistMessages(messages);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception)
                        { }
                    }
                }
                else
                {
                    try
                    {
                        // While disabled, messages are stored if a persister exists and are
                        // otherwise dropped.
                        if (_messagePersister != null)
                            _messagePersister.PersistMessages(messages);
                        else
                            return;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            { }
        }
        #endregion Private Methods
    }
}
