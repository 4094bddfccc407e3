/*
 * Batches queued messages on a background thread and hands each batch to a send delegate, falling
 * back to an optional persister when sending is disabled or fails. Callers Start the sender,
 * QueueMessage from any thread and Stop at the end; the queue doubles as the lock and monitor
 * shared between callers and the worker. The worker wakes on its interval, when a full batch is
 * queued or when sending is enabled, and takes up to MaxMessagesPerCall messages per pass. While
 * sending is enabled, persisted messages are merged into outgoing batches so a backlog drains once
 * sends succeed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace VideoOS.Shared.Internal
{
    public class BundleMessageSender<T>
    {
        private int _maxMessagesPerCall = 100;
        private int _milliSecondsBetweenCalls = 5000;

        private object _sendLock = new object();
        private volatile bool _stopped = false;
        private volatile bool _enabled = false;

        /// <summary>
        /// Shared with the worker thread; every access to it happens inside lock(_messageQueue),
        /// and it is also the object Wait and Pulse use.
        /// </summary>
        private Queue<T> _messageQueue = new Queue<T>();
        private SendDelegate _sendDelegate;
        /// <summary>
        /// Null when none was given or when Open failed in Start; then failed or disabled batches
        /// are discarded.
        /// </summary>
        private IMessagePersister<T> _messagePersister = null;
        private Thread _processingThread;


        public BundleMessageSender(SendDelegate sendDelegate)
            : this(sendDelegate, null)
        {
        }

        public BundleMessageSender(SendDelegate sendDelegate, IMessagePersister<T> messagePersister)
        {
            _sendDelegate = sendDelegate;
            _messagePersister = messagePersister;
        }

        public int MaxMessagesPerCall
        {
            get { return _maxMessagesPerCall; }
            set { _maxMessagesPerCall = value; }
        }

        public int MilliSecondsBetweenCalls
        {
            get { return _milliSecondsBetweenCalls; }
            set { _milliSecondsBetweenCalls = value; }
        }

        public void Start(bool enable)
        {
            // Start throws while a worker thread exists; Stop clears it.
            if (_processingThread != null)
                throw new Exception("Processing thread is already started.");

            try
            {
                // A persister that fails to open is dropped, so the sender still runs but loses
                // its fallback.
                if (_messagePersister != null)
                    _messagePersister.Open();
            }
            catch (Exception e)
            {
                Trace.WriteLine((string.Format("BundleMessageSender<{0}>:  Unable to open message persister: {1}", typeof(T).Name, e.ToString())));
                _messagePersister = null;
            }

            _processingThread = new Thread(SendMessageThread);
            // A background thread does not keep the process alive if Stop is never called.
            _processingThread.IsBackground = true;
            _processingThread.Name = string.Format("BundleMessageSender<{0}>-WorkThread", typeof(T).Name);
            _processingThread.Start();

            // Enabling goes through EnableSending so the new worker is pulsed at once.
            if (enable)
                EnableSending(true);
        }

        public void Stop()
        {
            // The flag is set before the pulse so the woken worker sees it and skips further waits
            // while it drains the queue.
            _stopped = true;
            lock (_messageQueue)
            {
                Monitor.Pulse(_messageQueue);
            }

            if (_processingThread != null)
                _processingThread.Join();
            _processingThread = null;

            // Closed only after the worker exits, so batches drained during Stop can still be
            // persisted.
            if (_messagePersister != null)
                _messagePersister.Close();
        }

        public void QueueMessage(T message)
        {
            // Messages queued after Stop are silently dropped.
            if (_stopped)
                return;

            lock (_messageQueue)
            {
                _messageQueue.Enqueue(message);
                // Reaching a full batch wakes the worker early; with the default of 100, the
                // hundredth queued message ends the wait.
                if (_messageQueue.Count >= _maxMessagesPerCall)
                    Monitor.Pulse(_messageQueue);
            }
        }

        public void EnableSending(bool enable)
        {
            if (_stopped)
                return;

            lock (_messageQueue)
            {
                _enabled = enable;
                // Only enabling pulses; after disabling, the next batch taken when the interval
                // ends is persisted instead of sent.
                if (_enabled)
                    Monitor.Pulse(_messageQueue);
            }
        }

        private void SendMessageThread()
        {
            while (true)
            {
                bool persist = false;
                T[] messages = null;
                lock (_messageQueue)
                {
                    // Checked before waiting so a worker entering the loop after Stop with an
                    // empty queue exits at once.
                    if (_stopped && _messageQueue.Count == 0)
                        break;

                    // Until Stop, every pass waits up to the interval even when messages are queued. With 100
                    // messages per batch and 5000 ms, a backlog of 1000 takes about 50 s to drain
                    // unless pulses arrive.
                    if (!_stopped)
                        Monitor.Wait(_messageQueue, _milliSecondsBetweenCalls);
                    if (_stopped && _messageQueue.Count == 0)
                        break;

                    // With 250 queued and a limit of 100, this pass takes 100 and leaves 150; an
                    // empty queue leaves messages null.
                    int count = Math.Min(_messageQueue.Count, _maxMessagesPerCall);
                    if (count > 0)
                    {
                        messages = new T[count];
                        for (int i = 0; i < count; i++)
                            messages[i] = _messageQueue.Dequeue();
                    }

                    // Read under the lock together with the dequeue, so one batch is either sent
                    // or persisted as a whole.
                    persist = !_enabled;
                }

                try
                {
                    // Exceptions are swallowed so one bad batch cannot end the worker loop.
                    ProcessMessages(messages, persist);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This could be called by a new thread or in the context of the calling thread.
        /// </summary>
        /// <param name="messages">Array of messages.  Can be empty or null.</param>
        private void ProcessMessages(T[] messages, bool persist)
        {
            // Null means the worker found nothing to take this pass.
            if (messages == null)
                return;

            try
            {
                if (!persist)
                {
                    bool success = false;
                    if (_messagePersister != null && _messagePersister.HasMessages)
                    {
                        try
                        {
                            // Room left in the batch for persisted messages: a limit of 100 with
                            // 40 new gives up to 60; a full batch of 100 gives 0, so 100 / 5 = 20
                            // are added anyway.
                            int maxToAdd = _maxMessagesPerCall - messages.Length;
                            if (maxToAdd <= 0)
                                maxToAdd = messages.Length / 5;

                            T[] recentMessages = _messagePersister.GetRecentMessages(maxToAdd);
                            T[] allMessages = new T[messages.Length + recentMessages.Length];

                            // Persisted messages go first, ahead of the newer ones just dequeued.
                            recentMessages.CopyTo(allMessages, 0);
                            messages.CopyTo(allMessages, recentMessages.Length);
                            Trace.WriteLine(string.Format("BundleMessageSender<{0}>:  {1} persisted messages added to bundle", typeof(T).Name, recentMessages.Length.ToString()));
                            messages = allMessages;
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(string.Format("BundleMessageSender<{0}>:  An error occured while trying to add persisted messages to bundle: {1}", typeof(T).Name, e.ToString()));
                        }
                    }

                    Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending {1} messages to the server", typeof(T).Name, messages.Length.ToString()));
                    try
                    {
                        // A thrown exception leaves success false, so the batch is handled like a
                        // returned failure.
                        success = _sendDelegate(messages);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(string.Format("BundleMessageSender<{0}>:  An error occured while sending {1} messages: {2}", typeof(T).Name, messages.Length.ToString(), e.ToString()));
                    }

                    if (!success)
                    {
                        try
                        {
                            if (_messagePersister != null)
                            {
                                // The whole merged array is persisted again, including messages
                                // just read back from the persister.
                                _messagePersister.PersistMessages(messages);
                                Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending of messages failed, {1} messages are persisted", typeof(T).Name, messages.Length.ToString()));
                            }
                            else
                            {
                                Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending of messages failed, {1} messages are discarded", typeof(T).Name, messages.Length.ToString()));
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(string.Format("BundleMessageSender<{0}>:  An error occured while trying to persist {1} messages: {2}", typeof(T).Name, messages.Length.ToString(), e.ToString()));
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (_messagePersister != null)
                        {
                            Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending disabled, {1} messages are persisted", typeof(T).Name, messages.Length.ToString()));
                            _messagePersister.PersistMessages(messages);
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending disabled, {1} messages are discarded", typeof(T).Name, messages.Length.ToString()));
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(string.Format("BundleMessageSender<{0}>:  An error occured while trying to persist {1} messages: {2}", typeof(T).Name, messages.Length.ToString(), e.ToString()));
                    }
                }
            }
            catch (Exception)
            {
                Trace.WriteLine(string.Format("BundleMessageSender<{0}>: Sending failed due to error, {1} messages are discarded", typeof(T).Name, messages.Length.ToString()));
            }
        }

        /// <summary>
        /// Returns true when the batch was delivered; false or an exception sends the batch to the
        /// persister or drops it.
        /// </summary>
        public delegate bool SendDelegate(T[] obj);
    }    
}
